/*
 * Keeps a float only in encoded form, using gCodec.fE and fD with a random key per instance, and
 * decodes it on every read of eValue.
 */
using UnityEngine;

public class EncodedFloat{

	private float _eValue;
	public float eValue{
		get{return gCodec.fD (_eValue, randomValue);}
		set{
			_eValue = value;
			_eValue = gCodec.fE (_eValue, randomValue);
			fakeValue = value;
		}
	}
	
	private int randomValue;
	private float fakeValue;
	
	public EncodedFloat (){
		System.Random r = new System.Random();
		// Next's upper bound is exclusive, so the key lies in 99 to 9998.
		randomValue = r.Next(99,9999);
		_eValue = gCodec.fE(0, randomValue);
	}
	
	public EncodedFloat (float initValue){
		System.Random r = new System.Random();
		randomValue = r.Next(99,9999);
		_eValue = gCodec.fE(initValue, randomValue);
	}
	
	
}
