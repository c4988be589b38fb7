using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Places friend photos above a level marker and toggles them between stacked and spread out.
/// </summary>
public class FriendsLevelProgress : MonoBehaviour
{
	public enum mode
	{
		collapsed,
		open
	}

	public List<GameObject> picObjects = new List<GameObject>();

	private int levelIndex;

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
		int num = 0;
		// The object's name must be an integer; level numbers start at one, so a marker named "4"
		// shows level 5.
		levelIndex = int.Parse(base.gameObject.name) + 1;
		DebugManager.cBug(this, "FriendsLevelProgress: level: " + levelIndex);
		if (Singleton<FacebookFriends>.instance.isDataReady())
		{
			Dictionary<string, FacebookFriends.Friend> friendsLevelProgress = Singleton<FacebookFriends>.instance.getFriendsLevelProgress(levelIndex);
			if (friendsLevelProgress != null)
			{
				DebugManager.cBug(this, "level: " + levelIndex + " Players: " + friendsLevelProgress.Count);
				SortedDictionary<(int, string), string> sortedDictionary = new SortedDictionary<(int, string), string>();
				foreach (FacebookFriends.Friend value in friendsLevelProgress.Values)
				{
					DebugManager.cBug(this, "Insert in Sorted");
					// Sorted by that level's count, then by user id for equal counts.
					sortedDictionary.Add(((int)(double)value.data[value.highestProgress.ToString()], value.userId), value.userId.ToString());
					DebugManager.cBug(this, "Insert in Sorted - finished");
				}
				foreach (var (item, _) in sortedDictionary.Keys.Reverse())
				{
					DebugManager.cBug(this, "REINFOLGE!!!!!   " + item);
				}
				// Highest count first; each photo is offset by step from the previous one, and its
				// spread offset grows by 215 per place.
				foreach (string userId in sortedDictionary.Values.Reverse())
				{
					DebugManager.cBug(this, friendsLevelProgress[userId].userName + " in Level " + levelIndex);
					GameObject gameObject = Resources.Load("GUI/fbFriend") as GameObject;
					gameObject = UnityEngine.Object.Instantiate(gameObject) as GameObject;
					gameObject.transform.position = base.gameObject.transform.position + nextPos;
					gameObject.transform.rotation = Quaternion.identity;
					gameObject.GetComponentInChildren<UITexture>().mainTexture = friendsLevelProgress[userId].profilePic;
					gameObject.GetComponent<fbFriend>().setFlp(this, friendsLevelProgress[userId].userId);
					gameObject.SendMessage("setPressedVal", new Vector3(215f * num, 0f, 0f), SendMessageOptions.RequireReceiver);
					picObjects.Add(gameObject);
					nextPos += step;
					gameObject.transform.parent = GameObject.FindGameObjectWithTag("fbFriendsPicsParent").transform;
					num++;
				}
				// A single photo starts open, so a click doesn't try to spread it.
				if (picObjects.Count == 1)
				{
					nowMode = mode.open;
				}
			}
			else
			{
				DebugManager.cBug(this, "level: " + levelIndex + " Players: null");
			}
			done = true;
			return;
		}
		DebugManager.cBug(this, "Friends not ready");
		// Retries every 15 s while online with a valid session; the ready event may also trigger
		// it.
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

	public void friendClicked(string userId)
	{
		DebugManager.cBug(this, "User Clicked: " + userId);
		// Spreads the photos, then collapses them after 3 s.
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
