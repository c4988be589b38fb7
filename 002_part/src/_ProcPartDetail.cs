/*
 * Places one random prefab at each active detail part when the object starts. If the coin flip
 * succeeds and the part allows it, an object from altRandObjects is used; otherwise the part's own
 * instObject list is used, falling back to instObjectPreset. Each instance is parented to the
 * part's instPoints at local zero position and identity rotation.
 */
using UnityEngine;

[System.Serializable]
public class _ProcPartDetail : MonoBehaviour {

	[System.Serializable]
	public class DetailPart{
	
		public bool randomizeWithAltObject;
		public Transform instPoints;
		public GameObject[] instObject;
		public bool active=true;
		
	
	
	}
	
	public GameObject[] instObjectPreset;
	public DetailPart[] detailParts;
	public GameObject[] altRandObjects;
	
	
	// Use this for initialization
	void Start () {
		
		foreach(DetailPart d in detailParts){
			if(d.active){
				int rand=0;
				
				// Random.value > 0.5 gives about an even chance; if altRandObjects is empty,
				// nothing is placed for this part.
				if(Random.value>0.5f && d.randomizeWithAltObject==true){
					if(altRandObjects!=null && altRandObjects.Length>0){
						
						if(altRandObjects.Length>1){
							// The integer Random.Range excludes its maximum, so every index up to
							// Length - 1 can be chosen.
							rand=Random.Range(0,altRandObjects.Length);
						}
						
						GameObject g = Instantiate(altRandObjects[rand]) as GameObject;
						g.transform.parent=d.instPoints;
						g.transform.localPosition = Vector3.zero;
						g.transform.localRotation = Quaternion.identity;
					}
				
				}
				else{
					if(d.instObject==null || d.instObject.Length==0){
						// The preset array is assigned to the part itself, so the part keeps using
						// it afterwards.
						d.instObject= instObjectPreset;
					}
					
					// With a single entry, index 0 is used without calling Random.
					if(d.instObject.Length>1){
						rand=Random.Range(0, d.instObject.Length);
					}
					
					GameObject g = Instantiate(d.instObject[rand]) as GameObject;
					g.transform.parent=d.instPoints;
					g.transform.localPosition = Vector3.zero;
					g.transform.localRotation = Quaternion.identity;
				
				}
			}
		}
	
	}
}
