/*
 * Keeps one named radio button on at a time: it shows that button's activated object and every
 * other button's deActivated object. click only reacts to registered names, and it forwards the
 * name through dispatchMessage before switching. If activeOnStart is set, Start selects it without
 * any dispatch.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadioButtonController : MessageDispatcher {
	
	[System.Serializable]
	public class radioButton{
		public string name;
		public GameObject activated;
		public GameObject deActivated;
		[HideInInspector]
		public bool active=false;
	}
	public radioButton[] radioButtons;
	public string activeOnStart;
	
	private Dictionary<string, radioButton> buttons = new Dictionary<string, radioButton>();

	void Start () {
		DebugManager.cBug(this, "Start");
		foreach(radioButton r in radioButtons) {
			// Names must be unique, because Dictionary.Add throws on a duplicate key.
			buttons.Add(r.name, r);
		}
		if(activeOnStart.notNullOrEmpty()){
			setAct(activeOnStart);
		}
	}
	
	public void click(string radioButtonName){
		DebugManager.cBug(this, "click: " + radioButtonName);
		if(buttons.ContainsKey(radioButtonName)){
			dispatchMessage(radioButtonName);
			setAct(radioButtonName);
		}
	}
	
	/// <summary>
	/// Switches every button off first and then turns on the named one; the indexer throws if the
	/// name was never registered.
	/// </summary>
	private void setAct(string name){
        foreach (radioButton r in buttons.Values) {
			r.activated.SetActive(false);
			r.deActivated.SetActive(true);
			r.active = false;
		}
		buttons[name].active = true;
		buttons[name].activated.SetActive(true);
		buttons[name].deActivated.SetActive(false);
	}
	
	public void addButton(string name, GameObject activated, GameObject deActivated){
		DebugManager.cBug(this, "Add Button: " + name);
	}
}
