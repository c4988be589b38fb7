/*
 * Singleton that turns the inspector-filled enterGameItemValues array into a dictionary keyed by
 * name. This happens once, on Awake or on the first Init call.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemValues : Singleton<GameItemValues>{


	[System.Serializable]
	public class GameItemValue{
		public string name;
		public float[] value;
	}
	
	public GameItemValue[] enterGameItemValues;
	public Dictionary<string, GameItemValue> gameItemValues = new Dictionary<string, GameItemValue>();
	
	void Awake () {
		Init();	
	}
	
	public override void Init(){
		if (initialized) return;
		
		Debug.Log("enterGameItemValues: "+enterGameItemValues.Length);
		// Dictionary.Add throws on a repeated name, so names must be unique. The initialized flag
		// stops a second Init from adding them again.
		foreach(GameItemValue value in enterGameItemValues){
			gameItemValues.Add (value.name, value);	
		}
		initialized = true;
	}
	


}
