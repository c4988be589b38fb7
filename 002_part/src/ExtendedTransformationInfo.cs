/*
 * Stores a position, rotation and scale as Vector3 values set in the Inspector and returns them
 * through getters.
 */
using UnityEngine;

public class ExtendedTransformationInfo : MonoBehaviour {
	public Vector3	position;
	public Vector3	rotation;
	public Vector3	scale;
	
	public Vector3 getPosition () {
		return position;
	}
	public Vector3 getRotation () {
		return rotation;
	}
	public Vector3 getScale () {
		return scale;
	}
	
}
