/*
 * Fills a level piece with one child object when the piece spawns. If the manager's
 * createSpecialObject flag is set, the first eligible instance creates a special object and clears
 * the flag, so each request yields one object. Pieces marked isSpecialObject check the flag in
 * Awake, ahead of the Start checks of others. Otherwise Start picks at random from instObject, or
 * from altObjects with about even odds when randomizeWithAltObject is set.
 */
using System;
using UnityEngine;
using System.Collections;
using static CustomDataType;

[Serializable]
public class ProcPartDetail : MonoBehaviour {
	public bool isSpecialObject;
	public bool dontAllowSpecialObject;
	public bool active = true;
	public bool randomizeWithAltObject;
	
	public GameObject[] instObject;
	
	public GameObject[] altObjects;
	
	void Awake() {
		if(ProcLevelManager.instance.createSpecialObject && isSpecialObject) {
			chooseSpecialObject();
		}
	}
	
	void Start () {
		if(active) {
			if(ProcLevelManager.instance.createSpecialObject && !dontAllowSpecialObject) {
				chooseSpecialObject();
			}
			else if(UnityEngine.Random.value > .5 && randomizeWithAltObject) {
				chooseObject(altObjects);
			}
			else {
				chooseObject(instObject);
			}
		}
	}
	
	void chooseObject(GameObject[] gObjs) {
		// Create object immediately, don't wait for a random time, if the game wants to instantiate many prefabs in the first level
		if(UnityEngine.Time.timeSinceLevelLoad < 1) {
			createObjectImmediate(gObjs);
		}
		else {
			// Later spawns wait a random 0 to 2 seconds.
			StartCoroutine(createObjectDelayed(gObjs, UnityEngine.Random.value * 2));
		}
	}
	
	void chooseSpecialObject() {
		int instIndex = 0;
		GameObject[] gObjs = ProcLevelManager.instance.specialObjects;
		if(gObjs != null && gObjs.Length > 0) {
			if(ProcLevelManager.instance.specialObjectSelectMode == SelectMode.RANDOM) {
				instIndex = UnityEngine.Random.Range(0, gObjs.Length);
			}
			if(ProcLevelManager.instance.specialObjectSelectMode == SelectMode.SEQUENCE) {
				// The sequence index is read but not advanced here. Other modes keep index 0, and
				// with an empty list nothing is created and the flag stays set.
				instIndex = ProcLevelManager.instance.specialObjectIndex;
			}
			
			createObject(gObjs[instIndex]);
			ProcLevelManager.instance.createSpecialObject = false;
			// Clearing active stops Start from adding a second object after Awake has chosen a
			// special one.
			active = false;
		}
	}
	
	// Create object without delay
	void createObjectImmediate(GameObject[] gObjs) {
		int instIndex = 0;
		
		if(gObjs != null && gObjs.Length > 0) {
			instIndex = UnityEngine.Random.Range(0, gObjs.Length);
			
			createObject(gObjs[instIndex]);
		}
	}
	
	// Create object with time delay
	IEnumerator createObjectDelayed(GameObject[] gObjs, float delay) {
		yield return new WaitForSeconds(delay);
		
		int instIndex = 0;
		
		if(gObjs != null && gObjs.Length > 0) {
			instIndex = UnityEngine.Random.Range(0, gObjs.Length);
			
			createObject(gObjs[instIndex]);
		}
	}
	
	void createObject(GameObject gObj) {
		GameObject go = Instantiate(gObj) as GameObject;
		go.transform.parent = transform; 
		go.transform.localPosition = ProcLevelManager.instance.instanceOffset;
		go.transform.localRotation = Quaternion.identity;
	}
}
