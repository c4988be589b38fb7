/*
 * Fixed-size circular buffer of floats with an average. createFloatArray must run before addFloat
 * or getAvarageFloat.
 */
using UnityEngine;

public class Interpolator{


	private float[] floatArray;
	private int floatIndex;
	
	public void createFloatArray(int count){
		floatArray = new float[count];
		for(int i=0;i<floatArray.Length;i++){
			floatArray[i] = 0f;
		}	
	}
	
	public void clearFloatArray(){
		// This does not reset floatIndex, so the next write goes on from the last position.
		for(int i=0;i<floatArray.Length;i++){
			floatArray[i] = 0f;
		}
	}
	
	public void addFloat(float val){
		floatArray[floatIndex] = val;
		floatIndex += 1;
		if (floatIndex >= floatArray.Length) 
		{
			floatIndex = 0;
		}
	}
	
	public float getAvarageFloat(){
		float val = 0f;
		for(int i=0;i<floatArray.Length;i++){
			val += floatArray[i];
		}
		// The sum is divided by the full length, so unfilled zeros pull the result down. With
		// length 4, adding 2 and 2 gives 1.
		return val / floatArray.Length;
	}
	
	
}
