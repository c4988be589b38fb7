/*
 * Keeps an int only in encoded form, using gCodec.nE and nD with a random key per instance, and
 * decodes it on every read of eValue.
 */
using UnityEngine;

public class EncodedInt{

	
	private int _eValue;
	public int eValue{
		get{return gCodec.nD(_eValue, randomValue);}
		set{
			_eValue = value;
			_eValue = gCodec.nE (_eValue, randomValue);
			fakeValue = value;
		}
	}
	private int randomValue;
	private int fakeValue;
	
	public EncodedInt (){
		System.Random r = new System.Random();
		// The key lies in 99 to 9998 and stays fixed for the life of the instance.
		randomValue = r.Next(99,9999);
		_eValue = gCodec.nE(0, randomValue);
	}
	
	public EncodedInt (int initValue){
		System.Random r = new System.Random();
		randomValue = r.Next(99,9999);
		_eValue = gCodec.nE(initValue, randomValue);
	}
	
	
}
