using UnityEngine;

/// <summary>
/// One achievement: counted up to endValue, then completed. cAchievementDefinition builds the
/// set; AchievementManager counts and completes them.
/// </summary>
public class cAchievement {
	public string identifier = string.Empty;
	public int endValue;
	public int curValue;
	public int levelIndex;
	public bool completed;
	/// <summary>
	/// Completed only at level end, when conditionValue was set during the level.
	/// </summary>
	public bool checkOnLevelEnd;
	public bool conditionValue;
	/// <summary>
	/// Counts within one run: the count goes back to 0 when a game starts.
	/// </summary>
	public bool resetOnStart;
	public bool save = true;
	public string title = string.Empty;
	public string description = string.Empty;
}
