/*
 * Keeps named integer resources, defined in the inspector list enterResources and looked up by
 * resourceId. Init zeroes them, fills the dictionary and loads saved values from the gCodec table
 * "sval". Every change goes through the resourceValue setter, which clamps at zero and raises
 * resourceChangedEvent, and saveResources writes all values back.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class ResourceManager : Singleton<ResourceManager>
{
	[System.Serializable]
	public class ResourceCost
	{
		public string resourceId;
		public int cost;
		public SaveInt eCost = new SaveInt();
	}
	
	[System.Serializable]
	public class Resource
	{
		public string resourceId;
		public string resourceName;
		public string resourceTextParser;
		public bool consumeAble;
		
		private FakedSaveInt _resourceValue = new FakedSaveInt();
		
		public int resourceValue
		{
			get
			{
				return _resourceValue.eValue;
			}
			set
			{
				// Clamps at zero, so subtracting 8 from 5 stores 0. The event fires on every set,
				// including Init's zeroing and sets that leave the value unchanged.
				if (value < 0)
					value = 0;
				_resourceValue.eValue = value;
				if (resourceChangedEvent != null)
					resourceChangedEvent();
			}
		}
	}
	
	Dictionary<string, Resource> resources = new Dictionary<string, Resource>();
	
	/// <summary>
	/// Static and shared by all resources; it carries no id of the resource that changed.
	/// </summary>
	public static System.Action resourceChangedEvent;
	
	public bool dontDestroyOnLoad;
	
	public Resource[] enterResources;
	
	public GameObject resourceGUI;
	
	void Awake ()
	{
		Init();
	}
	
	public override void Init ()
	{
		DiagnosticManager.AwakeBegin(this);
		
		if (initialized)
			return;
		
		if (dontDestroyOnLoad)
			DontDestroyOnLoad(this);
		
		foreach (Resource resource in enterResources)
		{
			resource.resourceValue = 0;	
			// Add throws ArgumentException on a duplicate resourceId.
			resources.Add(resource.resourceId, resource);
		}
		loadResources();
		initialized = true;
		
		DiagnosticManager.AwakeEnd(this);
	}
	
	public Resource getResource (string id)
	{
		// Unknown ids log an error and return null, so callers must check the result.
		if (resources.ContainsKey(id))
		{
			return resources[id];
		}
		else
		{
			Debug.LogError("Resource '"+id+"' not found!");
			return null;
		}
	}
	
	public int getResourceValue (string id)
	{
		// Unknown ids log an error and return 0, the same as an empty resource.
		if (resources.ContainsKey(id))
		{
			return resources[id].resourceValue;
		}
		else
		{
			Debug.LogError("Resource '"+id+"' not found!");
			return 0;
		}
	}
	
	public void subResourceValue(string id, int value)
	{
		if (resources.ContainsKey(id))
		{
			// Goes through the setter, so the result is clamped and the event fires.
			resources[id].resourceValue -= value;
		}
		else
		{
			Debug.LogError("Resource '"+id+"' not found!");
		}
	}
	
	public void addResourceValue (string id, int value)
	{
		if (resources.ContainsKey(id))
		{
			resources[id].resourceValue += value;
		}
		else
		{
			Debug.LogError("Resource '"+id+"' not found!");
		}
	}
	
	public void setResourceValue (string id, int value)
	{
		if (resources.ContainsKey(id))
		{
			resources[id].resourceValue = value;
		}
		else
		{
			Debug.LogError("Resource '"+id+"' not found!");
		}
	}
	
	public void deleteResources ()
	{
		// Zeroes values in memory only; saveResources must be called to store the result.
		foreach (Resource resource in resources.Values)
		{
			resource.resourceValue = 0;	
		}
	}
	
	public void loadResources ()
	{
		Hashtable data = gCodec.load("sval");
		bool noData = true;
		if (data != null)
		{
			foreach (Resource resource in resources.Values)
			{
				// Finding any one id counts as saved data, and ids missing from the table keep the
				// 0 set in Init.
				if (data.ContainsKey(resource.resourceId))
				{
					noData = false;
					resource.resourceValue = (int)data[resource.resourceId];
				}
			}
		}
		// With no table or no known id, the zeroed values are saved at once.
		if (noData)
		{
			saveResources();
		}
	}
	
	public void saveResources ()
	{
		// Writes every resource into a fresh table under "sval".
		gCodec.createNewTable();
		foreach (Resource resource in resources.Values)
		{
			gCodec.addValue(resource.resourceId, resource.resourceValue);
		}
		gCodec.save("sval");
	}
	
	private void showGUI ()
	{
		resourceGUI.SetActive(true);
	}
	
	private void hideGUI ()
	{
		resourceGUI.SetActive(false);
	}
}
