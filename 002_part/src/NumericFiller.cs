/*
 * Animates UILabel numbers counting up from a start value to an end value. Awake indexes each
 * entry by its label's GameObject name and shows the start value. fillValue arms an entry, and
 * Update adds its step each frame until the end value is reached. Then Update snaps the entry to
 * the end value and sends numericFillerFinished, with the label name, to host. setValue and
 * finCount stop counting at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumericFiller : MonoBehaviour {

	public GameObject host;
	
	[System.Serializable]
	public class NummericObject{
		public UILabel label;
		
		[HideInInspector]
		public bool act;
		private float _nowValue;
		[HideInInspector]
		public float nowValue{
			get{return _nowValue;}
			// Every assignment rewrites the label. It truncates to int and can add digit grouping
			// through hlpManager, using the default delimiter when delimitChar is empty.
			set{
				_nowValue = value; 
				
				if (delimitValue)
				{
					if (delimitChar.isNullOrEmpty())
					{
						label.text = hlpManager.nummeric.delimiter(((int)_nowValue).ToString());
					}else{
						label.text = hlpManager.nummeric.delimiter(((int)_nowValue).ToString(), delimitChar);
					}
				}else{
					label.text = ((int)_nowValue).ToString();
				}
			}
		}
		
		public float startValue;
		public float endValue;
		public bool  adaptiveStepsize;
		public float steps;		
		[HideInInspector]
		public float step;
		public bool delimitValue;
		public string delimitChar;
	}
	
	public NummericObject[] enterObjects;
	private Dictionary<string, NummericObject> nummericObjects = new Dictionary<string, NummericObject>();
	
	void Awake(){
		foreach(NummericObject n in enterObjects){
			// Label object names are the ids used by every public method. A repeated name makes
			// Add throw.
			nummericObjects.Add(n.label.gameObject.name, n);
			n.nowValue = n.startValue;
			if (n.steps == 0f){
				Debug.LogError("Steps cant be Zero");
			}
		}
	}
		
	public void setStartValue(string id, float countTo){
		// Only nowValue changes here. The adaptive step in fillValue still uses the inspector's
		// startValue.
		nummericObjects[id].nowValue = countTo;
	}
	
	public void setValue(string id, float valueSet){
		nummericObjects[id].act = false;
		nummericObjects[id].nowValue = valueSet;
	}
	
	public void setEndValue(string id, float valueSet){
		nummericObjects[id].endValue = valueSet;
	}
	
	public void fillValue(string id, float countTo){
		nummericObjects[id].act = true;
		// Passing -1 keeps the current endValue.
		if (countTo != -1f) nummericObjects[id].endValue = countTo;
		// Without adaptive steps, steps is the fixed amount added each frame.
		nummericObjects[id].step = nummericObjects[id].steps;
		if (nummericObjects[id].adaptiveStepsize){
			// With adaptive steps, the stored steps value is the frame count and gives the per-frame
			// step, rounded up so a short count still moves. Example: 0 to 100 over 20 gives 5.
			nummericObjects[id].step = Mathf.Ceil((nummericObjects[id].endValue - nummericObjects[id].startValue) / nummericObjects[id].steps);
		}
	}
	
	public void finCount(){
		foreach(NummericObject n in enterObjects){
			n.act = false;
			n.nowValue = n.endValue;
		}
	}

	
	void Update () {
	
		foreach(NummericObject n in enterObjects){
			if (n.act){
				// Counting only goes upward. An entry already at or above endValue finishes on its
				// next frame. A step that overshoots is pulled back by the snap one frame later.
				if (n.nowValue >= n.endValue){
					n.act = false;
					n.nowValue = n.endValue;
					if (host){
						host.SendMessage("numericFillerFinished", n.label.gameObject.name, SendMessageOptions.DontRequireReceiver);
					}
				}else{
					n.nowValue = n.nowValue + n.step;
				}
			}
		}
	}
}
