/*
 * Shows a spinner prefab loaded from Resources at path, parented to a chosen object; activate
 * replaces any existing spinner, and deactivate or disabling this component destroys it.
 */
using UnityEngine;

public class LoadingWheel : MonoBehaviour {
	public GameObject		parent;
	public string			path		= "GUI/loadingWheel";
	public Vector3			offsetPos	= new Vector3 (0, 0, -25);
	public Vector2			scale		= new Vector2 (100, 100);
	public bool				showOnStart;
	
	private GameObject		wheel;

	private void OnEnable () {
		// parent defaults to this object, so showOnStart works without setup; it runs on every
		// enable, not only the first.
		if (parent == null) {parent = this.gameObject;}
		if (showOnStart && parent != null) {activate();}
	}
	
	private void OnDisable () {
		Destroy(wheel);
	}
	
	public void activate () {
		if (wheel != null) {
			Destroy(wheel);
		}
		
		GameObject pfWheel = Resources.Load(path) as GameObject;
		
		wheel							= Instantiate(pfWheel) as GameObject;
		wheel.transform.parent			= parent.transform;
		// Takes the parent's layer so the camera that renders the parent also renders the spinner.
		wheel.layer						= parent.layer;
		wheel.transform.localPosition	= new Vector3(0, 0, 0);
		wheel.transform.localPosition  += offsetPos;
		wheel.transform.localScale		= new Vector3(scale.x, scale.y, 0);
	}
	
	public void deactivate () {
		Destroy(wheel);
	}
}
