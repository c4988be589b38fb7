/*
 * Persistent singleton around the Flurry Android analytics calls. Every logging method returns at
 * once unless Preferences has Flurry turned on. Init starts a session, skipped when isChineseBuild
 * is set, and pause or quit ends it. Video callbacks raise the matching static events, and the
 * finish and unavailable callbacks also unmute sound through SoundVolumeManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class cFlurryManager : Singleton<cFlurryManager>
{
    /// <summary>
    /// The events are static, so handlers outlive any one instance and are shared by all.
    /// </summary>
    public static event System.Action<string> videoDidFinishEvent;

    public static event System.Action videoAvailableEvent;

    public static event System.Action videoUnavailableEvent;

    public static event System.Action videoLoadingEvent;

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Ends the Flurry session on pause and starts one again on resume. Init sets a 5 * 60 * 1000 =
    /// 300000 ms continue window for sessions.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (Singleton<Preferences>.instance.isFlurryActivated)
        {
            if (pause)
            {
                FlurryAndroid.onEndSession();
            }
            else if (!Singleton<Preferences>.instance.isChineseBuild)
            {
                FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
            }
        }
    }

    private void OnApplicationQuit()
    {
        if (Singleton<Preferences>.instance.isFlurryActivated)
        {
            FlurryAndroid.onEndSession();
        }
    }

    public override void Init()
    {
        // Returns early once initialized, so a repeat call does not start a second session.
        if (initialized)
        {
            return;
        }
		
		DiagnosticManager.AwakeBegin (this);

        // Keeps the object, and its session handling, across scene loads.
        DontDestroyOnLoad(this);

		if (Singleton<Preferences>.instance.isFlurryActivated)
        {
            FlurryAndroid.setContinueSessionMillis(5 * 60 * 1000);
            if (!Singleton<Preferences>.instance.isChineseBuild)
            {
                FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
            }
        }
        initialized = true;
		
		DiagnosticManager.AwakeEnd (this);

    }

    public void logEvent(forwardFuncDef data)
    {
        if (!Singleton<Preferences>.instance.isFlurryActivated)
        {
            return;
        }
        // Reads the first string as the event name and the first bool as the timed flag, so both
        // arrays need at least one entry.
        string eventName = data.paramString[0];
        bool isTimed = data.paramBool[0];
        FlurryAndroid.logEvent(eventName, isTimed);
    }

    public void logEvent(string eventName)
    {
        if (!Singleton<Preferences>.instance.isFlurryActivated)
        {
            return;
        }
        FlurryAndroid.logEvent(eventName);
    }

    public void logEvent(string eventName, bool isTimed)
    {
        if (!Singleton<Preferences>.instance.isFlurryActivated)
        {
            return;
        }
        FlurryAndroid.logEvent(eventName, isTimed);
    }

    public void logEvent(string eventName, Dictionary<string, string> param, bool isTimed = false)
    {
        if (!Singleton<Preferences>.instance.isFlurryActivated)
        {
            return;
        }
        FlurryAndroid.logEvent(eventName, param, isTimed);
    }

    public void logEventWithLevelData(string eventName, bool isTimed)
    {
        if (!Singleton<Preferences>.instance.isFlurryActivated)
        {
            return;
        }
        Dictionary<string, string> param = new Dictionary<string, string>();
        // Attaches the current scene name and its build index as a string, e.g. level 3 is sent as
        // "3".
        param.Add("LevelName", Application.loadedLevelName);
        param.Add("LevelIndex", Application.loadedLevel.ToString());
        FlurryAndroid.logEvent(eventName, param, isTimed);
    }

    public void endTimedEvent(string eventName)
    {
        if (!Singleton<Preferences>.instance.isFlurryActivated)
        {
            return;
        }
        // Closes a timed event started by a logEvent call with isTimed true.
        FlurryAndroid.endTimedEvent(eventName);
    }

    public void openVideoTakeover(string awardId)
    {
    }

    public void videoDidFinish(string param)
    {
        // The null check avoids invoking an event that has no subscribers.
        if (videoDidFinishEvent != null)
        {
            videoDidFinishEvent(param);
        }
        // Logs the finish under a fixed event name, then unmutes sound.
        logEvent("Flurry_VideoDidFinish");
        SoundVolumeManager.instance.muteOff();
    }

    public void videoAvailable()
    {
        if (videoAvailableEvent != null)
        {
            videoAvailableEvent();
        }
    }

    public void videoUnavailable()
    {
        if (videoUnavailableEvent != null)
        {
            videoUnavailableEvent();
        }
        // Also unmutes sound when no video can play.
        SoundVolumeManager.instance.muteOff();
    }
}
