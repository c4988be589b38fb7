/*
 * Holds a page creator reference and a string dictionary; Start only logs a debug message.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsGui : MonoBehaviour {
	public CreateFormattedPage pageCreator;

	private Dictionary<string, string> dict = new Dictionary<string,string>();

	private void Start () {
		DebugManager.cBug(this, "Start");
	}
}
