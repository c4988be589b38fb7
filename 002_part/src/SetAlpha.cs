/*
 * Changes only the alpha of the widget's color, keeping RGB.
 */
using UnityEngine;

public class SetAlpha : MonoBehaviour {

	public UIWidget widget;

	public void setAlpha (float alpha) {
		widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, alpha);
	}
}
