/*
 * Sets x and y scale in Start to Percent of the screen size in pixels; 50 on a 1024x768 screen
 * gives 512 by 384, and z is left unchanged.
 */
using UnityEngine;

public class cStretch : MonoBehaviour {
    public float Percent;
	// Use this for initialization
	void Start () {
		Vector3 newScale = gameObject.transform.localScale;
		newScale.x = Screen.width * Percent/100;
		newScale.y = Screen.height * Percent/100;
		gameObject.transform.localScale = newScale;
	}
	
}
