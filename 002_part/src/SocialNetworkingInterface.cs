/*
 * Drives the Facebook login on Android in two steps: a read-permission login, then a
 * reauthorization for publish permissions. It also throttles posts and fetches the user's name.
 * startLoginProcess can ask first through a dialog, whose answer arrives in askFbBoxResult; login
 * then either opens a session or asks for publish permissions. Each sessionOpened event during the
 * process rechecks permissions and then either requests publish permissions or ends the process.
 * The permission flags are caches that the two check methods recompute from the live session on
 * each call, so they are current only right after such a call. Events are logged through
 * cFlurryManager at each step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class SocialNetworkingInterface : Singleton<SocialNetworkingInterface>
{
	// permissions
	public string[] readPermissions;
	public string[] writePermissions;

	// indicates process
	private bool isLoginProcess = false;
	private bool readPermissionsGranted = false;
	private bool writePermissionsGranted = false;
	private bool writePermissionRequested = false;

	// Content
	private string postString = string.Empty;

	// time limit for posting to facebook
	private float lastPostTime = 0f;
	private float postPause = 25f; // sec

	public string userName;
	/// <summary>
	/// Set before each name request so that completionHandler copies the name into userName; it is
	/// never cleared.
	/// </summary>
	private bool giveName = false;

	// if true, players get an ask box before redirecting to FacebookApp
	public bool leavingGameAlert = false;


	/*
	 *		events
	 */

	void OnEnable()
	{
		FacebookManager.loginFailedEvent += loginFailed;
		FacebookManager.sessionOpenedEvent += sessionOpened;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailed;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceeded;
	}

	void OnDisable()
	{
		FacebookManager.loginFailedEvent -= loginFailed;
		FacebookManager.sessionOpenedEvent -= sessionOpened;
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailed;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceeded;
	}

	void Start()
	{
		Init();
	}

	public override void Init()
	{
		if (initialized)
			return;

		DiagnosticManager.StartBegin(this);
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad( this );
		FacebookAndroid.init(true);

		// The name is fetched only when none is known and the session already has write
		// permissions; OnApplicationPause repeats this check when the app resumes.
		if ( StringExtension.isNullOrEmpty( userName ) && isSessionValid() && areWritePermissionsGranted() )
		{
			Debug.Log("SocialNetworkingInterface: graphRequest");
			giveName = true;
			Facebook.instance.graphRequest( "me?fields=name", completionHandler );
		}

		initialized = true;
		DiagnosticManager.StartEnd(this);
	}

	void OnApplicationPause( bool pause )
	{
		if ( pause == false && StringExtension.isNullOrEmpty( userName ) && isSessionValid() && areWritePermissionsGranted() )
		{
			Debug.Log("SocialNetworkingInterface: graphRequest");
			giveName = true;
			Facebook.instance.graphRequest( "me?fields=name", completionHandler );
		}
	}

	void completionHandler( string error, object result )
	{
		if ( StringExtension.notNullOrEmpty( error ) )
		{
			Singleton<DebugManager>.instance.debug(this, "errors" ,"completionHandler Error: " + error);
			var passDict = new Dictionary<string,string>();
			passDict.Add("error", error);
			Singleton<cFlurryManager>.instance.logEvent("Facebook_GraphRequestFailed",passDict);
		} else {
			Debug.LogError("Facebook - completionHandler no error!");
			Debug.Log( "ht-type: " + result.GetType() );

			if ( giveName )
			{
				// getValueFromKeyPairValueList pulls "name" out of the result; a non-string value
				// becomes null through the as cast.
				userName = hlpManager.list.getValueFromKeyPairValueList( result, "name" ) as string;
				Singleton<DebugManager>.instance.debug(this, "completionHandler Username: " + userName );
			}
		}
	}

	public void ignorePostPause()
	{
		// Resetting to 0 lets the next post through as soon as Time.time exceeds postPause, which
		// means only after the first 25 seconds of play.
		lastPostTime = 0;
	}

	/*
	 *		SessionState
	 */

	public bool isSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}

	/*
	 *		Login / Logout
	 */

	public void startLoginProcess()
	{
		if ( leavingGameAlert )
			Singleton<dBoxManager>.instance.createDialogBox( "fbAskBox", gameObject, "askFbBoxResult", "fbAsk" );
		else
			login();
	}

	public void askFbBoxResult( forwardFuncDef param )
	{
		// 0 means the user declined and 1 means accepted; any other value does nothing.
		if (param.paramInt[0] == 0)
		{
			Debug.Log("SocialNetworkingInterfaceManager: askFbBoxResul: 'LoginAbortedByUser'");
			Singleton<cFlurryManager>.instance.logEvent("Facebook_Dbox_PreQuestion_Denied");
		}
		if ( param.paramInt[0] == 1 )
		{
			Debug.Log("SocialNetworkingInterfaceManager: askFbBoxResul: 'LoginAcceptedByUser'");
			Singleton<cFlurryManager>.instance.logEvent("Facebook_Dbox_PreQuestion_Accepted");
			login();
		}
	}

	public void login()
	{
		isLoginProcess = true;
		// Cleared so that a session opening now counts as the read login, not as the answer to a
		// publish request.
		writePermissionRequested = false;

		// if the session is valid, requests publish permissions when they are missing,
		// otherwise logs in with read permissions

		if(FacebookAndroid.isSessionValid())
		{
			Singleton<DebugManager>.instance.debug(this, "Already LoggedIn");
			// Called for its side effect of refreshing writePermissionsGranted, which the next
			// line reads.
			areWritePermissionsGranted();
			if (writePermissionsGranted == false )
			{
				reauthorizeWithPublishPermissions();
			}
		} else {
			DebugManager.cBug(this, "loginWithReadPermissions");
			Singleton<cFlurryManager>.instance.logEvent("Facebook_LoginWithReadPermissions");
			FacebookAndroid.loginWithReadPermissions(readPermissions);
		}
	}

	public void reauthorizeWithPublishPermissions()
	{
		// Marks the next sessionOpened as the answer to this request, so that it ends the login
		// process instead of asking again.
		writePermissionRequested = true;
		Singleton<DebugManager>.instance.debug(this, "reauthorizeWithPublishPermissions");
		FacebookAndroid.reauthorizeWithPublishPermissions(
			writePermissions,
			FacebookSessionDefaultAudience.FRIENDS );
	}

	/*
	 *		Post
	 */

	public void post( string content,Action<string, object> cHandler)
	{
		if ( isSessionValid() && areWritePermissionsGranted() )
		{
			Debug.Log ("SocialNetworkingInterface: Post: " + content );

			// With the 25 s pause, after a post at Time.time 40 the next one goes out only after
			// 65; calls in between are dropped without invoking the handler.
			if ( Time.time > lastPostTime + postPause )
			{
				Facebook.instance.postMessage( content, cHandler );
				lastPostTime = Time.time;
			}
		} else {
			Debug.Log ("SocialNetworkingInterface: Post: Session Invalid" );
		}
	}

	public void post( string content, string link, string linkName, string linkToImage, string caption,Action<string, object> cHandler)
	{
		if ( isSessionValid() && areWritePermissionsGranted() )
		{
			Debug.Log ("SocialNetworkingInterface: Post: " + content );

			if ( Time.time > lastPostTime + postPause )
			{
				Facebook.instance.postMessageWithLinkAndLinkToImage
				( content, link, linkName, linkToImage, caption, cHandler );
				lastPostTime = Time.time;
			}
		} else {
			Debug.Log ("SocialNetworkingInterface: Post: Session Invalid" );
		}
	}

	public void loginAndPost( string content )
	{

	}

	public void logout()
	{
		FacebookAndroid.logout();
	}

	void sessionOpened()
	{
		// this function is called after login() request
		// So here is a check on Permissions to make sure login was successful
		Singleton<DebugManager>.instance.debug( this, "sessionOpened" );

		if ( isLoginProcess )
		{
			Singleton<cFlurryManager>.instance.logEvent("Facebook_SessionOpenedDuringLoginProcess");
			// Both calls refresh the cached flags read below; their return values are not needed.
			areReadPermissionsGranted();
			areWritePermissionsGranted();

			if ( readPermissionsGranted )
				Singleton<cFlurryManager>.instance.logEvent("Facebook_ReadPermissionsGranted");

			// Once publish permissions have been requested, the process ends here whether or not
			// they were granted, so a refusal is not asked again within the same login.
			if ( writePermissionRequested && writePermissionsGranted == false )
			{
				Singleton<DebugManager>.instance.debug(this, "Write permissions denied" );
				Singleton<cFlurryManager>.instance.logEvent("Facebook_WritePermissionsDenied");
				writePermissionRequested = false;
				isLoginProcess = false;
				return;
			} else if ( writePermissionRequested && writePermissionsGranted ) {
				Singleton<cFlurryManager>.instance.logEvent("Facebook_WritePermissionsGranted");
				Singleton<DebugManager>.instance.debug(this, "Write permissions granted" );
				writePermissionRequested = false;
				isLoginProcess = false;
				return;
			}


			// On the first session open after the read login, publish permissions are requested,
			// and isLoginProcess stays true so that the next sessionOpened reaches the branches
			// above.
			if ( writePermissionsGranted == false )
			{
				reauthorizeWithPublishPermissions();
				return;
			}
		}

	}

	// Permission functions

	public bool areReadPermissionsGranted()
	{
		readPermissionsGranted = false;

		List<object> permissions = FacebookAndroid.getSessionPermissions();
		int counter = 0;
		foreach( string per in permissions )
		{
			if ( hlpManager.comparison.isStringInStringArray( per, readPermissions ) )
				counter ++;
			Singleton<DebugManager>.instance.debug(this, "per: " + per );
			// The flag turns true once the number of session entries found in readPermissions
			// reaches its length. For {"email","public_profile"} and a session holding both plus
			// others, the second match sets it. The flag only changes inside the loop, so an empty
			// session list leaves it false.
			if ( counter >= readPermissions.Length ) readPermissionsGranted = true;
		}
		return readPermissionsGranted;
	}

	public bool areWritePermissionsGranted()
	{
		writePermissionsGranted = false;

		List<object> permissions = FacebookAndroid.getSessionPermissions();
		int counter = 0;
		foreach( string per in permissions )
		{
			if ( hlpManager.comparison.isStringInStringArray( per, writePermissions ) )
				counter ++;
			if ( counter >= writePermissions.Length ) writePermissionsGranted = true;
		}
		return writePermissionsGranted;
	}

	void loginFailed( string error )
	{
		// Ending the process here keeps later sessionOpened events from driving the permission
		// flow.
		isLoginProcess = false;
		var passDict = new Dictionary<string,string>();
		passDict.Add("error", error);
		Singleton<cFlurryManager>.instance.logEvent("Facebook_LoginFailed",passDict);
		Singleton<DebugManager>.instance.debug(this, "loginFailed: " + error);
	}

	void reauthorizationFailed( string error )
	{
		Singleton<DebugManager>.instance.debug(this, "reauthorizationFailed: " + error);
		var passDict = new Dictionary<string,string>();
		passDict.Add("error", error);
		Singleton<cFlurryManager>.instance.logEvent("Facebook_ReauthorizationFailed",passDict);
	}

	void reauthorizationSucceeded()
	{
		Singleton<DebugManager>.instance.debug(this, "reauthorizationSucceeded");
		// Reads the cached flag from the last permission check instead of rechecking the session.
		if ( writePermissionsGranted == true )
		{
			Singleton<DebugManager>.instance.debug(this, "graphRequest");
			giveName = true;
			Facebook.instance.graphRequest( "me?fields=name", completionHandler );
		}
	}

}
