/*
 * Builds the player's friend list and each app-using friend's per-level progress. getFriends sends
 * an FQL query whose reply reaches createFriends, which stores one Friend per user id and starts
 * picture downloads. getFriendsObjects then requests one app user's data at a time, and
 * getFriendsUserObjectsHandler records it and calls getFriendsObjects again, so the walk advances
 * one friend per reply. requestIndex and requestedUserId carry the walk's position between calls.
 * When no app user is left, highest levels are computed, friendsDataReady is set and
 * friendsDataReadyEvent fires; the two level queries return null until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookFriends : Singleton<FacebookFriends>
{
	/// <summary>
	/// One friend; data maps a level number, as a string, to the best count recorded for that
	/// level, and highestProgress is the largest such level.
	/// </summary>
	[Serializable]
	public class Friend
	{
		public string userId;

		public string userName;

		public string picSquare;

		public bool isAppUser;

		public Texture2D profilePic;

		public int highestProgress;

		public Dictionary<string, object> data = new Dictionary<string, object>();
	}

	/// <summary>
	/// Static delegates that the instance joins in OnEnable and leaves in OnDisable; they are
	/// handed to OpenGraph as callbacks so replies land in createFriends and
	/// getFriendsUserObjectsHandler.
	/// </summary>
	private static Action<string, object> requestHandlerEvent;

	private static Action<string, object> getFriendsUserObjectsEvent;

	public static Action friendsDataReadyEvent;

	/// <summary>
	/// One-based position in friends.Values of the last friend requested; getFriendsObjects only
	/// considers positions after it.
	/// </summary>
	private int requestIndex;

	private bool friendsDataReady;

	private Dictionary<string, Friend> friends = new Dictionary<string, Friend>();

	/// <summary>
	/// Friend the pending reply belongs to, since the reply itself carries no id.
	/// </summary>
	private string requestedUserId = string.Empty;

	private void OnEnable()
	{
		requestHandlerEvent += createFriends;
		getFriendsUserObjectsEvent += getFriendsUserObjectsHandler;
	}

	private void OnDisable()
	{
		requestHandlerEvent -= createFriends;
		getFriendsUserObjectsEvent -= getFriendsUserObjectsHandler;
	}

	/// <summary>
	/// A non-empty resultString is an error and ends here. Each row must hold uid, name, pic_square
	/// and a boxed bool is_app_user; the per-friend walk starts only if at least one friend exists.
	/// </summary>
	private void createFriends(string resultString, object resultObject)
	{
		if (resultString.notNullOrEmpty())
		{
			DebugManager.cBug(this, "createFriends: " + resultString);
			return;
		}
		DebugManager.cBug(this, resultObject);
		foreach (Hashtable item in hlpManager.list.getArrayListFromHashtableEntry(resultObject))
		{
			createFriend(item["uid"].ToString(), item["name"].ToString(), item["pic_square"].ToString(), (bool)item["is_app_user"]);
		}
		if (friends.Count != 0)
		{
			getFriendsObjects();
		}
	}

	/// <summary>
	/// Requests the next app user after position requestIndex in dictionary order; stops after
	/// issuing one request. When none is left, progress is computed and the ready event fires.
	/// </summary>
	public void getFriendsObjects()
	{
		// Example: friends A (no app), B and C (app), requestIndex 0: B at position 2 is requested
		// and requestIndex becomes 2; the next call picks C at 3; the call after that finds none
		// and finishes.
		int position = 0;
		foreach (Friend friend in friends.Values)
		{
			position++;
			if (friend.isAppUser && position > requestIndex)
			{
				requestIndex = position;
				requestedUserId = friend.userId;
				Singleton<OpenGraph>.instance.getFriendsUserData(friend.userId, "collect", "gem", getFriendsUserObjectsEvent);
				return;
			}
		}
		calculateHighestProgress();
		friendsDataReady = true;
		DebugManager.cBug(this, "FriendsDataReady");
		if (friendsDataReadyEvent != null)
		{
			friendsDataReadyEvent();
		}
	}

	/// <summary>
	/// Uses the same callback as the walk, so the handler files the reply under the current
	/// requestedUserId and then continues the walk.
	/// </summary>
	public void getMeObject()
	{
		Singleton<OpenGraph>.instance.getFriendsUserData("me", "collect", "gem", getFriendsUserObjectsEvent);
	}

	/// <summary>
	/// On error it skips to the next friend so the walk never stalls. Each entry's data needs level
	/// and count, and count must be a boxed double or the cast throws. Per level only the larger
	/// count is kept: stored 5 and new 7 gives 7, new 4 keeps 5.
	/// </summary>
	private void getFriendsUserObjectsHandler(string resultString, object resultObject)
	{
		if (resultString.notNullOrEmpty())
		{
			DebugManager.cBug(this, "FriendsObjects: " + resultString);
			getFriendsObjects();
			return;
		}
		DebugManager.cBug(this, "user: " + requestedUserId);
		DebugManager.cBug(this, resultObject);
		foreach (Hashtable item in hlpManager.list.getArrayListFromHashtableEntry(resultObject))
		{
			DebugManager.cBug(this, "count: " + ((Hashtable)item["data"])["count"] + " typeof: " + ((Hashtable)item["data"])["count"]?.GetType());
			DebugManager.cBug(this, "level: " + ((Hashtable)item["data"])["level"] + " typeof: " + ((Hashtable)item["data"])["level"]?.GetType());
			if (!friends.ContainsKey(requestedUserId))
			{
				continue;
			}
			if (((Hashtable)item["data"])["count"] != null && ((Hashtable)item["data"])["level"] != null)
			{
				DebugManager.cBug(this, "Make ENtry");
				string level = ((Hashtable)item["data"])["level"].ToString();
				double count = (double)((Hashtable)item["data"])["count"];
				if (friends[requestedUserId].data.ContainsKey(level))
				{
					DebugManager.cBug(this, "Level Key gibts schon");
					if ((double)friends[requestedUserId].data[level] < count)
					{
						DebugManager.cBug(this, "alter count is kleiner also überschreiben");
						friends[requestedUserId].data[level] = count;
					}
					else
					{
						DebugManager.cBug(this, "alter count is nicht kleiner also nicht überschreiben");
					}
				}
				else
				{
					DebugManager.cBug(this, "Level Key gibts noch nicht");
					friends[requestedUserId].data.Add(level, count);
				}
			}
			else
			{
				DebugManager.cBug(this, "nix drinnen");
			}
		}
		getFriendsObjects();
	}

	private void Awake()
	{
		Init();
	}

	public override void Init()
	{
		if (!initialized)
		{
			DebugManager.cBug(this, "Init()");
			DontDestroyOnLoad(this);
			initialized = true;
		}
	}

	public void getFriends()
	{
		Singleton<OpenGraph>.instance.fqlRequest("SELECT uid, name, is_app_user, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me())", requestHandlerEvent);
	}

	/// <summary>
	/// A repeated user id is ignored, so the first row wins.
	/// </summary>
	public void createFriend(string userId, string userName, string pic_square, bool isAppUser)
	{
		if (!friends.ContainsKey(userId))
		{
			Friend friend = new Friend();
			friend.userId = userId;
			friend.userName = userName;
			friend.picSquare = pic_square;
			friend.isAppUser = isAppUser;
			friends.Add(userId, friend);
			if (pic_square.notNullOrEmpty())
			{
				StartCoroutine(downLoadProfilePic(pic_square, userId));
			}
		}
	}

	private IEnumerator downLoadProfilePic(string path, string userId)
	{
		WWW www = new WWW(path);
		yield return www;
		if (www.error == null)
		{
			friends[userId].profilePic = www.texture;
			DebugManager.cBug(this, "Finished Loading userPic for: " + friends[userId].userName);
		}
		else
		{
			Debug.Log("ERROR: " + www.error);
		}
	}

	/// <summary>
	/// Levels are parsed as ints, so keys 2, 10 and 7 give 10 rather than the string maximum 7; a
	/// non-numeric key throws.
	/// </summary>
	private void calculateHighestProgress()
	{
		DebugManager.cBug(this, "calculateHighestProgress()");
		foreach (Friend friend in friends.Values)
		{
			if (!friend.isAppUser)
			{
				continue;
			}
			int highestLevel = 0;
			foreach (string key in friend.data.Keys)
			{
				if (highestLevel < int.Parse(key))
				{
					highestLevel = int.Parse(key);
				}
			}
			if (highestLevel != 0)
			{
				friend.highestProgress = highestLevel;
				DebugManager.cBug(this, "Highest Level for Player: " + friend.userName + " is: " + highestLevel);
			}
			else
			{
				friend.highestProgress = 0;
			}
		}
	}

	public Dictionary<string, Friend> getFriendsLevelProgress(int levelIndex)
	{
		DebugManager.cBug(this, "getFriendsByLevel: " + levelIndex);
		Dictionary<string, Friend> levelFriends = new Dictionary<string, Friend>();
		if (!friendsDataReady)
		{
			return null;
		}
		foreach (Friend friend in friends.Values)
		{
			if (friend.isAppUser && friend.highestProgress != 0 && friend.highestProgress == levelIndex)
			{
				levelFriends.Add(friend.userId, friend);
			}
		}
		return levelFriends;
	}

	/// <summary>
	/// Keys by count and user id, so two friends with the same count on one level both stay.
	/// </summary>
	public Dictionary<(double, string), Friend> getFriendsByLevel(int levelIndex)
	{
		DebugManager.cBug(this, "getFriendsByLevel: " + levelIndex);
		Dictionary<(double, string), Friend> levelFriends = new Dictionary<(double, string), Friend>();
		if (!friendsDataReady)
		{
			return null;
		}
		foreach (Friend friend in friends.Values)
		{
			foreach (string key in friend.data.Keys)
			{
				DebugManager.cBug(this, key);
				if (key == levelIndex.ToString())
				{
					levelFriends.Add(((double)friend.data[key], friend.userId), friend);
				}
			}
		}
		return levelFriends;
	}

	public bool isDataReady()
	{
		return friendsDataReady;
	}
}
