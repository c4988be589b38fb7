/*
 * Handles NGUI touch events for a button. Only the event named by actionType triggers the action,
 * and only while act is true; an inactive button instead asks an ObjectLock to show its hint. A
 * triggered press or select first runs preAction for feedback, then waits actionDelay, then calls
 * action. action runs the quick actions, dispatches messages, may lock the button through
 * ObjectLock and forwards uiFunctions to their targets. Activate and Deactivate, and
 * MasterActivate and MasterDeactivate, share act and wasAct to dim and restore the button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// button size: buttons have to use full pixels by position and scale
/// </summary>

[System.Serializable]
public class cButton : MessageDispatcher
{

    /// <summary>
    /// While this is set, every instance ignores drop, press, hover and select events; OnDrag still
    /// adds up drag distance.
    /// </summary>
    public static bool ignoreButtonActions;

    public enum ActionType
	{
		OnSelect,
		OnPress,
		OnHover,
		OnDrag,
		OnDrop
	};

	public enum ButtonType
	{
		NORMAL,
		SHOP,
		ACHIEVEMENTS,
		COMPETITION,
		FACEBOOK,
	}

	[Space("Quick Action"), SerializeField]
	private bool space0;	
	public string showGUI;
	public string loadLevel;
	public string loadWebPage;
		
	[Space("Parameter"), SerializeField]
	private bool space1;
	public ActionType actionType = ActionType.OnSelect;
	public ButtonType buttonType = ButtonType.NORMAL;
	public string actionOnPress;
	public string actionOnRelease;
	public string actionOnHover_Over;
	public string actionOnHover_Out;
	public string actionOnDrop;
	
	public bool internetRequired = false;
	public bool lockButtonAfterAction = false;
	public bool disableOnStart = false;
	public bool deactivateSelfAfterAction = false;
	public bool deactivateColliderAfterAction = false;
	public bool destroyButtonAfterAction = false;
	
	[Space("Advanced"), SerializeField]
	private bool space2;
	/// <summary>
	/// Once the summed drag distance reaches this value, the next action call is skipped. Zero
	/// turns the check off.
	/// </summary>
	public float onDragDeactivationThreshold=0;

	public AudioClip aClip;
	
	public string sendEventToFlurry;
	/// <summary>
	/// Scratch array that action reuses for the receivers of each forwardFuncDef in turn.
	/// </summary>
	private GameObject[] targets;

    public List<forwardFuncDef> uiFunctions;
    /// <summary>
    /// preAction sends this value with disableAll to this object and its parents.
    /// </summary>
    public float touchPauseDuration;

    public int btnID;

    public UIWidget bgImage ;
    public UILabel  label;

    public bool useGuiManager = true;
    public bool useButtonType = true;
    public bool useObjectLock = true;
    public bool setChildObjects = true;

    public bool startTouchPauseEnabled = true;
    public float startTouchPauseDuration = .25f;

    /// <summary>
    /// With the default .085 s, the .07 s shrink tween started by intFeedback has finished before
    /// the action runs.
    /// </summary>
    public float actionDelay = .085f;
    /// <summary>
    /// Only read by disableBtn; when false, no touch pause is set.
    /// </summary>
    public bool disable = true;
    public bool scale = true;
    public bool playSound = true;

 
    /// <summary>
    /// scaleTo and colorTo are the pressed look set by intFeedback. initScale, read in Start, is
    /// the size intBack tweens back to.
    /// </summary>
    Vector3 scaleTo = new Vector3(.95f, .95f, .95f);
    Vector3 initScale = new Vector3(1, 1, 1);
    Color colorTo = new Color(.85f, .85f, .85f, 1f);

    GUIManager guiManager;

    /// <summary>
    /// While true, OnSelect ignores clicks.
    /// </summary>
    bool touchPause = false;
    /// <summary>
    /// True while the button reacts to events. It starts false, so a button stays inert until
    /// Activate runs.
    /// </summary>
    bool act = false;
    /// <summary>
    /// Records that act was true when MasterDeactivate ran, so MasterActivate can restore it.
    /// </summary>
    bool wasAct = false;

    bool blinking = false;
    bool dragDeact = false;

    Vector2 lastDragDelta = new Vector2();

    /// <summary>
    /// Deactivating a GameObject stops its coroutines, which can leave touchPause stuck at true
    /// from Start or disableBtn. Re-enabling clears it.
    /// </summary>
    void OnEnable()
    {
        touchPause = false;
        UICamera.selectedObject = null;
    }

    IEnumerator Start()
    {

        if (useGuiManager)
        {
            guiManager = (GUIManager)FindObjectOfType(typeof(GUIManager));
        }

        
        //aktivieren / deaktivieren
        setActiveStatus();

        //füllen der auszulösenden objekte, die zur laufzeit erstellt wurden.
        fillTargets();

        // Adds the AudioSource that preAction plays later.
        if (playSound) setSound();

        // Captures the scale before any press tween runs, so intBack returns to the real size.
        setInitScale();

        if (setChildObjects) setChildren();

        // May deactivate the whole object, which also stops this coroutine.
        if(useButtonType)checkButtonType();

        // For startTouchPauseDuration seconds (.25 by default) OnSelect ignores clicks. Clearing
        // UICamera.selectedObject afterwards drops any selection made during the pause.
        if (startTouchPauseEnabled)
        {
            touchPause = true;
            yield return new WaitForSeconds(startTouchPauseDuration);
            touchPause = false;
            UICamera.selectedObject = null;
        }
        else
        {
            touchPause = false;
            UICamera.selectedObject = null;
        }
    }

    /// <summary>
    /// When useObjectLock is set and an ObjectLock sits on this object, nothing is switched here.
    /// ObjectLock's Start sends lockFunction or unlockFunction (Deactivate or Activate by default)
    /// to this object, because its lockTarget defaults to the same object.
    /// </summary>
    private void setActiveStatus()
    {
        if (disableOnStart)
        {
            Deactivate();
        }
        else if (useObjectLock)
        {
            if (gameObject.GetComponent<ObjectLock>() == null)
            {
                Activate();
            }
        }
        else
        {
            Activate();
        }
    }

    /// <summary>
    /// Each special type hides the whole object when Preferences reports its feature as off; NORMAL
    /// buttons are never hidden.
    /// </summary>
    private void checkButtonType()
    {
        if (buttonType == ButtonType.SHOP)
        {
            if (!Singleton<Preferences>.instance.isShopActivated)
            {
                gameObject.SetActive(false);
            }
        }
        if (buttonType == ButtonType.ACHIEVEMENTS)
        {
            if (!Singleton<Preferences>.instance.isAchievementsActivated)
            {
                gameObject.SetActive(false);
            }
        }
        if (buttonType == ButtonType.COMPETITION)
        {
            if (!Singleton<Preferences>.instance.isCompetitionActivated)
            {
                gameObject.SetActive(false);
            }
        }
        if (buttonType == ButtonType.FACEBOOK)
        {
            if (!Singleton<Preferences>.instance.isFacebookActivated)
            {
                gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Restores full alpha on the background and label and turns the collider back on.
	/// </summary>
	public void Activate()
	{
		act = true;
		if(bgImage){
			bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, 1);
		}		
		if(label){
			label.color = new Color(label.color.r, label.color.g, label.color.b, 1);	
		}
		activateCollider();
	}
	
	/// <summary>
	/// Fades the background to .25 and the label to .5 alpha and clears wasAct, so a later
	/// MasterActivate does not bring the button back. The collider stays on, so a tap can still
	/// show the lock hint.
	/// </summary>
	public void Deactivate()
	{
		act = false;
		wasAct = false;
		if(bgImage){
			bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, .25f);
		}		
		if(label){
			label.color = new Color(label.color.r, label.color.g, label.color.b, .5f);	
		}
	}
	
	/// <summary>
	/// Restores act only if it was true when MasterDeactivate ran and no Deactivate came since, but
	/// turns the collider on in every case.
	/// </summary>
	public void MasterActivate(){
		if(wasAct){
			act = true;
		}
		
		activateCollider();
	}
	/// <summary>
	/// Turns the button and its collider off, and records in wasAct whether the button was on
	/// before.
	/// </summary>
	public void MasterDeactivate(){
		if(act){
			wasAct = true;
		}
		act = false;
		
		deactivateCollider();
	}
	
	private void deactivateCollider(){
		
		BoxCollider thisCollider = gameObject.GetComponent<BoxCollider>();
		
		if(thisCollider!=null){
			thisCollider.enabled = false;
		}
		
	}
	
	private void activateCollider(){
		
		BoxCollider thisCollider = gameObject.GetComponent<BoxCollider>();
		
		if(thisCollider!=null){
			thisCollider.enabled = true;
		}
		
	}
	
	//befüllt alle auslösenden objekte des Buttons.
	private void fillTargets(){
		// For each forward that has tags, replaces its targets with one object per tag, or null
		// where no object carries that tag. Forwards without tags keep their targets.
		foreach(forwardFuncDef forward in uiFunctions){
			if(forward!=null && forward.fillTargetsByTag != null && forward.fillTargetsByTag.Length > 0){
				forward.targets = new GameObject[forward.fillTargetsByTag.Length];
				int index = 0;
				foreach(string tag in forward.fillTargetsByTag){
				   forward.targets[index] = GameObject.FindGameObjectWithTag(tag);
				   index++;	
				}
			}
		}
	}
	
	/// <summary>
	/// Falls back to the sounds/buttonTouch resource, then adds an AudioSource with that clip which
	/// does not play on awake.
	/// </summary>
	private void  setSound(){
		if(aClip == null){
           aClip = Resources.Load("sounds/buttonTouch") as AudioClip;
		}

		AudioSource asource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		asource.clip = aClip;
		asource.playOnAwake = false;
	}
	
	/// <summary>
	/// Call this again after changing the button's scale, so intBack returns to the new size.
	/// </summary>
	public void setInitScale(){
		initScale = this.transform.localScale;
	}
	
	/// <summary>
	/// Only fills fields left empty. bgImage becomes the first direct child with a UISprite or a
	/// UITexture, preferring the sprite on the same child, and label becomes the first direct child
	/// with a UILabel.
	/// </summary>
	private void setChildren(){
		
		//background image ermitteln
		if (bgImage==null){
			
			//versuche zunächst Sprite
			foreach (Transform child in transform){
				bgImage = child.gameObject.GetComponent<UISprite>();
				if (bgImage) break;
				bgImage = child.gameObject.GetComponent<UITexture>();
				if (bgImage) break;
			}
			
		}
		
		//Label ermitteln
		if (label==null){
			
			foreach (Transform child in transform)
			{
				label = child.gameObject.GetComponent<UILabel>();
				if (label) break;
			}
		}
	}

	// Verarbeitete Events:
	//-------------------------------
    void OnDrop(GameObject droppedObject)
	{
        if (ignoreButtonActions) return;

        // Passes the dropped object on through dispatchMessage.
        if (actionType == ActionType.OnDrop && act)
		{
			dispatchMessage(droppedObject);
		}
	}
	/// <summary>
	/// Adds up drag deltas for the current touch; OnPress clears them on release, and so does
	/// action when it cancels. With a threshold of 20, drags of (12,0) and then (10,0) sum to 22,
	/// so the next action is cancelled.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		lastDragDelta += delta;
		if(lastDragDelta.magnitude >= onDragDeactivationThreshold && onDragDeactivationThreshold!=0){
			dragDeact = true;
		}
	}
	/// <summary>
	/// Only OnPress buttons run actions here. For other buttons, or an inactive OnPress one, a
	/// release clears the drag state after actionDelay plus .01 s. That is later than OnSelect's
	/// actionDelay wait, so a select action started by the same release still sees dragDeact.
	/// </summary>
	IEnumerator OnPress(bool isDown)
	{
        if (ignoreButtonActions) yield break;

        if (actionType == ActionType.OnPress)
		{
			if(act){
				// Runs on both press and release, so the feedback plays twice per tap.
				preAction();
				if(actionDelay!=0) yield return new WaitForSeconds(actionDelay);
				
				if (isDown) 
				{
					if (actionOnPress.notNullOrEmpty()) action(actionOnPress);
				}
				else 
				{
					if (actionOnRelease.notNullOrEmpty()) action(actionOnRelease);
					dragDeact = false;
					lastDragDelta = new Vector2(0f,0f);
				}
				yield break;
			}else{
				// Lets an ObjectLock on this object, if present, show its timed-lock notice.
				gameObject.SendMessage("showUserHint", SendMessageOptions.DontRequireReceiver);
			}
		}
		yield return new WaitForSeconds(actionDelay+.01f);
		if(!isDown){
				dragDeact = false;
				lastDragDelta = new Vector2(0f,0f);
			}
    }
	IEnumerator OnHover(bool isOver)
	{
        if (ignoreButtonActions) yield break;

        if (actionType == ActionType.OnHover && act)
		{
			// Unlike press and select, hover runs no preAction feedback.
			if(actionDelay!=0) yield return new WaitForSeconds(actionDelay);
			
			if (isOver) 
			{
				if (actionOnHover_Over.notNullOrEmpty()) action(actionOnHover_Over);
			}
			else 
			{
				if (actionOnHover_Out.notNullOrEmpty()) action(actionOnHover_Out);
			}
			yield break;
		}	
	}
	
	//wird verarbeitet
	IEnumerator OnSelect(bool clicked)
    {
        if (ignoreButtonActions) yield break;

        if (actionType == ActionType.OnSelect)
        {
			// Only a click made while no touch pause is running counts; deselection (clicked
			// false) does nothing.
			if(clicked && !touchPause)
			{
				if(act){
					preAction();
					if(actionDelay!=0) yield return new WaitForSeconds(actionDelay);

					// An empty message makes action call dispatchMessage without an argument.
					action(string.Empty);
				}else{
					gameObject.SendMessage("showUserHint", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	//vor der auslösenden action werden feedback animation und sound ausgelöst
	private void preAction(){
		// Calls disableAll with touchPauseDuration on this object and every parent; no receiver is
		// required.
		gameObject.SendMessageUpwards("disableAll", touchPauseDuration,SendMessageOptions.DontRequireReceiver);

        if (blinking) removeBlink();
        if (scale) intFeedback();

        // Plays the AudioSource added in setSound.
        if (playSound) audio.Play();
	}

	/// <summary>
	/// Runs its steps in order. The drag check and the internet check can end it early; after that
	/// come the quick actions, dispatch, analytics, the lock, self-deactivation and the uiFunctions
	/// forwarding.
	/// </summary>
	private void action(string actionMessage){

		// A drag past onDragDeactivationThreshold cancels this one action and resets the drag
		// state.
		if(dragDeact){
			DebugManager.cBug(this,"Action killed because Drag");
			lastDragDelta = new Vector2(0,0);
			dragDeact = false;
			return;
		}
		//bind und inet muss erreichbar sein
		if(internetRequired){
			// With no network connection nothing below runs, including the quick actions and the
			// messages.
			if(Application.internetReachability == NetworkReachability.NotReachable){
				NotificationManager.showNotification("inetIcon", "noInt",2.5f);
				return;
			}
		}

        if (deactivateColliderAfterAction)
        {
            deactivateCollider();
        }


        if (destroyButtonAfterAction)
        {
            // Destroy takes effect after the current frame, so the steps below still run.
            Destroy(gameObject);
        }


        if (showGUI.notNullOrEmpty())
        {
            // guiManager stays null when useGuiManager is false.
            if(guiManager!=null){
                guiManager.showGUI(showGUI);
            } else {
                Debug.LogError("A button in the scene requires a GUIManager! " + gameObject.name);
            } 
        }
			
		if(loadWebPage.notNullOrEmpty()){
			if(internetRequired){
				if(Application.internetReachability == NetworkReachability.NotReachable){
					NotificationManager.showNotification("inetIcon", "noInt",2.5f);
					return;
				}
				cGlobals.showWebPage(loadWebPage);
			}else{
				cGlobals.showWebPage(loadWebPage);
			}
			
		}
		
        if (loadLevel.notNullOrEmpty()) Singleton<cGlobals>.instance.loadLevel(loadLevel);
		   
		
		//eigenen responder auslösen
		if(mAction!=null && mAction.Length>0){
            // mAction comes from MessageDispatcher. A non-empty actionMessage is dispatched as
            // given; otherwise dispatchMessage is called without an argument.
            if (actionMessage.notNullOrEmpty())
            {
                dispatchMessage(actionMessage);
            }
            else
            {
                dispatchMessage();
            }
		}
		
		//Fürs Analytics
		if(sendEventToFlurry.notNullOrEmpty()){
			Singleton<cFlurryManager>.instance.logEvent(sendEventToFlurry);
		}
		
		//wenn der User den Button sperren will, dann an den ObjectLock übergeben
		if(lockButtonAfterAction){
			// Needs an ObjectLock on this object. Its setObjectLock saves the lock and sends
			// lockFunction (Deactivate by default) back to this button.
			if(gameObject.GetComponent<ObjectLock>() !=null){
				gameObject.SendMessage("setObjectLock", SendMessageOptions.DontRequireReceiver);
			}
			else{
				Debug.LogError("Locking object failed! No ObjectLock component found!");
			}
		}
		
		if(deactivateSelfAfterAction){
			// This stops the object's coroutines, but action has already passed its waits by this
			// point.
			gameObject.SetActive(false);
		}
		
		//auslösen der Anderen UI Funktionen
		foreach(forwardFuncDef f in uiFunctions){
			// A forward with no targets goes to this button's own object; f.targets has to be set
			// here.
			if(f.targets.Length == 0){
				targets = new GameObject[1];
				targets[0] = transform.gameObject;
			}else{
				targets = f.targets;
			}
			foreach(GameObject gO in targets){
				if(gO){
					// The method named f.name on each receiver gets the whole forwardFuncDef as
					// its argument.
					gO.SendMessage(f.name, f, SendMessageOptions.DontRequireReceiver);	
				}
			}
		}
	}
	
	/// <summary>
	/// Shrinks the button to 95% in .07 s and greys bgImage. When the tween finishes, intBack grows
	/// it back in .07 s and then colorBack resets bgImage to white.
	/// </summary>
	public void intFeedback(){
		TweenScale tw = TweenScale.Begin(gameObject, .07f, scaleTo);
		tw.method = UITweener.Method.EaseInOut;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "intBack";
		
		if(bgImage)bgImage.color = colorTo;
	}
	

	public void intBack(){
		TweenScale tw = TweenScale.Begin(gameObject, .07f,initScale);
		tw.method = UITweener.Method.EaseInOut;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "colorBack";
	}
	
	/// <summary>
	/// Works only on an active button that has a background. It pulses the background toward mid
	/// grey in .25 s ping-pong steps until removeBlink runs, which the next preAction calls.
	/// </summary>
	public void addBlink(){
		if(act && bgImage){
			TweenColor tw = TweenColor.Begin(bgImage.gameObject, .25f, new Color(.5f,.5f,.5f,1));
			tw.style = UITweener.Style.PingPong;
			blinking = true;
		}
	}
	
	/// <summary>
	/// Expects bgImage to be set. Ends the pulse by destroying its TweenColor and resets the colour
	/// to white.
	/// </summary>
	public void removeBlink(){
		TweenColor tw = bgImage.gameObject.GetComponent<TweenColor>();
		if(tw){
			Destroy(tw);
			bgImage.color = new Color(1,1,1,1);
		}
	}
	
	public void colorBack(){
		if(bgImage){
			bgImage.color = new Color(1,1,1,1);	
		}
	}
	
	/// <summary>
	/// When disable is true, blocks clicks for duration seconds; either way, it then clears NGUI's
	/// selected object.
	/// </summary>
	IEnumerator disableBtn(float duration){
		if(disable){
			touchPause = true;
			yield return new WaitForSeconds(duration);
			touchPause = false;
		}
		UICamera.selectedObject = null;
	}
}
