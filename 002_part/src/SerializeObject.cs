using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Remembers each source pushed into its widgets so the widget values can later be written back
/// into all of them.
/// </summary>
public class SerializeObject : MonoBehaviour {
	/// <summary> Children widgets are going to be serialized if target is empty </summary>
	public MonoBehaviour[] uiObjects;
	/// <summary> Calls serialize on awake automatically </summary>
	public bool serializeApplicationData;

	/// <summary>
	/// Contains checks by reference or Equals, so a source passed twice is stored once.
	/// </summary>
	private List<object> sources = new List<object>();
	private CustomData cData = new CustomData();

	public class CustomData
	{
		public int loadedLevel;
	}

	public void Awake()
	{
		//Subobject with MonoBehaviours as default set
		if (uiObjects == null || uiObjects.Length == 0)
		{
			// With no targets set, every MonoBehaviour below this object is a target; components
			// that are not widgets are ignored by the serializer.
			uiObjects = gameObject.GetComponentsInChildren<MonoBehaviour>();
		}

		if (serializeApplicationData)
		{
			cData.loadedLevel = Application.loadedLevel;
			serializeObjects(cData);
		}
	}

	/// <summary> Serializes the source into the target widgets. </summary>
	public void serializeObjects(object source)
	{
		//add resource to sources list
		if (!sources.Contains(source))
			sources.Add(source);

		//continue if a target exist
		if (uiObjects != null && uiObjects.Length != 0)
		{
			SerializeManager.serialize(uiObjects, source);
		}
	}

	/// <summary> Serializes all original content of the serialization-sources into the target widgets. </summary>
	public void serializeSource()
	{
		foreach (object source in sources)
		{
			if (source != null)
			{
				SerializeManager.serialize(source, uiObjects);
			}
		}
	}
}
