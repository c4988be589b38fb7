/*
 * Counts finished levels and offers a rating dialog once seven have been played, unless the player
 * has already answered with rate or cancel. The counters are kept in the gCodec table saved as
 * "sval" and are loaded in Init. The dialog reports back to rateBoxResult, which saves the answer
 * and notifies the host given to showRateBox.
 */
using UnityEngine;
using System.Collections;

public class RateManager : Singleton<RateManager>
{
	private GameObject host;
	private string callWhenFinished;
	
	private int lPlayed;
	private int rated;
	
	/// <summary>
	/// Runs when the singleton is made, so the counters are loaded before the first showRateBox. If
	/// rating is off, the saved counters are never loaded and stay 0.
	/// </summary>
	public override void Init ()
	{
		if (!Preferences.instance.isRatingActivated)
			return;
		
		loadSavedValues();
	}
	
	private void loadSavedValues ()
	{
		// Missing keys leave the counters at 0; the casts expect boxed ints.
		Hashtable data = gCodec.load("sval");
		if (data != null)
		{
			if (data.Contains("lPlayed"))
				lPlayed = (int)data["lPlayed"];
			if (data.Contains("rated"))
				rated = (int)data["rated"];
		}
	}
	
	public void levelEnd ()
	{
		lPlayed++;
		// Builds a new table holding only lPlayed and saves it under "sval".
		gCodec.createNewTable();
		gCodec.addValue("lPlayed", lPlayed);
		gCodec.save("sval");
		Debug.Log("rateManager: LevelEnd");
	}
	
	public bool showRateBox (GameObject host, string callWhenFinished)
	{
		if (!Preferences.instance.isRatingActivated)
			return false;
		if (rated == 1)
			return false;
		// lPlayed 6 returns false; 7 or more opens the box.
		if (lPlayed < 7)
			return false;
		
		// The dialog calls rateBoxResult on this object, and host and callWhenFinished are kept
		// for that later call.
		dBoxManager.instance.createDialogBox("rateBox", gameObject, "rateBoxResult");
		this.host = host;
		this.callWhenFinished = callWhenFinished;
		cFlurryManager.instance.logEvent("RateBox_Show");
		return true;
	}
	
	public void rateBoxResult (forwardFuncDef param)
	{
		switch(param.paramInt[0])
		{
			case 0:
				rated = 1;
				gCodec.createNewTable();
				gCodec.addValue("rated", 1);
				gCodec.save("sval");
				cFlurryManager.instance.logEvent("RateBox_Cancel");
				Debug.Log("rateManager: rateBoxResult 'cancel'");
				break;
			case 1:
				rated = 1;
				gCodec.createNewTable();
				gCodec.addValue("rated", 1);
				gCodec.save("sval");
				cFlurryManager.instance.logEvent("RateBox_Rate");
				Debug.Log("rateManager: rateBoxResult 'rate'");
				break;
			case 2:
				// Later resets the count, so the box returns after seven more levelEnd calls;
				// cancel and rate above set rated to 1, which blocks the box for good.
				lPlayed = 0;
				gCodec.createNewTable();
				gCodec.addValue("rated", 0);
				gCodec.addValue("lPlayed", lPlayed);
				gCodec.save("sval");
				cFlurryManager.instance.logEvent("RateBox_Later");
				Debug.Log("rateManager: rateBoxResult 'later'");
				break;
		}
		
		// Any other result changes nothing but still notifies the host; DontRequireReceiver avoids
		// an error when the host has no such method.
		if (host)
			host.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}
