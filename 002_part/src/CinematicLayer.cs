/*
 * Fades an overlay in or out: fadeIn and fadeOut set a signed rate, Update moves alpha toward 1 or
 * 0 and passes it to fadeByValue, and reaching 0 switches the camera off.
 */
using UnityEngine;

public class CinematicLayer : ColorManager {
	public Camera		camera;
	private float		alpha		= 0f;
	private float		fadeSpeed	= 0f;
	
	public static CinematicLayer instance;
	
	private void Awake () {
		instance = this;
	}
	
	private void Start () {
		if (camera == null) {camera = transform.FindChild("Camera").gameObject.camera;}
		if (initOnStart) {init();}
	}
	
	public void fadeIn (float speed) {
		// speed is a duration in seconds; 0.5 gives a rate of 2, so alpha climbs from 0 to 1 in
		// half a second.
		fadeSpeed = 1 / speed;
		camera.enabled = true;
	}
	
	public void fadeOut (float speed) {
		fadeSpeed = -1 / speed;
	}
	
	private void Update () {
		if (fadeSpeed != 0) {
			alpha += Time.deltaTime * fadeSpeed;
			if (alpha >= 1) {alpha = 1; fadeSpeed = 0;}
			if (alpha <= 0) {alpha = 0; fadeSpeed = 0; camera.enabled = false;}
			fadeByValue(alpha);
		}
	}
}
