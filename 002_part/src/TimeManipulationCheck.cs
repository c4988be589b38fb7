/*
 * Detects game-speed tampering by comparing wall-clock time with summed frame time. Ten seconds
 * after start or resume, the coroutine sets activated. Update then adds up deltaTime until more
 * than a second of real time has passed. A sum within 0.85 to 1.15 s restarts the wait. Anything
 * else counts a miss, and five misses log an event, report code 201 to setGameFake and stop the
 * check.
 */
using UnityEngine;
using System.Collections;

public class TimeManipulationCheck: Singleton<TimeManipulationCheck>{

	private float distance;
	private long startTime;
	private long endTime;

	private int ms;
	private int timesOccured;

	private bool activated;

	void Start () {
		StartCoroutine("startCheck");
		resetValues();	
	}
	
	void resetValues(){
		distance = 0f;		
		startTime = System.DateTime.Now.Ticks;
	}

	void OnApplicationPause (bool pause) {
		if(pause)
		{
			activated = false;
			StopCoroutine("startCheck");
			resetValues();
		}else{
			resetValues();
			StopCoroutine("startCheck");
			StartCoroutine("startCheck");
		}
	}
	
	
	void Update () {
		if(activated){
			// A frame longer than 0.15 s restarts the ten-second wait. A hitch therefore is not
			// counted as a miss.
			if(Time.deltaTime > 0.15f){
				StopCoroutine("startCheck");
				StartCoroutine("startCheck");
				activated = false;
			}
			distance += Time.deltaTime;
			endTime = System.DateTime.Now.Ticks;
			// Ticks are 100 ns, so dividing by 10000 gives milliseconds.
			ms = (int)(endTime-startTime)/10000;
			if(ms > 1000){
				if(distance > 0.85f && distance < 1.15f){
					StopCoroutine("startCheck");
					StartCoroutine("startCheck");
					activated = false;
					return;	
				}else{
					// Misses are never reset, so they add up across windows. For example, 1 s of
					// real time with a deltaTime sum of 2 s is one miss.
					timesOccured += 1;
					resetValues();
					if (timesOccured >= 5){
						Singleton<cFlurryManager>.instance.logEvent("Time_Manipulation", false);
						Singleton<GameGlobals>.instance.setGameFake(201);
						StopCoroutine("startCheck");
						activated = false;
					}
				}
			}
		}
	}
	
	IEnumerator startCheck(){
		yield return new WaitForSeconds(10f);
		resetValues();
		activated = true;
	}


}
