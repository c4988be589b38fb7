using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton that collects friends, then requests each app-using friend's level data one
/// at a time.
/// </summary>
public class FacebookFriends : Singleton<FacebookFriends>
{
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

	private static Action<string, object> requestHandlerEvent;

	private static Action<string, object> getFriendsUserObjectsEvent;

	public static Action friendsDataReadyEvent;

	private int requestIndex;

	private bool friendsDataReady;

	private Dictionary<string, Friend> friends = new Dictionary<string, Friend>();

	private string handleRequestHandleUserId = string.Empty;

	private void OnEnable()
	{
		// Static delegates are handed to the request API; they are only wired while this object is
		// enabled.
		requestHandlerEvent += createFriends;
		getFriendsUserObjectsEvent += getFriendsUserObjectsHandler;
	}

	private void OnDisable()
	{
		requestHandlerEvent -= createFriends;
		getFriendsUserObjectsEvent -= getFriendsUserObjectsHandler;
	}

	private void createFriends(string resultString, object resultObject)
	{
		// A non-empty result string marks an error; the object is ignored.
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
		// The per-friend request chain starts only when at least one friend is known.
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
		int num = 0;
		foreach (Friend value in friends.Values)
		{
			num++;
			if (value.isAppUser && num > requestIndex)
			{
				requestIndex = num;
				handleRequestHandleUserId = value.userId;
				Singleton<OpenGraph>.instance.getFriendsUserData(value.userId, "collect", "gem", getFriendsUserObjectsEvent);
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

	public void getMeObject()
	{
		Singleton<OpenGraph>.instance.getFriendsUserData("me", "collect", "gem", getFriendsUserObjectsEvent);
	}

	private void getFriendsUserObjectsHandler(string resultString, object resultObject)
	{
		if (resultString.notNullOrEmpty())
		{
			DebugManager.cBug(this, "FriendsObjects: " + resultString);
			getFriendsObjects();
			return;
		}
		// Results are credited to the friend of the last request, so only one request may be
		// outstanding at a time.
		DebugManager.cBug(this, "user: " + handleRequestHandleUserId);
		DebugManager.cBug(this, resultObject);
		foreach (Hashtable item in hlpManager.list.getArrayListFromHashtableEntry(resultObject))
		{
			DebugManager.cBug(this, "count: " + ((Hashtable)item["data"])["count"] + " typeof: " + ((Hashtable)item["data"])["count"]?.GetType());
			DebugManager.cBug(this, "level: " + ((Hashtable)item["data"])["level"] + " typeof: " + ((Hashtable)item["data"])["level"]?.GetType());
			if (!friends.ContainsKey(handleRequestHandleUserId))
			{
				continue;
			}
			if (((Hashtable)item["data"])["count"] != null && ((Hashtable)item["data"])["level"] != null)
			{
				DebugManager.cBug(this, "Make ENtry");
				string text = ((Hashtable)item["data"])["level"].ToString();
				double num = (double)((Hashtable)item["data"])["count"];
				// Per level, the highest count seen is kept.
				if (friends[handleRequestHandleUserId].data.ContainsKey(text))
				{
					DebugManager.cBug(this, "Level Key gibts schon");
					if ((double)friends[handleRequestHandleUserId].data[text] < num)
					{
						DebugManager.cBug(this, "alter count is kleiner also überschreiben");
						friends[handleRequestHandleUserId].data[text] = num;
					}
					else
					{
						DebugManager.cBug(this, "alter count is nicht kleiner also nicht überschreiben");
					}
				}
				else
				{
					DebugManager.cBug(this, "Level Key gibts noch nicht");
					friends[handleRequestHandleUserId].data.Add(text, num);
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
	/// Highest progress is the largest numeric level key; with no keys it stays 0.
	/// </summary>
	private void calculateHighestProgress()
	{
		DebugManager.cBug(this, "calculateHighestProgress()");
		foreach (Friend value in friends.Values)
		{
			if (!value.isAppUser)
			{
				continue;
			}
			int num = 0;
			foreach (string key in value.data.Keys)
			{
				if (num < int.Parse(key))
				{
					num = int.Parse(key);
				}
			}
			if (num != 0)
			{
				value.highestProgress = num;
				DebugManager.cBug(this, "Highest Level for Player: " + value.userName + " is: " + num);
			}
			else
			{
				value.highestProgress = 0;
			}
		}
	}

	/// <summary>
	/// Returns null until data is ready; otherwise friends whose highest level equals levelIndex.
	/// </summary>
	public Dictionary<string, Friend> getFriendsLevelProgress(int levelIndex)
	{
		DebugManager.cBug(this, "getFriendsByLevel: " + levelIndex);
		Dictionary<string, Friend> dictionary = new Dictionary<string, Friend>();
		if (!friendsDataReady)
		{
			return null;
		}
		foreach (Friend value in friends.Values)
		{
			if (value.isAppUser && value.highestProgress != 0 && value.highestProgress == levelIndex)
			{
				dictionary.Add(value.userId, value);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Keys by count and user id, so two friends with the same count on one level both stay.
	/// </summary>
	public Dictionary<(double, string), Friend> getFriendsByLevel(int levelIndex)
	{
		DebugManager.cBug(this, "getFriendsByLevel: " + levelIndex);
		Dictionary<(double, string), Friend> dictionary = new Dictionary<(double, string), Friend>();
		if (!friendsDataReady)
		{
			return null;
		}
		foreach (Friend value in friends.Values)
		{
			foreach (string key in value.data.Keys)
			{
				DebugManager.cBug(this, key);
				if (key == levelIndex.ToString())
				{
					dictionary.Add(((double)value.data[key], value.userId), value);
				}
			}
		}
		return dictionary;
	}

	public bool isDataReady()
	{
		return friendsDataReady;
	}
}
