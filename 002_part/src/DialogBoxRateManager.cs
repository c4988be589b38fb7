/*
 * Decides when to show a rating dialog and records the answer in the "sval" store. levelEnd counts
 * finished levels, and showRateBox opens the box only when rating is enabled, the player has not
 * rated yet and at least seven levels were played. rateBoxResult stores the answer and then
 * notifies the host that was given to showRateBox.
 */
using UnityEngine;
using System.Collections;

public class DialogBoxRateManager: Singleton<DialogBoxRateManager> {
	
	private GameObject host;
	private string callWhenFinished;
	private int lPlayed;
	private int rated;
	
	void Start () {
		if(!Singleton<Preferences>.instance.isRatingActivated){
			return;
		}
		loadSavedValues();
	}
	
	private void loadSavedValues(){
		Hashtable hTable=gCodec.load("sval");
		
		if(hTable!=null){
		
			if(hTable.Contains("lPlayed")){
				lPlayed=(int)hTable["lPlayed"];
			}
			
			if(hTable.Contains("rated")){
				rated=(int)hTable["rated"];
			}
		}
	}
	
	
	public void levelEnd(){
		lPlayed++;
		gCodec.createNewTable();
		gCodec.addValue("lPlayed", lPlayed);
		gCodec.save("sval");
		Debug.Log("rateManager: LevelEnd");
	}
	
	public bool showRateBox(GameObject host, string callWhenFinished){
		if(!Singleton<Preferences>.instance.isRatingActivated){
			return false;
		}
		if(rated==1){
			return false;
		}
		// Example: a count of 6 returns false, while 7 opens the box.
		if(lPlayed<7){
			return false;
		}
		
		dBoxCreate.instance.rateBox("rateBoxResult", this.gameObject, "", "rateText", 0f);
		this.host=host;
		this.callWhenFinished=callWhenFinished;
		
		cFlurryManager.instance.logEvent("RateBox_Show");
		return true;
	}
	
	public void rateBoxResult(forwardFuncDef param){
		switch(param.paramInt[0]){
		// Both cancel (0) and rate (1) set rated for good, so the box never returns.
		case 0:
			rated=1;
			gCodec.createNewTable();
			gCodec.addValue("rated", 1);
			gCodec.save("sval");
			cFlurryManager.instance.logEvent("RateBox_Cancel");
			Debug.Log("rateManager: rateBoxResult 'cancel'");
			break;
		
		case 1:
			rated=1;
			gCodec.createNewTable();
			gCodec.addValue("rated", 1);
			gCodec.save("sval");
			cFlurryManager.instance.logEvent("RateBox_Rate");
			Debug.Log("rateManager: rateBoxResult 'rate'");
			break;
		
		case 2:
			// "Later" restarts the count, so the box can come back after seven more levelEnd
			// calls.
			lPlayed=0;
			gCodec.createNewTable();
			gCodec.addValue("rated", 0);
			gCodec.addValue("lPlayed", lPlayed);
			gCodec.save("sval");
			cFlurryManager.instance.logEvent("RateBox_Later");
			Debug.Log("rateManager: rateBoxResult 'later'");
			break;
		}
		
		
		//Send message to host - rating finished
		if(host){
			// host is set only by showRateBox, so no message is sent if the box was never opened.
			host.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}
}
