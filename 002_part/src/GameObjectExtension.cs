/*
 * Looks up the cButton or ObjectData component on a GameObject, returning null when the object
 * itself is null or lacks that component.
 */
using UnityEngine;


public static class GameObjectExtension
{
	public static cButton getButton(this GameObject val)
	{
		if (val == null) { return null; }
		cButton button = val.GetComponent<cButton>();
		if (button != null) { return button; }
		
		return null;
	}

	public static ObjectData getObjectData(this GameObject val)
	{
		if (val == null) { return null; }
		ObjectData data = val.GetComponent<ObjectData>();
		if (data != null) { return data; }
		
		return null;
	}
}
