/*
 * Reports whether a value has stayed beyond a target for a duration, adding the last frame's time
 * on each call.
 */
using UnityEngine;

public class TimeSpanEvaluation {
	
	
	
	private float greaterThanTime = 0;
	private float smallerThanTime = 0;
	
	
	public bool greaterThan(float myValue, float targetValue, float duration) {
		
		if (myValue > targetValue) {
				greaterThanTime += Time.deltaTime;
			if (greaterThanTime >= duration) {
				return true;
			}
			return false;
		}
		
		// Any call with the condition false resets the timer, so the span must be unbroken; e.g.
		// duration 2 at 60 fps needs about 120 consecutive calls.
		greaterThanTime = 0;
		return false;
	}
	
	public bool smallerThan(float myValue, float targetValue, float duration) {
		
		if (myValue < targetValue) {
				smallerThanTime += Time.deltaTime;
			if (smallerThanTime >= duration) {
				return true;
			}
			return false;
		}
		
		smallerThanTime = 0;
		return false;
	}
	
}
