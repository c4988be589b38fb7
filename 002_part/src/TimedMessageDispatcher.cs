/*
 * Runs a coroutine that steps through the configured events, dispatching each event's message and
 * then waiting its fixed or random delay, and starts over while looping is on. The current index
 * is kept between runs, so stopping and then calling startDispatching resumes at the event where
 * it stopped rather than at the first.
 */
using System;
using System.Collections;
using UnityEngine;


public class TimedMessageDispatcher : MessageDispatcher
{
	[Serializable]
	public class TimedEvent
	{
		public string messageAction;
		public float preDelay = 0;
		public float delay = 0;
		public bool useRandom = false;
		public Vector2 randomRangeMinMax;
	}
	
	public bool autostart = true;
	public bool loop = true;
	public bool firstTimeDelay = true;
	public TimedEvent[] timedEvents;
	
	int progress = 0;
	Coroutine routine;
	
	void OnEnable()
	{
		// An empty list logs an error and never starts the coroutine.
		if (timedEvents.Length == 0) {
			Debug.LogError("TimedMessageDispatcher: '" + gameObject.name + "' quit because List is empty!");
			return;
		}
		
		if (autostart) { doProgress(); }
	}
	
	
	
	public void startDispatching()
	{
		StopAllCoroutines();
		doProgress();
		
		Debug.Log("TimedMessageDispatcher: start dispatch!");
	}
	
	public void stopDispatchingAndLooping()
	{
		loop = false;
		StopAllCoroutines();
	}
	
	public void setLooping(bool looping)
	{
		loop = looping;
	}
	
	
	
	void doProgress()
	{
		routine = StartCoroutine(perform());
	}
	
	IEnumerator perform()
	{
		// Only the first run waits this short extra time, because the flag is cleared afterwards.
		if (firstTimeDelay) {
			yield return new WaitForSeconds(0.1f);
			firstTimeDelay = false;
		}
		
		while (progress < timedEvents.Length) {
			
			if (timedEvents[progress].preDelay != 0) { yield return new WaitForSeconds(timedEvents[progress].preDelay); }
			
			dispatchMessage(timedEvents[progress].messageAction);
			
			// wait..
			if (timedEvents[progress].useRandom) {
				// Waits a random number of seconds between the range's x and y values.
				yield return new WaitForSeconds(UnityEngine.Random.Range(timedEvents[progress].randomRangeMinMax.x, timedEvents[progress].randomRangeMinMax.y));
			} else {
				yield return new WaitForSeconds(timedEvents[progress].delay);
			}
			
			progress ++;
		}
		
		progress = 0;
		
		if (loop) { doProgress(); }
	}
}
