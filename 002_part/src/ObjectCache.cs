/*
 * Keeps objects by string key; the first object added for a key stays, and lookups of absent keys
 * return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectCache<T> where T : class
{
	private Dictionary<string,T> cache = new Dictionary<string, T>();

	public ObjectCache()
	{
	}

	// Methods...
	public void addObject(string key, T obj)
	{
		// Adding with an existing key is ignored, not overwritten.
		if (!cache.ContainsKey(key))
		{
			cache.Add(key, obj);
		}
		
		// Logs every stored key on each add call.
		foreach (string s in this.cache.Keys)
		{
			Debug.Log("Dictionary: " + s);
		}
	}
	
	public T getObject(string key)
	{
		if (cache.ContainsKey(key))
		{
			return cache[key];
		}
		else
		{
			return null;
		}
	}
	

	
	public void clearCache()
	{
		cache.Clear();
	}
}
