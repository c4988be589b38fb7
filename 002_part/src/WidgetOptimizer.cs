/*
 * While activated, toggles the listed objects off when this transform's position leaves the
 * configured bounds and on when inside, checking only on some frames.
 */
using UnityEngine;

public class WidgetOptimizer : MonoBehaviour {
	
	public bool activated = false;
	
	public bool checkHorizontal = false;
	public bool checkVertical = false;
	public float leftPos; 
	public float rightPos;
	public float topPos;
	public float bottomPos;
	
	public GameObject[] widgetObjects;
	
	/// <summary>
	/// Integer Random.Range excludes the maximum, so this is 1 to 4.
	/// </summary>
	private int randomFrame;
	

	// Use this for initialization
	void Start () {
		randomFrame = Random.Range(1,5);
	}
	
	
	
	public void activate() {
		activated = true;	
	}
	
	public void deactivate() {
		activated = false;	
	}
	
	// Update is called once per frame
	void Update () {
		if (activated) {
			
			// Checks run only on frames divisible by randomFrame; e.g. 3 checks frames 3, 6, 9.
			if (Time.frameCount%randomFrame != 0) 
				return;
			
			if (checkHorizontal) {
				
				if (transform.position.x < leftPos || transform.position.x > rightPos) {
					foreach (GameObject go in widgetObjects) {
						go.SetActive(false);	
					}
				} else {
					foreach (GameObject go in widgetObjects) {
						go.SetActive(true);	
					}
				}
				
			}
			
			// When both axes are checked, this result is applied last and overrides the horizontal
			// one.
			if (checkVertical) {
				
				if (transform.position.y > topPos || transform.position.y < bottomPos){
					foreach (GameObject go in widgetObjects) {
						go.SetActive(false);	
					}
				} else {
					foreach (GameObject go in widgetObjects) {
						go.SetActive(true);	
					}
				}
				
			}
			
		
			
		}
	}
}
