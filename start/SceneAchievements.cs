// The achievements: AchievementManager as a "managers/" prefab (made by Singleton or by the GUI's message),
// DetectSpecialAch in the scene, and the achievements screen (GameStatus ACHIEVEMENTS) opened from the main
// menu (beside the score bonus the multiplier gives): its GUIManager action asks the manager for the achievements
// (achievementsRequestedEvent, which DetectSpecialAch answers), then a ListView shows each active achievement's
// title, description and progress (curValue of endValue).
using UnityEngine;

public static partial class Scene
{
	static void buildAchievementManager()
	{
		using (Host.assetScope())
		{
			GameObject manager = new GameObject("AchievementManager");
			manager.AddComponent<AchievementManager>();
			Resources.register("managers/AchievementManager", manager);
		}
	}

	static void buildAchievements(GameObject all, GameObject menu)
	{
		add<DetectSpecialAch>(root("DetectSpecialAch"));
		add<SetGlobalValue>(label(menu, "scoreMultValue", "").gameObject, v => { v.stringId = "scoreMult"; v.addPrefix = "bonus +"; v.addSufix = "%"; });
		button(menu, "achievementsButton", "Achievements", null, null, "achievements").GetComponent<cButton>().buttonType = cButton.ButtonType.ACHIEVEMENTS;
		GameObject screen = obj("achievementsGUI", all);
		GameObject rows = obj("achievementList", screen);
		GameObject row;
		using (Host.assetScope())
		{
			row = new GameObject("achievementRow");
			row.AddComponent<SerializeObject>();
			foreach (string field in new[] { "title", "description", "curValue", "endValue" })
				label(row, field, "");
		}
		ListView list = add<ListView>(rows, l => { l.guiWidget = row; l.parentObject = rows.transform; l.useIntegerId = true; l.offsetVec = new Vector3(0, -80, 0); });
		add<AchievementsView>(screen, v => v.list = list);
		button(screen, "backButton", "Back", null, null, "mainMenu");
		screen.SetActive(false);

		GUIManager manager = all.transform.FindChild("GUIManager").GetComponent<GUIManager>();
		GUIManager.GuiAction open = guiAction("achievements", GameGlobals.GameStatus.ACHIEVEMENTS, screen);
		open.messageOnActivation = "requestAchievements";
		manager.guiActions = append(manager.guiActions, open);
		manager.mAction = append(manager.mAction, new MessageDispatcher.MessageAction { actionName = "requestAchievements",
			mData = new[] { new MessageDispatcher.MessageData { functionName = "requestAchievements", targetByObjectType = CustomDataType.ObjectType.AchievementManager },
				new MessageDispatcher.MessageData { functionName = "fill", target = screen } } });
	}

	static T[] append<T>(T[] list, T item)
	{
		T[] longer = new T[(list == null ? 0 : list.Length) + 1];
		if (list != null) list.CopyTo(longer, 0);
		longer[longer.Length - 1] = item;
		return longer;
	}
}

/// <summary>
/// The achievements screen's list: one row per active achievement, filled when the screen opens, after the request.
/// </summary>
public class AchievementsView : MonoBehaviour
{
	public ListView list;

	void fill()
	{
		list.removeAllElementsImmediate();
		list.createElements(hlpManager.list.genericListToObjectList(AchievementManager.instance.getActiveAchievements()));
	}
}
