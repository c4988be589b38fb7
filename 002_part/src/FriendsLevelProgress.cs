/*
 * Places a row of profile pictures beside one level marker for friends whose highest progress is
 * that level, highest count first. It tries at Start, again on friendsDataReadyEvent, and every 15
 * seconds while data is not ready but the network and session are up; done ends further attempts.
 * Clicking a picture opens the row, which closes again after 3 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendsLevelProgress : MonoBehaviour
{
	public enum mode
	{
		collapsed,
		open
	}

	public List<GameObject> picObjects = new List<GameObject>();

	private int levelIndex;

	/// <summary>
	/// Offset of the next picture from this object; step is added after each, so the third lands at
	/// (0.9, 0.43, 0.21).
	/// </summary>
	private Vector3 nextPos = new Vector3(0.6f, 0.43f, 0.11f);

	private Vector3 step = new Vector3(0.15f, 0f, 0.05f);

	private GameObject pics;

	private bool done;

	private Camera friendsPicsCam;

	private mode nowMode;

	private void OnEnable()
	{
		FacebookFriends.friendsDataReadyEvent += friendsDataReady;
	}

	private void OnDisable()
	{
		FacebookFriends.friendsDataReadyEvent -= friendsDataReady;
	}

	private void friendsDataReady()
	{
		if (!done)
		{
			showFriends();
		}
	}

	private void Start()
	{
		showFriends();
	}

	private void showFriends()
	{
		int place = 0;
		// The object's name must parse as an int; a name of 4 means level 5.
		levelIndex = int.Parse(gameObject.name) + 1;
		DebugManager.cBug(this, "FriendsLevelProgress: level: " + levelIndex);
		if (Singleton<FacebookFriends>.instance.isDataReady())
		{
			Dictionary<string, FacebookFriends.Friend> levelFriends = Singleton<FacebookFriends>.instance.getFriendsLevelProgress(levelIndex);
			if (levelFriends != null)
			{
				DebugManager.cBug(this, "level: " + levelIndex + " Players: " + levelFriends.Count);
				SortedDictionary<(int, string), string> sortedByCount = new SortedDictionary<(int, string), string>();
				foreach (FacebookFriends.Friend friend in levelFriends.Values)
				{
					DebugManager.cBug(this, "Insert in Sorted");
					// Sorted by that level's count, then by user id for equal counts.
					sortedByCount.Add(((int)(double)friend.data[friend.highestProgress.ToString()], friend.userId), friend.userId.ToString());
					DebugManager.cBug(this, "Insert in Sorted - finished");
				}
				foreach (var (count, _) in sortedByCount.Keys.Reverse())
				{
					DebugManager.cBug(this, "REINFOLGE!!!!!   " + count);
				}
				// Reversing the ascending keys puts the highest count first: place 0 gets offset 0
				// in setPressedVal, the third picture 430.
				foreach (string userId in sortedByCount.Values.Reverse())
				{
					DebugManager.cBug(this, levelFriends[userId].userName + " in Level " + levelIndex);
					GameObject friendPic = Resources.Load("GUI/fbFriend") as GameObject;
					friendPic = Instantiate(friendPic) as GameObject;
					friendPic.transform.position = transform.position + nextPos;
					friendPic.transform.rotation = Quaternion.identity;
					friendPic.GetComponentInChildren<UITexture>().mainTexture = levelFriends[userId].profilePic;
					friendPic.GetComponent<fbFriend>().setFlp(this, levelFriends[userId].userId);
					friendPic.SendMessage("setPressedVal", new Vector3(215f * place, 0f, 0f), SendMessageOptions.RequireReceiver);
					picObjects.Add(friendPic);
					nextPos += step;
					friendPic.transform.parent = GameObject.FindGameObjectWithTag("fbFriendsPicsParent").transform;
					place++;
				}
				// A lone picture starts open, so friendClicked does not move it.
				if (picObjects.Count == 1)
				{
					nowMode = mode.open;
				}
			}
			else
			{
				DebugManager.cBug(this, "level: " + levelIndex + " Players: null");
			}
			// Set even when no friend matched, so neither the ready event nor the retry rebuilds
			// the row.
			done = true;
			return;
		}
		DebugManager.cBug(this, "Friends not ready");
		if (cGlobals.isInternetReachable() && Singleton<SocialNetworkingInterface>.instance.isSessionValid())
		{
			StartCoroutine("pause");
		}
	}

	private IEnumerator pause()
	{
		yield return new WaitForSeconds(15f);
		if (!done)
		{
			showFriends();
		}
	}

	/// <summary>
	/// Only a collapsed row responds; each picture's moveIt toggles it, and closeFriends toggles
	/// them back after 3 seconds if still open.
	/// </summary>
	public void friendClicked(string userId)
	{
		DebugManager.cBug(this, "User Clicked: " + userId);
		if (nowMode == mode.collapsed)
		{
			foreach (GameObject picObject in picObjects)
			{
				picObject.SendMessage("moveIt", SendMessageOptions.RequireReceiver);
			}
			nowMode = mode.open;
			StartCoroutine("closeFriends");
		}
	}

	private IEnumerator closeFriends()
	{
		yield return new WaitForSeconds(3f);
		if (nowMode == mode.open)
		{
			foreach (GameObject picObject in picObjects)
			{
				picObject.SendMessage("moveIt", SendMessageOptions.RequireReceiver);
			}
			nowMode = mode.collapsed;
		}
	}
}
