/*
 * Carries a label and height for marking fields, as CommentBox does.
 */
using UnityEngine;

public class TextAreaAttribute : PropertyAttribute {
	public string text;
	public int height;
	
	public TextAreaAttribute(string text, int height)
	{
		this.text = text;
		this.height = height;
	}
}
