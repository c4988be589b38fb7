/*
 * Drives named GUI screens, each set up in the inspector as a GuiAction that can switch game
 * status, turn on scene objects, spawn copies of prefabs or Resources assets and send messages
 * through dispatchMessage. Start indexes the actions by name into guiActionList, so showGUI and
 * hideGUI only find actions after it has run. showGUI hides every other action, shows the named
 * one and records it in a two-slot history that the "[historyBack]" name reads. Hiding turns
 * objects off and destroys the spawned copies the action tracks.
 */
using UnityEngine;
using System.Collections.Generic;


public class GUIManager : MessageDispatcher {
	
	public static GUIManager instance;
	
	public string resourcePrefix = "";
	
	public bool refreshPanels = true;
	
	public GuiAction[] guiActions;
	
	public Dictionary<string, GuiAction> guiActionList = new Dictionary<string, GuiAction>();
	
	/// <summary>
	/// Slot 0 holds the last name passed to showGUI and slot 1 the one before it.
	/// </summary>
	private string[] historyBack = new string[2];
	
	private bool refresh;
	
	[System.Serializable]
	public class GuiAction {
		public string actionName;
		public GameGlobals.GameStatus setGameStatus;
		public GameObject[] activateObjects;
		public GameObject[] instantiateObjectsByReference;
		public string[] instantiateObjectsFromResource;
		public string messageOnActivation;
		public string messageOnDeactivation;
		[HideInInspector]
		public List<GameObject> instObjectsList = new List<GameObject>();
	}
	
	void Start () {
		instance = this;
		
		foreach (GuiAction guiA in guiActions) {
			
			// Dictionary.Add throws on a duplicate or null key, so each action needs a unique,
			// non-null actionName.
			guiActionList.Add(guiA.actionName, guiA);
			
		}
	}
	
	void hideGUIElement(GuiAction gA){
		dispatchMessage(gA.messageOnDeactivation);
		
		foreach (GameObject elem in gA.activateObjects) {
			elem.SetActive(false);
		}
		
		foreach(GameObject obj in gA.instObjectsList){
			if(obj){
				Destroy(obj);
			}
		}
		
		gA.instObjectsList.Clear();
	}
	
	public void hideAllGUI(){
		
		foreach (GuiAction guiA in guiActionList.Values) {
			
			hideGUIElement(guiA);
			
		}
	}
	
	public void hideGUI(string actionName){
		
		if (guiActionList.ContainsKey(actionName)){
			
			GuiAction guiA = guiActionList[actionName];
			
			hideGUIElement(guiA);

		}
	}
	
	public void setHistoryBack(string actionName){
		historyBack[0] = actionName;
		historyBack[1] = actionName;
	}
	
	public void showGUI(string actionName){
		
		// Example: after showGUI("A") then showGUI("B") the history is ["B","A"], so
		// "[historyBack]" shows A and leaves ["A","B"]; repeating it toggles between the two.
		if(actionName == "[historyBack]"){
			actionName = historyBack[1];
		}
		
		foreach (GuiAction guiA in guiActionList.Values) {
			
			// The target itself is not hidden first, so showing it again keeps its earlier copies
			// and adds new ones.
			if(actionName != guiA.actionName){
				hideGUIElement(guiA);
			}
			
		}
		
		
		// An unknown name, or no earlier action to go back to, still hides everything and is
		// recorded in the history.
		if (actionName != null && guiActionList.ContainsKey(actionName)){
			
			GuiAction guiA = guiActionList[actionName];
			
			if(guiA.setGameStatus != GameGlobals.GameStatus.NONE){
				Singleton<GameGlobals>.instance.setGameStatus(guiA.setGameStatus);
			}

			
			foreach(GameObject go in guiA.activateObjects){
				
				go.SetActive(true);
				UIPanel panel = go.GetComponent(typeof(UIPanel)) as UIPanel;
				if(panel != null){
					panel.Refresh();
				}
				
				
				UIPanel[] panels = go.GetComponentsInChildren(typeof(UIPanel)) as UIPanel[];
				if(panels != null){
					foreach (UIPanel elem in panels) {
						if(elem != null){
							elem.Refresh();
						}
					}
				}
				
			}
			
			foreach(GameObject go in guiA.instantiateObjectsByReference){
				
				GameObject inst = Instantiate(go) as GameObject;
				
				guiA.instObjectsList.Add(inst);
				
			}
			
			foreach(string item in guiA.instantiateObjectsFromResource){
				
				Object prefab = Resources.Load(resourcePrefix + item);
				
				GameObject inst = Instantiate(prefab) as GameObject;
				
				guiA.instObjectsList.Add(inst);
				
			}
			
			dispatchMessage(guiA.messageOnActivation);
			
			if(refreshPanels){
				
				DebugManager.cBug(this,"RefreshPanels");
				
				refresh = false;
				UIPanel[] panels = ObjectManager.getGameObject("all_GUI").GetComponentsInChildren<UIPanel>();
				
				foreach (UIPanel panel in panels) {
					panel.Refresh();
				}
			}
			
		}
		
		historyBack[1] = historyBack[0];
		historyBack[0] = actionName;
	}
	
}
