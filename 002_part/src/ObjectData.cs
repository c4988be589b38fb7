/*
 * On Awake, registers objectToRegister with ObjectManager under registerObjectByName, falling back
 * to this GameObject when none is set. An empty name skips registration. isPrefabRoot is not read
 * here.
 */
using UnityEngine;

public class ObjectData : MonoBehaviour {

	public bool isPrefabRoot;
	public GameObject objectToRegister;
	public string registerObjectByName;
	
	public void Awake(){
		if (registerObjectByName.notNullOrEmpty()){
			if (objectToRegister == null){
				objectToRegister = gameObject;
			}
			ObjectManager.addObject(registerObjectByName, objectToRegister);
		}
	}
}
