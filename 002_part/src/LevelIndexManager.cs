/*
 * Turns scene names listed in levels into build indices and back, adding indexOffset, and caches
 * the scene's LevelInfo so the static properties can report the loaded level. Init fills the
 * name-to-position dictionary once and keeps the object across scene loads.
 */
using System.Collections.Generic;

using UnityEngine;

public class LevelIndexManager : Singleton<LevelIndexManager>
{
	public int indexOffset;
	
	public string[] levels;
	
	/// <summary>
	/// Static and filled lazily by setLevelData; once set, the properties do not look it up again.
	/// </summary>
	private static LevelInfo lInfo;
	
	private Dictionary<string, int> levelsByName = new Dictionary<string, int>();
	
	public static int loadedLevel
	{
		get
		{
			// If the scene has no LevelInfo, lInfo stays null and the next line throws a
			// NullReferenceException.
			if (lInfo == null)
			{
				instance.setLevelData();
				return lInfo.loadedLevel;
			}
			return lInfo.loadedLevel;
		}
	}
	
	public static string loadedLevelName
	{
		get
		{
			if (lInfo == null)
			{
				instance.setLevelData();
				return lInfo.loadedLevelName;
			}
			return lInfo.loadedLevelName;
		}
	}
	
	void Awake ()
	{
		Init();
	}
	
	public override void Init ()
	{
		if (initialized)
			return;
		initialized = true;
		
		DebugManager.cBug(this, "init", "Init Begin");
		DontDestroyOnLoad(this);
		
		for (int i=0;i<levels.Length;i++)
		{
			// Dictionary.Add throws ArgumentException if a name appears twice in levels.
			levelsByName.Add(levels[i], i);
		}
		DebugManager.cBug(this, "init", "Init End");
	}
	
	public void setLevelData ()
	{
		DebugManager.cBug(this, "setLevelData");
		Object infoObject = FindObjectOfType(typeof(LevelInfo));
		if (infoObject != null)
		{
			DebugManager.cBug(this, "setLevelData != null");
			lInfo = infoObject as LevelInfo;
			DebugManager.cBug(this, "setLevelData: "+lInfo.loadedLevel);
			DebugManager.cBug(this, "setLevelData: "+lInfo.loadedLevelName);
		}
		else
		{
			DebugManager.cBug(this, "setLevelData: Obj = null");
		}
	}
	
	public int getLevelIndexByName (string name)
	{
		// With levels [menu, puzzle] and indexOffset 2, puzzle returns 3; an unknown name is
		// logged and returns 0.
		if (levelsByName.ContainsKey(name))
		{
			return levelsByName[name] + indexOffset;
		}
		DebugManager.cBug(this, "errors", "getLevelIndexByName: Key not found - "+name);
		
		return 0;
	}
	
	public string getLevelNameByIndex (int index)
	{
		// Inverse of getLevelIndexByName: index 3 with offset 2 gives position 1, and positions
		// outside the array return an empty string.
		int localIndex = index - indexOffset;
		if (localIndex < 0 || localIndex >= levels.Length)
		{
			DebugManager.cBug(this, "errors", "getLevelNameByIndex: Index out of range - "+index+" / "+levels.Length);
			return string.Empty;
		}
		return levels[localIndex];
	}
}
