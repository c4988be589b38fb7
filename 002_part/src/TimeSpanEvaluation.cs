using UnityEngine;

public class TimeSpanEvaluation {
	
	
	
	private float time1 = 0;
	private float time2 = 0;
	
	
	/// <summary>
	/// Call once per frame; true only after myValue stays above targetValue for duration seconds,
	/// and any frame at or below resets it.
	/// </summary>
	public bool greaterThan(float myValue, float targetValue, float duration) {
		
		if (myValue > targetValue) {
				time1 += Time.deltaTime;
			if (time1 >= duration) {
				return true;
			}
			return false;
		}
		
		time1 = 0;
		return false;
	}
	
	/// <summary>
	/// Uses a separate timer, so both checks can run on one instance.
	/// </summary>
	public bool smallerThan(float myValue, float targetValue, float duration) {
		
		if (myValue < targetValue) {
				time2 += Time.deltaTime;
			if (time2 >= duration) {
				return true;
			}
			return false;
		}
		
		time2 = 0;
		return false;
	}
	
}
