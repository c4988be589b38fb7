/*
 * Builds a row of dots evenly spaced between startTransform and endTransform, plus one separate
 * active dot moved onto the selected slot. createIndicator clears any earlier set, computes and
 * stores the positions, then instantiates the dots under parentObject; setActiveDot reuses those
 * stored positions.
 */
using UnityEngine;

public class DotIndicator : MonoBehaviour {
	public GameObject	defaultObjectType;
	public GameObject	activeObjectType;
	public Transform	startTransform;
	public Transform	endTransform;
	public Vector3		localScale;
	public Transform	parentObject;
	
	private GameObject[]	defaultObjects;
	private Vector3[]		segmentPositions;
	private GameObject		activeObject;
	
	public void createIndicator (int count) {
		// Removes the dots of any earlier call, so repeated calls do not pile up objects.
		destroyIndicator();
		defaultObjects = new GameObject[count];
		Debug.Log("count: " + count);
		
		// With a single dot the segment helper is skipped and the dot sits at the midpoint of
		// start and end.
		if (count == 1) {
			segmentPositions = new Vector3[1];
			segmentPositions[0] = hlpManager.vector.getCenterPoint(startTransform.localPosition, endTransform.localPosition);
		}
		else {
			segmentPositions = hlpManager.vector.startEndVectorToSegmentedPositionArray (startTransform.localPosition, endTransform.localPosition, count);
		}
		
		for (int i = 0; i < count; i++) {
			defaultObjects[i] = Instantiate(defaultObjectType) as GameObject;
			defaultObjects[i].transform.parent = parentObject;
			defaultObjects[i].transform.localPosition = segmentPositions[i];
			defaultObjects[i].transform.localScale = localScale;
		}
		// The active dot is its own object laid over the default dots, starting on slot 0.
		activeObject = Instantiate(activeObjectType) as GameObject;
		activeObject.transform.parent = parentObject;
		activeObject.transform.localPosition = segmentPositions[0];
		activeObject.transform.localScale = localScale;
	}
	
	/// <summary>
	/// index must lie below the count given to createIndicator, or the array lookup throws.
	/// </summary>
	public void setActiveDot (int index) {
		activeObject.transform.localPosition = segmentPositions[index];
	}
	
	public void destroyIndicator () {
		if (defaultObjects != null && defaultObjects.Length > 0) {
			for (int i = 0; i < defaultObjects.Length; i++) {
				Destroy(defaultObjects[i]);
			}
			Destroy(activeObject);
		}		
	}
}
