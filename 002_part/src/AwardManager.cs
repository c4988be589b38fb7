/*
 * Keeps a table of configured awards and runs timed in-app and video offers. Init fills the awards
 * dictionary from awardEntry and calls initValues, which resets offer state, creates the offer
 * timers when they are enabled, and restores currentMegaOffer and megaOfferReceived from the
 * "aval" store. checkOffers checks the timers and shows either a mega offer, which also creates a
 * timed button that FixedUpdate later removes, or the next regular offer. The dialog result
 * handlers start a purchase or a video and reopen windows. Granting an award goes through
 * saveAward, which expands composite awards and adds each leaf value to the total kept under its
 * awardKey in the "sval" store.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AwardManager : Singleton<AwardManager> {
	
	[System.Serializable]
	public class Award{
		public string awardName;
		public string[] awardIds;
		public string awardKey;
		public int awardValue;
		public bool showMessage=true;
	}
	
	[System.Serializable]
	public class Offer{
		public string offerName;
		public string awardId;
	}
	
	/// <summary>
	/// Keyed by awardName. getAward, the award-by-id methods, the child ids in saveAward and the
	/// reward text in showOffers all look awards up here.
	/// </summary>
	private Dictionary<string, Award> awards = new Dictionary<string, Award>();
	public Award[] awardEntry;
	public Offer[] offerEntry;
	public GameObject megaOfferButtonType;
	
	
	private GameObject megaOfferButton;
	

	/// <summary>
	/// -1 means no mega offer is pending; 0 or 1 selects which of the two mega packs showMegaOffer
	/// presents.
	/// </summary>
	private int currentMegaOffer=-1;
	/// <summary>
	/// Index into offerEntry of the offer shown last; the video result handlers read it to find the
	/// award id.
	/// </summary>
	private int currentOffer=0;
	/// <summary>
	/// Set to 1 once a megapack award is granted, which blocks any further mega offer; it is
	/// persisted together with currentMegaOffer.
	/// </summary>
	private int megaOfferReceived=0;
	private int hideAds=0;
	
	/// <summary>
	/// Raised after an award is stored, with the award that was passed in; child awards stored by
	/// the recursion in saveAward do not raise it.
	/// </summary>
	public static event System.Action<Award> awardReceivedEvent;
	
	/// <summary>
	/// Receives "add_" plus the awardKey for each stored leaf award; while unset, values are only
	/// written to storage.
	/// </summary>
	private GameObject resourceObject;
	
	
	
	void Awake(){
		Init();
	}
	
	/// <summary>
	/// The initialized guard makes this run once even though Awake also calls it.
	/// </summary>
	public override void Init(){
		if(initialized){ return; }
		DiagnosticManager.AwakeBegin(this);
		DontDestroyOnLoad(this);
		
		awards.Clear();
      
		foreach (Award a in awardEntry){
			// Dictionary.Add throws if two entries share an awardName.
			awards.Add(a.awardName, a);
		}
		
		initValues();
		initialized=true;
		
		DiagnosticManager.AwakeEnd(this);
	}

	void OnApplicationPause(bool pause){
		if(!initialized){ return; }
		// Only a resume (pause false) reruns initValues, which resets in-memory offer state and
		// reloads it from storage.
		if(!pause){
			initValues();
		}
	}	
    public void initValues(){
		
		Debug.Log("AwardManager: initValues");
		// Defaults are set before loading, so any key missing from "aval" keeps its default;
		// currentOffer is not stored and restarts at 0.
		currentOffer=0;
		currentMegaOffer=-1;
		megaOfferReceived=0;
		hideAds=0;
		
		if(Singleton<Preferences>.instance.isOfferActivated){
			TimerManager.createTimer("offerTimer", 0f, 1800f, true);
			
		}
		
		if(Singleton<Preferences>.instance.isMegaOfferActivated){
			TimerManager.createTimer("megaOfferTimer", 0f, 3600f, true);
		}
		

		Debug.Log("AwardManager: gCodec.load('aval')");
		// Null when nothing has been saved yet, and then the defaults stay.
		Hashtable hTable=gCodec.load("aval");
		if(hTable!=null){
				Debug.Log ("AwardManager.cs: hTable!");
				setData(hTable);
		}
		Debug.Log("AwardManager: initValues Ok");
	}
	
	public void OnEnable(){
		// Paired with OnDisable so the handler is removed whenever this component is disabled.
		cFlurryManager.videoDidFinishEvent += flurryVideoFinished;
	}	
	
	public void OnDisable(){
		cFlurryManager.videoDidFinishEvent -= flurryVideoFinished;
	}
	
	
	
	
	//OFFER
	public void checkMegaOfferButton(){
		// The negated check uses Unity's object test, so a destroyed button counts as missing and
		// can be recreated.
		if( Singleton<Preferences>.instance.isMegaOfferActivated && currentMegaOffer!=-1 && megaOfferReceived==0  && !megaOfferButton){
			createMegaOfferButton();
		}
	}
	
	private void createMegaOfferButton(){
		// When no host object is found, no button is made, and FixedUpdate then never advances the
		// button timer.
		GameObject host=ObjectManager.getGameObject("megaOfferButtonTransform");
		if(host!=null){
		megaOfferButton = Instantiate(megaOfferButtonType) as GameObject;
		megaOfferButton.transform.parent=host.transform;
		megaOfferButton.transform.localPosition=Vector3.zero;
		megaOfferButton.transform.localScale=Vector3.one;
		}
	}
	
	public void destroyMegaOfferButton(){
		if(megaOfferButton){
			Destroy(megaOfferButton);
		}
	}

	

	public void checkOffers(){
		Debug.Log("------checkForSpecialOffers");
		Debug.Log("currentMegaOffer: "+currentMegaOffer);
		Debug.Log("megaOfferReceived: "+megaOfferReceived);
		Debug.Log("ShopManager.instance.isIapDone(): "+ShopManager.instance.isIapDone());
		
		if(Singleton<Preferences>.instance.isMegaOfferActivated){
			//MEGAOFFER CHECK
			
			Debug.Log("megaOfferReceived: "+currentMegaOffer);
			// A mega offer is chosen only when none is pending, none was received, its timer has
			// finished and no in-app purchase was done.
			if(currentMegaOffer==-1 && megaOfferReceived==0){
				Debug.Log("megaOfferReceived: "+megaOfferReceived);
				if(TimerManager.hasTimerFinished("megaOfferTimer")){
					Debug.Log("megaOfferTimer: hasTimerFinished");
					Debug.Log("ShopManager.instance.isIapDone() "+ShopManager.instance.isIapDone().ToString());
					if(!ShopManager.instance.isIapDone()){
						Debug.Log("ShopManager.instance.isIapDone()");
						// Random.value > 0.5 picks pack 0, otherwise pack 1, a roughly even split.
						if(Random.value>0.5){
							currentMegaOffer=0;
						}
						else{
							currentMegaOffer=1;
						}
						TimerManager.createTimer("megaOfferButtonTimer", 1500f, 0f, true);
						// Saved before showing, so the chosen offer survives a restart.
						saveData();
						
						createMegaOfferButton();
						showMegaOffer();
						// Returning here means the regular offer is not checked in the same call.
						return;
					}
				}
			}

		}
		
		
		//OFFER CHECK
		if(Singleton<Preferences>.instance.isOfferActivated){
			if(TimerManager.hasTimerFinished("offerTimer")){
				// The timer is reset and saved before the box opens, so the next offer waits a
				// full interval.
				TimerManager.resetTimer("offerTimer");
				TimerManager.saveTimers();
				showOffers();
				return;
			}
		}
	}
	
	public void showMegaOfferTouch(){
		Debug.Log("currentMegaOffer: showMegaOfferTouch");
		showMegaOffer();
	}
	
	public void showMegaOffer(){
		Debug.Log("currentMegaOffer: showMegaOffer()");
		
		
		Debug.Log("currentMegaOffer: "+currentMegaOffer);
		// Only 0 and 1 open a box.
		switch(currentMegaOffer){
		case 0:
			dBoxCreate.instance.askBox_inetRequired("buyMegaOfferResult", 
									Singleton<AwardManager>.instance.gameObject,
									"dBoxTex/megaPack", 
									"buyMegaOffer",  
									185f);
			break;
		case 1:
		
			dBoxCreate.instance.askBox_inetRequired("buyMegaOfferAltResult", 
									Singleton<AwardManager>.instance.gameObject,
									"dBoxTex/megaPack", 
									"buyMegaOfferAlt",  
									185f);
		
			break;
		
		}
		
		// Windows are closed while the box is open; every result handler sends "openAll"
		// afterwards.
		WindowManager.instance.dispatchMessage("closeAll");
	}
	
	public void showOffers(){
		
		// Only the mega offer state is saved; currentOffer is not part of it.
		saveData();
	
		// With two offers and currentOffer 0, the next call moves to 1 and shows the gems box, and
		// the one after wraps 2 to 0 and shows the coins box; indices above 1 open nothing.
		currentOffer++;
		if(currentOffer>=Singleton<AwardManager>.instance.offerEntry.Length){
			currentOffer=0;
		}
		
		
		switch(currentOffer){
		case 0:
			dBoxCreate.instance.askBox_inetRequired("watchVideoForCoinResult", 
									Singleton<AwardManager>.instance.gameObject,
									"dBoxTex/coins", 
									"watchVideoForCoin",  
									200f);
			WindowManager.instance.dispatchMessage("closeAll");
			break;
			
		case 1:
			// Supplies the award value for the "[reward]" placeholder; awards[awId] throws if the
			// offer's awardId is not configured.
			dBoxData.textReplacer=new Hashtable();
			dBoxData.textReplacer.Clear();
			string awId = Singleton<AwardManager>.instance.offerEntry[currentOffer].awardId;
			dBoxData.textReplacer.Add("[reward]", awards[awId].awardValue);
			
			dBoxCreate.instance.askBox_inetRequired("watchVideoForGemsResult", 
									Singleton<AwardManager>.instance.gameObject,
									"dBoxTex/gems", 
									"watchVideoForGems",  
									200f);
			WindowManager.instance.dispatchMessage("closeAll");
			break;
		}
	}

	public void buyMegaOfferResult(forwardFuncDef data){
		// 1 means accepted; any other value is treated as declined.
		int result=data.paramInt[0];
		
		if(result==1){	
			Singleton<cFlurryManager>.instance.logEvent("IAP_megapack_Accepted");
			Singleton<ShopManager>.instance.buyInAppProduct("megapack_01");
		}
		else{
			Singleton<cFlurryManager>.instance.logEvent("IAP_megapack_Declined");
		}
		
		//All
		WindowManager.instance.dispatchMessage("openAll");
	}
	
	public void buyMegaOfferAltResult(forwardFuncDef data){
		int result=data.paramInt[0];
		
		if(result==1){	
			Singleton<cFlurryManager>.instance.logEvent("IAP_megapack02_Accepted");
			Singleton<ShopManager>.instance.buyInAppProduct("megapack_02");
		}
		else{
			Singleton<cFlurryManager>.instance.logEvent("IAP_megapack02_Declined");
		}
		
		//All
		WindowManager.instance.dispatchMessage("openAll");
	}
	
	
	
	public void watchVideoForCoinResult(forwardFuncDef data){
		int result=data.paramInt[0];
		if(result==1){
			// Relies on currentOffer still naming the offer that showOffers displayed.
			string awId = Singleton<AwardManager>.instance.offerEntry[currentOffer].awardId;
			Singleton<cFlurryManager>.instance.openVideoTakeover(awId);
			Singleton<cFlurryManager>.instance.logEvent("Flurry_VideoForCoin_Accepted");
		}
		else{
			Singleton<cFlurryManager>.instance.logEvent("Flurry_VideoForCoin_Declined");
		}
		
		//All
		WindowManager.instance.dispatchMessage("openAll");
	}
	
	public void watchVideoForGemsResult(forwardFuncDef data){
		int result=data.paramInt[0];
		if(result==1){
			string awId = Singleton<AwardManager>.instance.offerEntry[currentOffer].awardId;
			Singleton<cFlurryManager>.instance.openVideoTakeover(awId);
			Singleton<cFlurryManager>.instance.logEvent("Flurry_VideoForGem_Accepted");
		}
		else{
			Singleton<cFlurryManager>.instance.logEvent("Flurry_VideoForGem_Declined");
		}
		
		//All
		WindowManager.instance.dispatchMessage("openAll");
	}

	
	public void setResourceObject(GameObject gObject){
		resourceObject=gObject;
	}


	/// <summary>
	/// The indexer throws for an unknown key, whereas awardById simply returns.
	/// </summary>
	public Award getAward(string key){
		return awards[key];
	}
	
	public void saveData(){
		gCodec.createNewTable();
		gCodec.addValue("currentMegaOffer", currentMegaOffer);
		gCodec.addValue("megaOfferReceived", megaOfferReceived);
		gCodec.save("aval");
	}
	
	private void setData(Hashtable hTable){
		if(hTable.ContainsKey("currentMegaOffer")){
			currentMegaOffer=(int)hTable["currentMegaOffer"];
		}
		
		if(hTable.ContainsKey("megaOfferReceived")){
			megaOfferReceived=(int)hTable["megaOfferReceived"];
		}
		
	}
	
	/// <summary>
	/// Does the same steps as awardById.
	/// </summary>
	public void sm_AwardById(string id){
		if (!awards.ContainsKey(id)){
			return;
		}
		
		saveAward(awards[id]);
		if (awardReceivedEvent != null){
			awardReceivedEvent(awards[id]);
		}
	}
	
	public void awardById(string id){
		if (!awards.ContainsKey(id)){
			return;
		}
		
		saveAward(awards[id]);
		if (awardReceivedEvent != null){
			awardReceivedEvent(awards[id]);
		}
	}
		
	/// <summary>
	/// Accepts an Award that need not be in the dictionary, though any child ids it lists must be.
	/// </summary>
	public void awardByObject(Award aw){
		if (aw==null){
			return;
		}

		saveAward(aw);
		if (awardReceivedEvent != null){
			awardReceivedEvent(aw);
		}
	}


	public void flurryVideoFinished(string param){
	}
	
	private void saveAward(Award aw){
		
		if (aw==null){
			return;
		}
		
		// Granting either megapack removes the button and marks the mega offer as received, so no
		// further mega offer is picked.
		if(aw.awardName == "megapack_01" || aw.awardName == "megapack_02"){
			destroyMegaOfferButton();
			megaOfferReceived=1;
			saveData();
		}
		
		// A composite award stores only its children, recursively; its own awardKey and awardValue
		// are not used, and every child id must be a key in awards.
		if( aw.awardIds!=null && aw.awardIds.Length > 0 ){
			foreach(string id in aw.awardIds){
				saveAward(awards[id]);
			}
		}
		else {
			// Example: stored total 50 and awardValue 20 give 70 saved, while the message sends
			// 20.
			int storedAwardValue = 0;
			Hashtable hTable = gCodec.load("sval");
			
			if(hTable!=null){
				if(hTable.Contains(aw.awardKey)){
					storedAwardValue=(int)hTable[aw.awardKey];
				}
			}
			
			storedAwardValue+=aw.awardValue;
			if(resourceObject){
				// The message carries the increment, not the new total.
				resourceObject.SendMessage("add_"+aw.awardKey, aw.awardValue, SendMessageOptions.DontRequireReceiver);
			}
			
			gCodec.createNewTable();
			gCodec.addValue(aw.awardKey, storedAwardValue);
			gCodec.save("sval");
		}
	}
	
	
	//OFFER
	public void FixedUpdate(){
		// The button timer advances only while the button exists, by the fixed time step.
		if(megaOfferButton){
			TimerManager.addFixedDeltaTime("megaOfferButtonTimer");
			if(TimerManager.hasTimerFinished("megaOfferButtonTimer")){
				// Captured before the reset so the log event names the offer that lapsed.
				int elapsedOffer=currentMegaOffer;
				destroyMegaOfferButton();
				megaOfferReceived=0;
				currentMegaOffer=-1;
				// The mega offer timer restarts, so a new mega offer waits a full interval after
				// the button expires.
				TimerManager.resetTimer("megaOfferTimer");
				TimerManager.resetTimer("megaOfferButtonTimer");
				TimerManager.saveTimers();
				saveData();
				Singleton<cFlurryManager>.instance.logEvent("IAP_MegaOffer_elapsed_"+elapsedOffer);
			}
		}
	}
}
