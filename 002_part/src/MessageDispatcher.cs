/*
 * Calls named methods on configured GameObjects through Unity's SendMessage, BroadcastMessage or
 * SendMessageUpwards, optionally with one argument. Awake resolves each MessageData's target and
 * reflection source once, then indexes every MessageAction by actionName in mList. The
 * dispatchMessage overloads later look actions up there and send each MessageData in order.
 * Targets flagged for lookup on click are found again by tag at every dispatch. hostObject becomes
 * this GameObject in Awake and can be replaced through setHostObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MessageDispatcher : MonoBehaviour
{
	/// <summary>
	/// One call: which method, how it is delivered, where it goes and at most one argument. When
	/// several pass flags are set, the first one in the order bool, int, float, string, object,
	/// host object, data, reflection wins.
	/// </summary>
	[Serializable]
	public class MessageData
	{	
		public string functionName;
	
		public mType messageType;
	
		[Space("Target")]
		[SerializeField]
		bool space0 = false;
		public GameObject target;
		public CustomDataType.ObjectType targetByObjectType;
        
        /// <summary>
        /// When set, the target is found by targetByTagName at every dispatch rather than once in
        /// Awake.
        /// </summary>
        public bool searchByTagOnClick;
        public string targetByTagName;
        /// <summary>
        /// Key passed to ObjectManager.getGameObject, used only when no object type is chosen and
        /// the tag is not looked up in Awake.
        /// </summary>
        public string targetFromObjectManager;
	
		[Space("Pass Parameter")]
		[SerializeField]
		bool space1 = false;
		public bool passBool;
		public bool boolValue;
		public bool passInt;
		public int intValue;
		public bool passFloat;
		public float floatValue;
		public bool passString;
		public string stringValue;
		public bool passObject;
		/// <summary>
		/// dispatchMessage(object) overwrites this value, together with passObject, on every
		/// MessageData.
		/// </summary>
		public System.Object objectValue;
		public bool passHostObject;
		public bool passData;
		public forwardFuncDef data;
		
		public bool passValueByReflection;
		public CustomDataType.ObjectType sourceByObjectType;
		public string sourceVariable;
		[HideInInspector]
		public object sourceObject;
		
	}
	
	[Serializable]
	public class MessageAction
	{
		public string actionName;
		
		/// <summary>
		/// Sent in array order for each dispatch of this action.
		/// </summary>
		public MessageData[] mData;	
		
	}
	
    public bool dispatchMessageOnAwake = false;
	public MessageAction[] mAction;
	
	/// <summary>
	/// Argument sent when passHostObject is set. Awake assigns this GameObject here, so a
	/// setHostObject call made before Awake is overwritten.
	/// </summary>
	object hostObject;
	
	public Dictionary<string, MessageAction> mList = new Dictionary<string, MessageAction>();
	
	protected virtual void Awake()
	{
		DiagnosticManager.AwakeBegin(this);
		
		hostObject = gameObject;
		
		//fill up Message List
		foreach(MessageAction ma in mAction)
		{	
			foreach(MessageData md in ma.mData)
			{
				// When no target is assigned, it is resolved in this order: object type, then tag
				// (unless the tag is looked up on click), then the ObjectManager key, otherwise
				// this GameObject.
				if(md.target == null)
                {
                    if(md.targetByObjectType != CustomDataType.ObjectType.None)
                    {
                        // The enum member's name is used as a type name. Indexing GetNames by the
                        // enum value requires the values to run 0, 1, 2 in declaration order.
                        string[] enumNames = System.Enum.GetNames(typeof(CustomDataType.ObjectType));
                        string enumName = enumNames[((int)md.targetByObjectType)];
                        
                        System.Type enumType = System.Type.GetType(enumName);
                        
                        // An existing object of that type supplies the target. If none is found,
                        // hlpManager.gObject.initializeManager is asked for one.
                        MonoBehaviour tempMonoBehaviour = FindObjectOfType(enumType) as MonoBehaviour;
                        if(tempMonoBehaviour != null)
                            md.target = tempMonoBehaviour.gameObject;
                        
                        
                        if(md.target == null)
                        {
                            md.target = hlpManager.gObject.initializeManager(enumType);
                        }
                    }
                    else if(!string.IsNullOrEmpty(md.targetByTagName) && !md.searchByTagOnClick)
                    {
                        // On a miss the error is logged and target stays null, so dispatch skips
                        // this MessageData.
                        md.target = GameObject.FindGameObjectWithTag(md.targetByTagName);
						if(md.target == null)
						{
							Debug.LogError("Object by tag name '" + md.targetByTagName + "' not found!");
						}
                    }				
                    else if(!string.IsNullOrEmpty(md.targetFromObjectManager))
                    {
                        md.target = ObjectManager.getGameObject(md.targetFromObjectManager);
   						if(md.target == null)
                        {
							Debug.LogError("Object '" + md.targetFromObjectManager + "' not found in Object Manager!");
						}
						
                    }
                    else
                        md.target = gameObject;
                }
				
				// The source object is found the same way as a typed target, falling back to
				// initializeManagerAndGetScript.
				if(md.passValueByReflection)
				{
					string[] enumNames = System.Enum.GetNames(typeof(CustomDataType.ObjectType));
					string enumName = enumNames[((int)md.sourceByObjectType)];
					
					Type enumType = System.Type.GetType(enumName);
					
					object tempBehaviour = FindObjectOfType(enumType);
                    if(tempBehaviour == null)
                        tempBehaviour = hlpManager.gObject.initializeManagerAndGetScript(enumType);
					
                    md.sourceObject = tempBehaviour;
				}
			}
			
			// Dictionary.Add throws on a repeated key, so every actionName must be unique.
			mList.Add(ma.actionName, ma);
			
		}
		
		// Sends every action once at the end of Awake, after all targets have been resolved.
		if(dispatchMessageOnAwake)
			dispatchMessage();
		
		DiagnosticManager.AwakeEnd(this);
	}
	
	public enum mType
	{
		/// <summary>
		/// SEND reaches the target only, BROADCAST reaches the target and all its children, and
		/// SENDUP reaches the target and each of its ancestors.
		/// </summary>
		SEND,
		BROADCAST,
		SENDUP
	}
	
	public void setHostObject(System.Object obj)
	{
		hostObject = obj;
		
	}
	
	/// <summary>
	/// dispatchs with Fill up value
	/// </summary>
	/// <param name="obj">Object.</param>
	public void dispatchMessage(System.Object obj)
	{
		// These flag changes persist for later dispatches. Because passBool, passInt, passFloat
		// and passString are tested before passObject, an entry with one of them set still sends
		// that value instead of obj.
		foreach(MessageAction ma in mList.Values)
		{	
			foreach(MessageData md in ma.mData)
			{
				md.passObject = true;
				md.objectValue = obj;
			}
		}
		dispatchMessage();
	}
	
	public void dispatchMessage()
	{
		// Dispatches every action, in the dictionary's enumeration order.
		foreach(string actionName in mList.Keys)
		{
			dispatchMessage(actionName);
		}
	}
	
	public void dispatchMessage(forwardFuncDef data)
	{
		// The first element of paramString names the action.
		string actionName = data.paramString[0];
		dispatchMessage(actionName);
	}
	
	public void dispatchMessage(string actionName)
	{
        // A null or empty name returns without a log, and an unknown name logs an error and
        // returns.
        if(StringExtension.notNullOrEmpty(actionName))
        {
    		if(!mList.ContainsKey(actionName))
    		{
    			Debug.LogError("Action name for MessageDispatcher not found!");
    			return;
    		}
    	}
        else
        {
            return;
        }

		MessageData[] mda = mList[actionName].mData;
		
		foreach(MessageData md in mda)
		{
            // The tag lookup is repeated here on each dispatch. A miss logs an error and skips
            // only this entry.
            if(md.searchByTagOnClick)
            {
                md.target = GameObject.FindGameObjectWithTag(md.targetByTagName);
                if(md.target == null)
                {
                    Debug.LogError("Object by tag name '" + md.targetByTagName + "' not found!");
                    continue;
                }
            }
            
			if(md.target==null)
				continue;
			
			switch(md.messageType)
			{
				case mType.SEND:
					sendMessage(md);
					break;
				case mType.BROADCAST:
					broadcastMessage(md);
					break;
				case mType.SENDUP:
					sendMessageUpwards(md);
					break;
			}
		}
		
	}
	
	/// <summary>
	/// Uses SendMessage's default options, under which Unity logs an error when no component on the
	/// target has the method.
	/// </summary>
	void sendMessage(MessageData mD)
	{
		if(mD.passBool)
		{
			mD.target.SendMessage(mD.functionName, mD.boolValue);
		}
		else if(mD.passInt)
		{
			mD.target.SendMessage(mD.functionName, mD.intValue);
		}
		else if(mD.passFloat)
		{
			mD.target.SendMessage(mD.functionName, mD.floatValue);
		}
		else if(mD.passString)
		{
			mD.target.SendMessage(mD.functionName, mD.stringValue);
		}
		else if(mD.passObject)
		{

			mD.target.SendMessage(mD.functionName, mD.objectValue);
		}
		else if(mD.passHostObject)
		{
			mD.target.SendMessage(mD.functionName, hostObject);
		}
		else if(mD.passData)
		{
			mD.target.SendMessage(mD.functionName, mD.data);
		}
		else if(mD.passValueByReflection)
		{
			// The value is read when the message is sent, so it reflects the source's current
			// state.
			mD.target.SendMessage(mD.functionName, hlpManager.serialization.getValueByReflection(mD.sourceObject, mD.sourceVariable));
		}
		else
		{
			mD.target.SendMessage(mD.functionName);
		}
	}
	
	/// <summary>
	/// Chooses the argument the same way as sendMessage, but delivers it to the target and all its
	/// children.
	/// </summary>
	void broadcastMessage(MessageData mD)
	{
		if(mD.passBool)
		{
			mD.target.BroadcastMessage(mD.functionName, mD.boolValue);
		}
		else if(mD.passInt)
		{
			mD.target.BroadcastMessage(mD.functionName, mD.intValue);
		}
		else if(mD.passFloat)
		{
			mD.target.BroadcastMessage(mD.functionName, mD.floatValue);
		}
		else if(mD.passString)
		{
			mD.target.BroadcastMessage(mD.functionName, mD.stringValue);
		}
		else if(mD.passObject)
		{
			mD.target.BroadcastMessage(mD.functionName, mD.objectValue);
		}
		else if(mD.passHostObject)
		{
			mD.target.BroadcastMessage(mD.functionName, hostObject);
		}
		else if(mD.passData)
		{
			mD.target.BroadcastMessage(mD.functionName, mD.data);
		}
		else if(mD.passValueByReflection)
		{
			mD.target.BroadcastMessage(mD.functionName, hlpManager.serialization.getValueByReflection(mD.sourceObject, mD.sourceVariable));
		}
		else
		{
			mD.target.BroadcastMessage(mD.functionName);
		}
	}
	
	/// <summary>
	/// Chooses the argument the same way as sendMessage, but delivers it to the target and each of
	/// its ancestors.
	/// </summary>
	void sendMessageUpwards(MessageData mD)
	{
		if(mD.passBool)
		{
			mD.target.SendMessageUpwards(mD.functionName, mD.boolValue);
		}
		else if(mD.passInt)
		{
			mD.target.SendMessageUpwards(mD.functionName, mD.intValue);
		}
		else if(mD.passFloat)
		{
			mD.target.SendMessageUpwards(mD.functionName, mD.floatValue);
		}
		else if(mD.passString)
		{
			mD.target.SendMessageUpwards(mD.functionName, mD.stringValue);
		}
		else if(mD.passObject)
		{
			mD.target.SendMessageUpwards(mD.functionName, mD.objectValue);
		}
		else if(mD.passHostObject)
		{
			mD.target.SendMessageUpwards(mD.functionName, hostObject);
		}
		else if(mD.passData)
		{
			mD.target.SendMessageUpwards(mD.functionName, mD.data);
		}
		else if(mD.passValueByReflection)
		{
			mD.target.SendMessageUpwards(mD.functionName, hlpManager.serialization.getValueByReflection(mD.sourceObject, mD.sourceVariable));
		}
		else
		{
			mD.target.SendMessageUpwards(mD.functionName);
		}
	}
}
