/*
 * Applies a colour or alpha change to every non-null material on a renderer, either through the
 * main colour or a named shader colour property.
 */
using UnityEngine;


public static class RendererExtension
{
	public static void setAlpha(this Renderer val, float alpha)
	{
		// A negative alpha leaves all materials unchanged.
		if (alpha < 0) { return; }
		foreach (var mat in val.materials) { if (mat != null) { var color = mat.color; color.a = alpha; mat.color = color; } }
	}
	
	public static void setColor(this Renderer val, Color color)
	{
		foreach (var mat in val.materials) { if (mat != null) { mat.color = color; } }
	}
	
	public static void setColor(this Renderer val, string propertyName, Color color)
	{
		foreach (var mat in val.materials) { if (mat != null) { mat.SetColor(propertyName, color); } }
	}
}
