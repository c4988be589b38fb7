/*
 * Downloads each link in its own coroutine and puts the texture on the renderer of friendPics at
 * the same index; failed downloads are only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadFriendPic : MonoBehaviour
{
	public GameObject[] friendPics;

	private void Start()
	{
	}

	public void loadPics(List<string> links)
	{
		for (int i = 0; i < links.Count; i++)
		{
			StartCoroutine(loadPic(links[i], i));
		}
	}

	private IEnumerator loadPic(string link, int index)
	{
		WWW www = new WWW(link);
		yield return www;
		if (www.error == null)
		{
			friendPics[index].renderer.material.mainTexture = www.texture;
		}
		else
		{
			Debug.Log("ERROR: " + www.error);
		}
	}
}
