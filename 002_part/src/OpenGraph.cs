/*
 * Sends Facebook Open Graph requests through the Prime31 Facebook plugin and chains two of them.
 * registerUserOwnedObject posts a user-owned object built as a JSON string, and
 * graphCompleteRegistration stores the new object's "id" in fbObjectId. postGem then posts a
 * "collect" story pointing at that id, and graphCompletePostStory keeps the story's own id.
 * Responses arrive through two static delegates, which each enabled instance fills with its
 * handlers in OnEnable and empties in OnDisable. fqlRequest and getFriendsUserData pass the
 * caller's callback straight to the plugin.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Prime31;

public class OpenGraph : Singleton<OpenGraph>
{
	public string fbGameName;

	public enum privacy { SELF, FRIENDS };

	private string fbObjectId; // id of registered object
	private string fbObjectPostId; // id of register object

	static Action<string, object> graphHandlerEventRegistration;	// Handler for creating Objects
	static Action<string, object> graphHandlerEventPostStory;	// Handler for posting action

	public enum sets { COLLECT_GEM }
	/// <summary>
	/// nowSet starts at COLLECT_GEM, the enum's only and default value, so every registration
	/// response leads to postGem, not only those started by registrationGemObject.
	/// </summary>
	sets nowSet;

	public OpenGraph()
	{

	}

	void Awake()
	{
		Init ();
	}

	void OnEnable()
	{
		// The delegates are static and start out null. Subscribing here is what makes graph
		// responses reach this instance, and a request sent while no instance is enabled passes a
		// null handler.
		graphHandlerEventRegistration += graphCompleteRegistration;
		graphHandlerEventPostStory += graphCompletePostStory;
	}

	void OnDisable()
	{
		graphHandlerEventRegistration -= graphCompleteRegistration;
		graphHandlerEventPostStory -= graphCompletePostStory;
	}

	public override void Init()
	{
		if (initialized)
			return;

		DebugManager.cBug( this, "Init()" );
		initialized = true;
	}

	void graphCompleteRegistration (string resultString, object resultObject)
	{
		DebugManager.cBug( this, "graphCompleteRegistration()" );

		if ( resultString != null )
			DebugManager.cBug( this, resultString );
		else
			DebugManager.cBug( this, "resultString == null" );

		if ( resultObject != null )
			DebugManager.cBug( this, "resultObject.typeof(): " + resultObject.GetType() );
		else
			DebugManager.cBug( this, "ResultObject == null" );

		// The exact type check skips null and any result that is not a plain Hashtable, so nothing
		// is stored in that case.
		if (resultObject != null && resultObject.GetType() == typeof(Hashtable))
		{
			Hashtable t = resultObject as Hashtable;

			foreach(string key in t.Keys)
			{
				DebugManager.cBug( this, "Resultobject key: '"+key+"' value: '"+t[key].ToString()+"'" );

				// get facebook object_id
				if ( key == "id" )
				{
					fbObjectId = t[key].ToString();

					// Posting only after the id has been stored makes postGem read the fresh
					// fbObjectId rather than an earlier or null one.
					if ( nowSet == sets.COLLECT_GEM )
						postGem();
				}
			}
		}
	}

	void graphCompletePostStory (string resultString, object resultObject)
	{
		DebugManager.cBug( this, "graphCompletePostStory()" );

		if ( resultString != null )
			DebugManager.cBug( this, resultString );
		else
			DebugManager.cBug( this, "resultString == null" );

		if ( resultObject != null )
			DebugManager.cBug( this, "resultObject.typeof(): " + resultObject.GetType() );
		else
			DebugManager.cBug( this, "ResultObject == null" );

		if (resultObject != null && resultObject.GetType() == typeof(Hashtable))
		{
			Hashtable t = resultObject as Hashtable;

			foreach(string key in t.Keys)
			{
				DebugManager.cBug( this, "Resultobject key: '"+key+"' value: '"+t[key].ToString()+"'" );

				// get facebook object_id
				if ( key == "id" )
				{
					fbObjectPostId = t[key].ToString();
				}
			}
		}

	}

	void fqlRequestHandler (string resultString, object resultObject)
	{
		DebugManager.cBug( this, "fqlRequestHandler()" );

		if ( resultString != null )
			DebugManager.cBug( this, resultString );
		else
			DebugManager.cBug( this, "resultString == null" );

		if ( resultObject != null )
			DebugManager.cBug( this, "resultObject.typeof(): " + resultObject.GetType() );
		else
			DebugManager.cBug( this, "ResultObject == null" );

		if (resultObject != null && resultObject.GetType() == typeof(Hashtable))
		{
			Hashtable t = resultObject as Hashtable;
			DebugManager.cBug( this, "--------------------HashTable--------------------" );
			foreach(string key in t.Keys)
			{
				DebugManager.cBug( this, "Resultobject key: '"+key+"' value: '"+t[key].ToString()+"'" );

				// Values that are ArrayLists are expanded one level, with each element treated as
				// a Hashtable of key/value pairs and logged.
				if ( t[key].GetType() == typeof(ArrayList) )
				{
					ArrayList arrayList = t[key] as ArrayList;

					for ( int i=0; i < arrayList.Count; i++ )
					{
						DebugManager.cBug( this, "--- arrayList [" + i + "] - " + arrayList[i] );

						Hashtable ht = arrayList[i] as Hashtable;

						foreach( string k in ht.Keys )
						{
							DebugManager.cBug( this, "----------- key: " + k.ToString() + " value: " + ht[k].ToString() );
						}
					}
				}
			}
			DebugManager.cBug( this, "-------------------------------------------------" );
		}
	}

	[ContextMenu("fire Registration")]
	public void fireRgistration()
	{
		// Fills count and level with random values (count 0–123122, level 0–34, since the int
		// Range excludes its upper bound) so the context-menu test runs without game data; the
		// default nowSet makes it post a story too.
		Dictionary<string,object> arguments = new Dictionary<string,object>();
		arguments.Add( "count", UnityEngine.Random.Range( 0, 123123 ) );
		arguments.Add( "level", UnityEngine.Random.Range( 0, 35 ) );

		registerUserOwnedObject( privacy.FRIENDS,
								 "Gems" ,
								 "http://game.example/",
								 "http://game.example/fb/fbActionGem.png",
								 arguments);

	}

	/*
	 *
	 *	Facebook Register
	 *
	 */

	public void registrationGemObject( int count, int level)
	{
		// Set before the request so that graphCompleteRegistration follows up with postGem.
		nowSet = sets.COLLECT_GEM;

		Dictionary<string,object> arguments = new Dictionary<string,object>();
		arguments.Add( "count", count );
		arguments.Add( "level", level );

		registerUserOwnedObject( privacy.FRIENDS,
								 "Gems",
								 "http://game.example/",
								 "http://game.example/fb/fbActionGem.png",
								 arguments );
	}

	[ContextMenu("fire Posting")]
	public void firePosting()
	{
		// Uses whatever fbObjectId the last registration response stored; before any response it
		// is null, and the query ends in "gem=".
		postStory("collect", "gem", fbObjectId);
	}

	public void postGem()
	{
		postStory("collect", "gem", fbObjectId);
	}

	public void registerUserOwnedObject( privacy privacySetting, string titel, string url, string imgUrl, Dictionary<string,object> dataEntrys )
	{
		/*
		 * 		privacySetting yet not used
		 */
		bool first = true;
		string dataString = string.Empty;
		// For count 5 and level 2, dataString becomes ,"data":{"count":5,"level":2} and is
		// appended inside the object, so the body reads
		// {"title":"Gems","image":…,"url":…,"data":{"count":5,"level":2}}; an empty dictionary
		// adds no data member.
		if ( dataEntrys.Count != 0 )
			dataString = ",\"data\":{";

		foreach( KeyValuePair<string,object> kvp in dataEntrys )
		{
			if ( first )
				first = false;
			else
				dataString += ",";

			dataString += ( "\"" + kvp.Key + "\":" );

			// Only string values get quotes; other values, such as the int count, are written with
			// ToString as bare JSON values.
			if ( kvp.Value.GetType() == typeof(string) )
			{
				dataString += ( "\"" + kvp.Value + "\"" );
			} else {
				dataString += kvp.Value.ToString();
			}
		}

		if ( dataEntrys.Count != 0 )
			dataString += "}";

		var arguments = new Dictionary<string,object> {
			{ "object", "{\"title\":\"" + titel + "\",\"image\":\"" + imgUrl + "\",\"url\":\"" + url + "\"" + dataString + "}" }
		};

		// The object type is always ":gem" in the fbGameName namespace, whatever title is passed,
		// and the response goes to graphCompleteRegistration through the static delegate.
		Facebook.instance.graphRequest( "me/objects/" + fbGameName + ":gem", HTTPVerb.POST, arguments, graphHandlerEventRegistration );
		DebugManager.cBug( this, "registerUserOwnedObject()" );
	}

	public void postStory( string actionName, string objectName, string objectId )
	{
		/*
		 * 		actionName:	collect / got etc.
		 * 		objectName:	gem, bomb etc. (entry in Facebook Og)
		 */

		DebugManager.cBug( this, "postStory(), actionName: '" + actionName + "' objectName: '" + objectName + "' fbObjectId: '" + objectId + "'" );

		// For actionName "collect", objectName "gem" and object id 123, the path becomes
		// me/<fbGameName>:collect?gem=123, sent as a POST with no body arguments.
		Facebook.instance.graphRequest( "me/" + fbGameName + ":" + actionName + "?" + objectName + "=" + objectId, HTTPVerb.POST, graphHandlerEventPostStory );
	}

	public void fqlRequest( string fql, Action<string, object> callbackHandler )
	{
		DebugManager.cBug( this, "fqlRequest: " + fql );

		var arguments = new Dictionary<string,object> {
			{ "q", fql }
		};

		// The query travels as the q parameter of a GET to the fql endpoint.
		Facebook.instance.graphRequest( "fql", HTTPVerb.GET, arguments, callbackHandler );
	}

	public void getFriendsUserData( string userId, string fbAction, string fbObject, Action<string, object> callbackHandler )
	{
		DebugManager.cBug( this, "openGraphGetFriendsUserData" );

		// For userId "me", action "collect" and object "gem", the path is
		// me/<fbGameName>:collect/gem.
		Facebook.instance.graphRequest( userId + "/" + fbGameName + ":" + fbAction + "/" + fbObject, HTTPVerb.GET, callbackHandler );
	}
}
