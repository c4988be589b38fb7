/*
 * Component whose Awake hook has an empty body.
 */
using UnityEngine;

public class InitPlayerPrefs : MonoBehaviour{

	
	void Awake(){
	}
}
