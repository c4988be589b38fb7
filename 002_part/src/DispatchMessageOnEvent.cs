/*
 * Sends configured messages to this GameObject at chosen Unity lifecycle points. Each lifecycle
 * callback passes its own name to dispatch. dispatch walks the messages array in order and calls
 * SendMessage with the entry's messageAction for every entry whose flag for that event is set, so
 * one entry can fire on several events.
 */
using UnityEngine;

public class DispatchMessageOnEvent : MessageDispatcher 
{
	[System.Serializable]
	public class messageEvent
	{
		/// <summary>
		/// Name of the method that SendMessage calls, with no argument, on every component of this
		/// GameObject that has a method of that name.
		/// </summary>
		public string messageAction;
        public bool doOnLevelWasLoaded;
		public bool doOnEnable;
		public bool doOnAwake;
		public bool doOnStart;
		public bool doOnDisable;
		public bool doOnDestroy;
    }

	/// <summary>
	/// Set in the Inspector. Its order is the order in which the actions for a given event are
	/// sent.
	/// </summary>
	public messageEvent[] messages;
	
	bool isError = false;
	
	/// <summary>
	/// Raises the level was loaded event.
	/// </summary>
	void OnLevelWasLoaded()
	{
        dispatch("OnLevelWasLoaded");
	}
	
	void OnEnable()
	{
		dispatch("OnEnable");
	}
	
	void Awake()
	{
        dispatch("Awake");
	}
	
	void Start()
	{
		dispatch("Start");
	}
	
	void OnDisable()
	{
		dispatch("OnDisable");
	}
	
	void OnDestroy()
	{
		dispatch("OnDestroy");
	}
	
	/// <summary>
	/// The string picks which flag is tested, and a name with no matching case sends nothing.
	/// Example: with two entries where only the second has doOnStart set, Start sends only the
	/// second entry's messageAction.
	/// </summary>
	void dispatch(string onWhat)
	{
        // Each case runs the same loop and tests only the flag that belongs to its event.
        switch(onWhat)
        {
            case "OnLevelWasLoaded":
                for(int a=0; a < messages.Length; ++a)
                {
                    if(messages[a].doOnLevelWasLoaded)
                    {
                        SendMessage(messages[a].messageAction);
                    }
                }
                break;
            
            case "OnEnable":
			    for(int a=0; a < messages.Length; ++a)
			    {
				    if(messages[a].doOnEnable)
				    {
					    SendMessage(messages[a].messageAction);
				    }
			    }
                break;
            
            case "Awake":
			    for(int a=0; a < messages.Length; ++a)
			    {
				    if(messages[a].doOnAwake)
				    {
					    SendMessage(messages[a].messageAction);
				    }
			    }
                break;
            
            case "Start":
			    for(int a=0; a < messages.Length; ++a)
			    {
				    if(messages[a].doOnStart)
				    {
					    SendMessage(messages[a].messageAction);
				    }
			    }
                break;
            
            case "OnDisable":
			    for(int a=0; a < messages.Length; ++a)
			    {
				    if(messages[a].doOnDisable)
				    {
					    SendMessage(messages[a].messageAction);
				    }
			    }
                break;
            
            case "OnDestroy":
                for(int a=0; a < messages.Length; ++a)
                {
                    if(messages[a].doOnDestroy)
                    {
                        SendMessage(messages[a].messageAction);
                    }
                }
                break;
        }
	}
}
