/*
 * Stores a float twice, as a number and as its string. A read compares the two copies. If they
 * differ, it reports code 101 to GameGlobals.setGameFake and returns 0.
 */
using UnityEngine;

public class FakedSaveFloat{

	public float eValue{
		get{
			float val1 = _eValue;
			float val2 = float.Parse(_eStringValue);
			
			// Approximately absorbs the small differences that ToString's rounding leaves after
			// parsing back.
			if (Mathf.Approximately(val1, val2)) 
			{
				return val1;	
			}else{
				Singleton<GameGlobals>.instance.setGameFake(101);
				return 0;
			}
		}
		set{
			_eValue = value;
			_eStringValue = value.ToString();
			setFakeValues (value);
		}
	}
	
	private float _eValue;
	private string _eStringValue = string.Empty;
	
	public FakedSaveFloat (){
		_eValue = 0f;
		_eStringValue = "0";
	}
	
	public FakedSaveFloat (float initValue){
		_eValue = initValue;
		_eStringValue = initValue.ToString();	
	}
	
	void setFakeValues(float fakeValue){
		
	}
}
