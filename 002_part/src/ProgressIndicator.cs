/*
 * Builds a row of maxCount indicator objects under parentObject and places them on positions
 * spread between startTransform and endTransform. The first maxCount minus activeObjectCount
 * objects are copies of defaultObjectType and the rest are copies of activeObjectType.
 * createIndicator calls destroyIndicator before building, so it can be called again whenever the
 * count changes.
 */
using UnityEngine;

public class ProgressIndicator : MonoBehaviour {
	
	public GameObject defaultObjectType;
	public GameObject activeObjectType;
	public int maxCount = 1;
	public Transform startTransform;
	public Transform endTransform;
	public Vector3 localScale;
	public Transform parentObject;
	
	private GameObject[] defaultObjects;
	private GameObject[] activeObjects;
	private Vector3[] segmentPositions;
	
	
	public void createIndicator (int activeObjectCount){
		//existierende objekte zerstören
		destroyIndicator();
		
		if(parentObject == null){	//parent übergeben
			parentObject = gameObject.transform;
		}
		
		// With maxCount 4 and activeObjectCount 1 this gives 3 default objects followed by 1
		// active one; each array is only reallocated when its count is above zero.
		int defaultObjectCount = maxCount -activeObjectCount;
		
		if(activeObjectCount > 0){	//gewünschte viertel lücken size
			activeObjects = new GameObject[activeObjectCount];
		}
		
		if(defaultObjectCount > 0){	//verbleibende viertel size
			defaultObjects = new GameObject[defaultObjectCount];
		}
		
		//gesammte position der viertel lücken zwichen den positionen aufteilen
		segmentPositions =  hlpManager.vector.startEndVectorToSegmentedPositionArray(startTransform.localPosition, endTransform.localPosition, maxCount);
		
		// positionIndex keeps counting across both loops, so the default objects fill the first
		// segment positions and the active objects take the ones after them.
		int positionIndex = 0;
		
		//default objekte erstellen und positionieren
		for(int i=0;i<defaultObjectCount;i++){
			defaultObjects[i] = Instantiate(defaultObjectType) as GameObject;
			defaultObjects[i].transform.parent = parentObject;
			defaultObjects[i].transform.localPosition = segmentPositions[positionIndex];
			defaultObjects[i].transform.localScale = localScale;
			positionIndex++;
		}
		
		//active objekte erstellen und positionieren
		for(int i=0;i<activeObjectCount;i++){
			activeObjects[i] = Instantiate(activeObjectType) as GameObject;
			activeObjects[i].transform.parent = parentObject;
			activeObjects[i].transform.localPosition = segmentPositions[positionIndex];
			activeObjects[i].transform.localScale = localScale;
			positionIndex++;
		}
		
	}
	
	/// <summary>
	/// Destroys every object held in both arrays; the arrays themselves stay assigned.
	/// </summary>
	public void destroyIndicator(){
		//existierende objekte zerstören
		if(defaultObjects != null){
			if(defaultObjects.Length>0){
				for(int i=0;i<defaultObjects.Length;i++){
					Destroy(defaultObjects[i]);
				}	
			}
		}
		
		if(activeObjects != null){
			if(activeObjects.Length>0){
				for(int i=0;i<activeObjects.Length;i++){
					Destroy(activeObjects[i]);
				}	
			}
		}
	}
}
