/*
 * Holds one view entry: its id, the widget shown, the position it should move to, and any attached
 * content.
 */
using UnityEngine;

public class ViewElement {
	public string id;
	public GameObject widget;
	public Vector3 targetPosition;
	public object content;
}
