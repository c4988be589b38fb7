// Stand-in for Prime31's Facebook plug-in for Android (sign-in and Graph service): no network. Login opens a local
// session with the asked permissions, graph requests answer an empty result (or an error without a session), posts print.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { GET, POST }
}

namespace P31RestKit
{
	// The scripts name this namespace in a using line only.
	internal static class RestKitNamespace { }
}

public enum FacebookSessionDefaultAudience { NONE, ONLY_ME, FRIENDS, EVERYONE }

public static class FacebookManager
{
	// A plain field, as the scripts combine delegates into it directly.
	public static Action sessionOpenedEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<string> reauthorizationFailedEvent;

	internal static void raiseReauthorizationSucceeded() { reauthorizationSucceededEvent?.Invoke(); }
	internal static void raiseReauthorizationFailed(string e) { reauthorizationFailedEvent?.Invoke(e); }
}

public static class FacebookAndroid
{
	public static bool sessionOpen;
	public static List<object> permissions = new List<object>();

	public static void init(bool printDebug)
	{
		Host.log.WriteLine("[facebook] init");
	}

	public static bool isSessionValid()
	{
		return sessionOpen;
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(permissions);
	}

	public static void loginWithReadPermissions(string[] perms)
	{
		Host.log.WriteLine("[facebook] login asking " + string.Join(", ", perms ?? new string[0]));
		sessionOpen = true;
		grant(perms);
		FacebookManager.sessionOpenedEvent?.Invoke();
	}

	public static void reauthorizeWithPublishPermissions(string[] perms, FacebookSessionDefaultAudience audience)
	{
		Host.log.WriteLine("[facebook] reauthorize asking " + string.Join(", ", perms ?? new string[0]) + " for " + audience);
		if (!sessionOpen)
		{
			FacebookManager.raiseReauthorizationFailed("no session");
			return;
		}
		grant(perms);
		FacebookManager.raiseReauthorizationSucceeded();
	}

	public static void logout()
	{
		Host.log.WriteLine("[facebook] logout");
		sessionOpen = false;
		permissions.Clear();
	}

	static void grant(string[] perms)
	{
		if (perms == null) return;
		foreach (string p in perms)
			if (!permissions.Contains(p)) permissions.Add(p);
	}

	// Closes the session and forgets the permissions (between tests).
	public static void reset()
	{
		sessionOpen = false;
		permissions.Clear();
		Facebook.told.Clear();
	}
}

public class Facebook
{
	static Facebook _instance;
	public static Facebook instance { get { return _instance ?? (_instance = new Facebook()); } }
	// Every graph request and post, one line each.
	public static List<string> told = new List<string>();

	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		graphRequest(path, Prime31.HTTPVerb.GET, null, completionHandler);
	}

	public void graphRequest(string path, Prime31.HTTPVerb verb, Action<string, object> completionHandler)
	{
		graphRequest(path, verb, null, completionHandler);
	}

	public void graphRequest(string path, Prime31.HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		string line = "graph " + verb + " " + path;
		if (parameters != null)
			foreach (var kv in parameters) line += " " + kv.Key + "=" + kv.Value;
		answer(line, completionHandler);
	}

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		answer("post " + message, completionHandler);
	}

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		answer("post " + message + " / " + link + " / " + linkName + " / " + linkToImage + " / " + caption, completionHandler);
	}

	// No network: with a session the reply is an empty result, otherwise an error.
	void answer(string line, Action<string, object> completionHandler)
	{
		told.Add(line);
		Host.log.WriteLine("[facebook] " + line);
		if (FacebookAndroid.sessionOpen)
			completionHandler?.Invoke(null, new Hashtable { { "data", new ArrayList() } });
		else
			completionHandler?.Invoke("no session", null);
	}
}
