/*
 * Keeps an int as two encoded copies, an int and a decimal string, both made by gCodec.nE with a
 * random key per instance. A read decodes both and returns the value only when they match.
 * Otherwise it reports code 102 to GameGlobals.setGameFake and returns 0.
 */
using UnityEngine;

public class FakedSaveInt{


	public int eValue{
		get{
			int val1 = gCodec.nD (_eValue, randomValue);
			// The string is parsed back to an int first, so both copies go through the same nD
			// decode.
			int val2 = gCodec.nD (int.Parse(_eStringValue),randomValue);
			
			if (val1 == val2) 
			{
				return val1;
			}else{
				Singleton<GameGlobals>.instance.setGameFake(102);
				return 0;
			}
		}
		set{
			// Both copies must use the same key. The key is set only in the constructors, so every
			// later write stays consistent.
			_eValue = gCodec.nE(value,randomValue);
			_eStringValue = gCodec.nE(value,randomValue).ToString();
			setFakeValues (value);
		}
	}
	private int _eValue;
	private int randomValue;
	private string _eStringValue = string.Empty;
	
	public FakedSaveInt (){
		System.Random r = new System.Random();
		randomValue = r.Next(99,9999);
		_eValue = gCodec.nE(0, randomValue);
		_eStringValue = gCodec.nE(0, randomValue).ToString();
	}
	
	public FakedSaveInt (int initValue){
		System.Random r = new System.Random();
		randomValue = r.Next(99,9999);
		_eValue = gCodec.nE(initValue, randomValue);
		_eStringValue = gCodec.nE(initValue, randomValue).ToString();	
	}
	
	void setFakeValues(int fakeValue){
		
	}
}
