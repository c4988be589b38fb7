using UnityEngine;

public class DebugLabelSize : MonoBehaviour
{
	public Vector2 size;
	
	// Update is called once per frame
	void Update ()
	{
		// Logs every frame, and size keeps the latest value so it can be read in the Inspector.
		Debug.Log(this.gameObject.GetComponent<UILabel>().relativeSize);
		this.size = this.gameObject.GetComponent<UILabel>().relativeSize;
	}
}
