using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the achievements of cAchievementDefinition in sets of three, in definition order: only
/// the open achievements of the first unfinished set are active and count. Each finished set
/// raises the score multiplicator by a tenth, from 10 (1.0) to 17 after all seven sets; it is kept
/// in "sval" under "achMult". Progress is saved through cAchievementDefinition.saveData on each
/// completion and when a game ends.
/// </summary>
public class AchievementManager : Singleton<AchievementManager> {
	
	public static Action<cAchievement> achievementCompletedEvent;
	/// <summary>
	/// Raised when the achievements are requested (the achievements screen opens) and when the
	/// active set is (re)built, so listeners can complete what is already reached.
	/// </summary>
	public static Action achievementsRequestedEvent;
	
	private const int setSize = 3;
	private const int baseMultiplicator = 10;
	
	/// <summary>
	/// The achievements in definition order; the dictionary is only ever cleared and filled with
	/// Add, so its values come in that order.
	/// </summary>
	private List<cAchievement> achievementList = new List<cAchievement>();
	private int currentSet;
	
	
	void Awake () {
		Init();
	}
	
	void Start () {
		requestAchievements();
	}
	
	// Kept across loads: each load reads the save again, which a reset has cleared.
	void OnLevelWasLoaded () {
		reInit();
	}
	
	void OnEnable () {
		GameGlobals.gameStartEvent += gameStarted;
		GameGlobals.gameEndEvent += cAchievementDefinition.saveData;
		GameGlobals.gameEndByUserEvent += cAchievementDefinition.saveData;
		langManager.languageDidChangeEvent += cAchievementDefinition.setText;
	}
	
	void OnDisable () {
		GameGlobals.gameStartEvent -= gameStarted;
		GameGlobals.gameEndEvent -= cAchievementDefinition.saveData;
		GameGlobals.gameEndByUserEvent -= cAchievementDefinition.saveData;
		langManager.languageDidChangeEvent -= cAchievementDefinition.setText;
	}
	
	public override void Init () {
		if (initialized) { return; }
		initialized = true;
		DontDestroyOnLoad(this);
		
		loadAchievements();
	}
	
	/// <summary>
	/// Rebuilds everything from the saved data, e.g. after the data was patched and saved.
	/// </summary>
	public void reInit () {
		loadAchievements();
		requestAchievements();
	}
	
	private void loadAchievements () {
		cAchievementDefinition.createAchievements();
		achievementList = new List<cAchievement>(cAchievementDefinition.achievements.Values);
		currentSet = findCurrentSet();
		// Only an existing save gets the value; the first start writes its own table.
		saveMultiplicator(false);
	}
	
	
	public cAchievement getAchievement (string id) {
		cAchievement ach;
		if (cAchievementDefinition.achievements.TryGetValue(id, out ach)) {
			return ach;
		}
		DebugManager.cBug(this, "errors", "getAchievement: unknown id " + id);
		return null;
	}
	
	public bool isAchievementActive (string id) {
		return isActive(getAchievement(id));
	}
	
	/// <summary>
	/// The open achievements of the current set, in definition order.
	/// </summary>
	public List<cAchievement> getActiveAchievements () {
		return achievementList.FindAll(isActive);
	}
	
	/// <summary>
	/// Counts one step for an active achievement; reaching endValue completes it.
	/// </summary>
	public void addCount (string id) {
		cAchievement ach = getAchievement(id);
		if (!isActive(ach)) { return; }
		
		ach.curValue++;
		if (ach.curValue >= ach.endValue) {
			completeAchievement(id);
		}
	}
	
	public void setCurrentValue (string id, int value) {
		cAchievement ach = getAchievement(id);
		if (ach == null || ach.completed) { return; }
		
		ach.curValue = value;
		if (ach.curValue >= ach.endValue) {
			completeAchievement(id);
		}
	}
	
	/// <summary>
	/// Completes at once, active or not, then saves and raises achievementCompletedEvent.
	/// </summary>
	public void completeAchievement (string id) {
		cAchievement ach = getAchievement(id);
		if (ach == null || ach.completed) { return; }
		
		ach.curValue = ach.endValue;
		ach.completed = true;
		DebugManager.cBug(this, "completed: " + id);
		
		int lastSet = currentSet;
		currentSet = findCurrentSet();
		cAchievementDefinition.saveData();
		saveMultiplicator(true);
		
		if (achievementCompletedEvent != null) {
			achievementCompletedEvent(ach);
		}
		if (currentSet != lastSet) {
			requestAchievements();
		}
	}
	
	public void setConditionValue (string id, bool value) {
		cAchievement ach = getAchievement(id);
		if (ach != null) {
			ach.conditionValue = value;
		}
	}
	
	/// <summary>
	/// Completes the level-end achievements that were active when the level ended and whose
	/// condition was set; all conditions are cleared afterwards.
	/// </summary>
	public void checkOnLevelEnd () {
		List<cAchievement> reached = new List<cAchievement>();
		foreach (cAchievement ach in achievementList) {
			if (ach.checkOnLevelEnd && ach.conditionValue && isActive(ach)) {
				reached.Add(ach);
			}
		}
		foreach (cAchievement ach in reached) {
			completeAchievement(ach.identifier);
		}
		clearConditions();
	}
	
	/// <summary>
	/// In tenths: 10 plus one for each finished set.
	/// </summary>
	public int getMultiplicator () {
		return baseMultiplicator + currentSet;
	}
	
	
	/// <summary>
	/// Run counters start again at 0 with every game.
	/// </summary>
	private void gameStarted () {
		foreach (cAchievement ach in achievementList) {
			if (ach.resetOnStart && !ach.completed) {
				ach.curValue = 0;
			}
		}
		clearConditions();
	}
	
	private void clearConditions () {
		foreach (cAchievement ach in achievementList) {
			ach.conditionValue = false;
		}
	}
	
	private bool isActive (cAchievement ach) {
		if (ach == null || ach.completed) { return false; }
		int index = achievementList.IndexOf(ach);
		return index >= 0 && index / setSize == currentSet;
	}
	
	/// <summary>
	/// The first set holding an open achievement; the number of sets when all are done.
	/// </summary>
	private int findCurrentSet () {
		for (int i = 0; i < achievementList.Count; i++) {
			if (!achievementList[i].completed) {
				return i / setSize;
			}
		}
		return (achievementList.Count + setSize - 1) / setSize;
	}
	
	/// <summary>
	/// Writes "achMult" when it differs from the stored value; without a save table only when
	/// createTable is set.
	/// </summary>
	private void saveMultiplicator (bool createTable) {
		Hashtable table = gCodec.load("sval");
		if (table == null && !createTable) { return; }
		if (table != null && table.ContainsKey("achMult") && (int)table["achMult"] == getMultiplicator()) { return; }
		
		gCodec.createNewTable();
		gCodec.addValue("achMult", getMultiplicator());
		gCodec.save("sval");
	}
	
	public void requestAchievements () {
		if (achievementsRequestedEvent != null) {
			achievementsRequestedEvent();
		}
	}
}
