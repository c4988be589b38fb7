using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static name-to-object registry shared across the game. Registering an existing name replaces its
/// entry, so the last registration wins.
/// </summary>
public class ObjectManager : MonoBehaviour {
	
	private static Dictionary<string, object> objects = new Dictionary<string, object>();
	
	public static void addObject(string objectName, object obj){
		
		if (objects.ContainsKey(objectName) == false){
			objects.Add(objectName, obj);
		}else{
			objects[objectName] = obj;
		}

	}
	
	public static object getObject(string objectName){
		if (objects.ContainsKey(objectName)){
			return objects[objectName];
		}
		return null;
	}
	
	public static GameObject getGameObject(string objectName){
		if (objects.ContainsKey(objectName)){
			// This returns null both for unknown names and for entries that are not GameObjects.
			return objects[objectName] as GameObject;
		}
		return null;
	}


	
}
