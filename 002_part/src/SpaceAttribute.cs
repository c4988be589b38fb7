using UnityEngine;

public class SpaceAttribute : PropertyAttribute {
	public string text;
	
	/// <summary>
	/// Text is the header shown above the following fields in the inspector.
	/// </summary>
	public SpaceAttribute(string text)
	{
		this.text = text;
	}
}
