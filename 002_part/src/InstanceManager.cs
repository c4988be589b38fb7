/*
 * Spawns one prefab copy under each point in instPoints, optionally at Start; with several prefabs
 * each point gets its own random pick, placed at that point's local origin.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class InstanceManager : MonoBehaviour {
	public bool onStart;
	public GameObject[] gameObjects;
	public Transform[] instPoints;
	
	private void Start()
	{
		if(onStart) instantiate();
	}
	
	public void instantiate()
	{
		foreach(Transform point in instPoints)
		{
			int random = 0;
			if(gameObjects.Length>1)
			{
				random = UnityEngine.Random.Range(0,gameObjects.Length);
			}
			
			GameObject go = Instantiate(gameObjects[random]) as GameObject;
			go.transform.parent = point;
			go.transform.localPosition = Vector3.zero;
		}
	}
}
