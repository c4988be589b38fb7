/*
 * Keeps named timers in a static dictionary, shared by all instances, that count in integer
 * milliseconds. createTimer adds a timer or returns the existing one. FixedUpdate advances every
 * timer flagged addOnUpdate by the fixed step, and static methods read its progress, finish state
 * and formatted time. Timers flagged saveTimer are written to the "sval" store as whole seconds
 * when the app pauses, and are read back on resume and when they are created.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimerManager : MonoBehaviour {

	public bool dontDestroyOnLoad = false;
	public class TimeData
	{
		public string timerName;
		public bool saveTimer;
		/// <summary>
		/// Times are in milliseconds; createTimer multiplies its second values by 1000.
		/// </summary>
		public int startTime = 0;
		public int endTime = 0;
		public int time = 0;
		public string formattedTime;
		/// <summary>
		/// 1 counts up and -1 counts down. It becomes -1 only when the start time is after the end
		/// time.
		/// </summary>
		public int countDirection = 1;
		/// <summary>
		/// While false, addFixedDeltaTime leaves time unchanged.
		/// </summary>
		public bool activated = true;
		public bool addOnUpdate;
		
	}
	
	static bool firstInit = false;
	void Awake()
	{
		if(dontDestroyOnLoad)
			DontDestroyOnLoad(this);
		
	}
	
	
	/// <summary>
	/// Static, so timers are shared across instances and survive scene loads. clearAllTimers is the
	/// only call that removes entries.
	/// </summary>
	static Dictionary<string, TimeData> timers = new Dictionary<string, TimeData>();
	
	void Start()
	{
		// Pause and resume handling is ignored until some instance has run Start.
		firstInit = true;
		// Both lock timers count up from 0 to 480 seconds (8*60), are saved, and advance on every
		// fixed step. If a timer already exists, createTimer returns it unchanged and only
		// addOnUpdate is set.
		var data = createTimer("smsObjectLock", 0, 8*60, true);
		data.addOnUpdate = true;
		data = createTimer("mailObjectLock", 0, 8*60, true);
		data.addOnUpdate = true;
	}
	
	void FixedUpdate()
	{
		foreach(TimeData time in timers.Values)
		{
			if(time.addOnUpdate)
				TimerManager.addFixedDeltaTime(time.timerName);
		}
		
		
	}
	
	void OnApplicationPause(bool pause)
	{
		if(!firstInit)
			return;
		
		if(pause)
		{
			saveTimers();
		}
		else
		{
			loadTimers();
			
		}
	}
	
	public static void loadTimers()
	{
		var savedTimers = gCodec.load("sval");
		if(savedTimers != null)
		{
			foreach(TimeData time in timers.Values)
			{
				if(time.saveTimer && savedTimers.ContainsKey(time.timerName + "Timer"))
				{
					// Saved seconds become milliseconds again, so sub-second progress is lost:
					// 12345 ms is saved as 12 and loads as 12000.
					time.time = (int)savedTimers[time.timerName + "Timer"] * 1000;
				}
			}
		}
	}
	
	public static void saveTimers()
	{
		// A fresh table is filled and saved, so only the timers that exist now and have saveTimer
		// set are stored.
		gCodec.createNewTable();
		foreach(TimeData time in timers.Values)
		{
			if(time.saveTimer)
			{
				// Integer division truncates to whole seconds. The key is the name plus "Timer", apart
				// from ObjectLock's flag, which is kept under the same name as its timer.
				gCodec.addValue(time.timerName + "Timer", time.time / 1000);
			}
		}
		
		gCodec.save("sval");	
	}
	
	public static TimeData createTimer(string timerName, float startTime, float endTime, bool saveTimer)
	{
		if(!timers.ContainsKey(timerName))
		{
			TimeData time = new TimeData();
			time.timerName = timerName;
			time.saveTimer = saveTimer;
			// Example: startTime 0 and endTime 480 give 0 and 480000 ms. Any fraction of a
			// millisecond is truncated.
			time.startTime = (int)(startTime * 1000f);
			time.endTime = (int)(endTime * 1000f);
			time.time = time.startTime;
			
			if(startTime > endTime)
				time.countDirection = -1;
			
			// A saved value replaces the start time, so a saved timer resumes where it stopped.
			if(saveTimer)
			{
				var savedTimers = gCodec.load("sval");
				if(savedTimers != null)
				{
					if(savedTimers.ContainsKey(timerName + "Timer"))
					{
						time.time = (int)savedTimers[timerName + "Timer"] * 1000;
					}
				}
			}
			
			timers.Add(timerName, time);
			
			return time;
		}
		else
			return timers[timerName];
	}
	
	public static void clearAllTimers()
	{
		timers.Clear();
	}
	
	public static TimeData getTimer(string timerName)
	{
		if(timers.ContainsKey(timerName))
		{
			return timers[timerName];
		}
		return null;
	}
	
	public static float getTimeProgress(string timerName)
	{
		if(timers.ContainsKey(timerName))
		{
			var time = timers[timerName];
			// Maps time from the start..end range onto 0..1. An unknown name returns -1.
			return hlpManager.valueMapper.rangeMapper(time.time, time.startTime, time.endTime, 0, 1);
		}
		return -1;
	}
	
	public static string calculateFormattedTime(string timerName)
	{
		if(timers.ContainsKey(timerName))
		{
			var time = timers[timerName];
			time.formattedTime = hlpManager.time.convertMsToFormatedTime(time.time);
			return time.formattedTime;
		}
		return null;
	}
	
	public static bool hasTimerFinished(string timerName)
	{
		if(timers.ContainsKey(timerName))
		{
			var time = timers[timerName];
			
			// Finished means the end time has been reached or passed in the counting direction.
			if(time.countDirection == 1 && time.time >= time.endTime)
				return true;
			
			if(time.countDirection == -1 && time.time <= time.endTime)
				return true;
			
		}
		return false;
	}
	
	public static void addFixedDeltaTime(string  timerName)
	{
		if(timers.ContainsKey(timerName))
		{
			var time = timers[timerName];
			if(time.activated)
			{
				if(time.countDirection == 1)
					time.time += (int)(Time.fixedDeltaTime * 1000f);
				
				if(time.countDirection == -1)
					time.time -= (int)(Time.fixedDeltaTime * 1000f);
				
				
				
				// Time is clamped at zero only. It is not clamped at endTime, so a timer counting
				// up keeps growing past its end.
				if(time.time < 0)
					time.time = 0;
			}
		}
	}
	
	
	public static void setActiveState(string timerName, bool act)
	{
		if(timers.ContainsKey(timerName))
		{
			var time = timers[timerName];
			time.activated = act;
		}
	}
	
	public static void resetTimer(string timerName)
	{
		if(timers.ContainsKey(timerName))
		{
			var time = timers[timerName];
			// Returns the timer to its start time and keeps its activated and addOnUpdate
			// settings.
			time.time = time.startTime;
		}
	}
	
	public static void setEndTime(string timerName, float endTime)
	{
		if(timers.ContainsKey(timerName))
		{
			var time = timers[timerName];
			// countDirection is not recomputed, so an end time moved to the other side of the
			// start time keeps the old direction.
			time.endTime = (int)(endTime * 1000f);
		}
	}
	
	public static void addTimeOnUpdate(string timerName, bool addOnUpdate)
	{
		if(timers.ContainsKey(timerName))
		{
			var time = timers[timerName];
			time.addOnUpdate = addOnUpdate;
		}
	}
}
