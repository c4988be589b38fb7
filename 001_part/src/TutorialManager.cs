/*
 * Decides whether a round starts with the tutorial and shows its hint screens. initTutorial reads
 * the saved tutDone flag from "sval". It then sets tutorialOn, the ProcLevelManager difficulty,
 * the selection mode and the options checkbox to match, and switchTutorialOn and switchTutorialOff
 * write that flag. Each show method instantiates a hint prefab and records it as the current
 * screen, and each hide method asks it to fade out and destroy itself. setCommonSettings and
 * finishTutorial return the level generator to normal play and load the next part.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : Singleton <TutorialManager>
{
	
	[HideInInspector]
    public bool tutorialOn = false;
    [HideInInspector]
    public bool tutorialDone = false;
	
	//all				
	public GameObject tiltGUI;
    public GameObject tiltGUI_nexus;
	public GameObject lineGUI;
	public GameObject obstacleGUI;
	public GameObject jumpGUI;	
	public GameObject cleanGUI;
	public GameObject cleanDestroyGUI;
	public GameObject coinGUI;
	public GameObject flexGUI;
	public GameObject flexDestroyGUI;
	public GameObject goGUI;
		
		
	//Local	
	private GameObject tiltGUI_Object; 
	private GameObject lineGUI_Object;
	private GameObject obstacleGUI_Object;
	private GameObject jumpGUI_Object;
	private GameObject cleanGUI_Object;
	private GameObject cleanDestroyGUI_Object;
    private GameObject coinGUI_Object;
	private GameObject flexGUI_Object;
	private GameObject flexDestroyGUI_Object;
	private GameObject goGUI_Object;
	private GameObject currentGUI_Object;
	
	//Interface Funk
	
	//Vorbereitung
	
	public bool initTutorial()
	//Pr?ft die lokalen Dateien welche Einstellungen gemacht wurden
	{
		// The always-on preference overrides anything saved.
		if(Singleton<Preferences>.instance.isTutorialAlwaysOn)
		{
			activateTutorial();
			setCheckBox(true);
			return true;
		}
		
		// A null result is treated as no save at all.
		Hashtable fMain = gCodec.load("sval");
		//liste laden
		
		if(fMain != null)
		{//	wenn es eine Abspeicherung gibt
			
			
			if(fMain.ContainsKey("tutDone"))
			{	
				// tutDone 0 means the tutorial is unfinished and any other value means it is
				// finished; a missing key counts as a first run.
				if((int)fMain["tutDone"]==0)
				{//falls der Tutorial nicht abgeschlossen
					activateTutorial();
					setCheckBox(true);
					return true;
				}
				else
				//falls doch
				{		
					deactivateTutorial();
					setCheckBox(false);
					return false;	//level normal starten
				}	
			}
			else
			{//falls gar nichts abgespeichert wurde
				activateTutorial();//auf normalfall setzen
				setCheckBox(true);
				return true;//tutorial beim ersten gehen
			}
		}
		else
		{//falls es keine vorbereitung gibt
			
			// Without a save, the checkbox is cleared and false is returned, but tutorialOn and
			// the level settings are left unchanged.
			setCheckBox(false);
			
			return false;
		}		

	}
	
	
	private void setCheckBox(bool check)
	{
		// Keeps the options checkbox in step with the decision made in initTutorial.
		GameObject go = ObjectManager.getGameObject("tutorialCheckBox");
		
		UICheckbox chBox = go.GetComponent<UICheckbox>();
		
		chBox.isChecked = check;
	}
	
	public void switchTutorialOn()
	{
		
		// save merges the new table into "sval", so the other saved keys stay.
		gCodec.createNewTable();
		
		gCodec.addValue("tutDone",0);
		
		gCodec.save("sval");
		
	}
	
	
	public void switchTutorialOff()
	{
		
		gCodec.createNewTable();
		
		// Writing 1 makes the next initTutorial start the level normally, unless
		// isTutorialAlwaysOn is set.
		gCodec.addValue("tutDone",1);
		
		gCodec.save("sval");
		
	}
	
	private void activateTutorial()
	{
		tutorialOn = true;
		// Tutorial rounds use difficulty 0 and take level parts in SEQUENCE mode instead of
		// RANDOM.
		Singleton<ProcLevelManager>.instance.setDiffLevel(0);
		Singleton<ProcLevelManager>.instance.setSelectMode(CustomDataType.SelectMode.SEQUENCE);	
	}
	
	private void deactivateTutorial()
	{
		tutorialOn = false;
		Singleton<ProcLevelManager>.instance.setDiffLevel(1);
		Singleton<ProcLevelManager>.instance.setSelectMode(CustomDataType.SelectMode.RANDOM);		
		
	}
	
	//Events
	
	void OnEnable()
	{
		GameGlobals.pauseOnEvent += onGamePauseOn; 
        GameGlobals.pauseOffEvent += onGamePauseOff;
	}

	void OnDisable()
	{
		GameGlobals.pauseOnEvent -= onGamePauseOn; 
        GameGlobals.pauseOffEvent -= onGamePauseOff;
	}

	
	// Screens
	
	public void showTilt()
	{	
		// The new instance becomes the current screen, which the pause handlers hide and show.
		tiltGUI_Object = Instantiate(tiltGUI_nexus) as GameObject;	
		currentGUI_Object = tiltGUI_Object;
	}
	
	public void hideTilt()
	{
		// The check skips objects that are missing or already destroyed, so hiding twice, or
		// before showing, does nothing.
		if(tiltGUI_Object)
            tiltGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showLineHint()
	{	
		lineGUI_Object = Instantiate(lineGUI) as GameObject;	
		currentGUI_Object = lineGUI_Object;
	}
	
	public void hideLineHint()
	{
		if(lineGUI_Object)
            lineGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showObstacle()
	{	
		obstacleGUI_Object = Instantiate(obstacleGUI) as GameObject;	
		currentGUI_Object = obstacleGUI_Object;
	}
	
	public void hideObstacle()
	{
		if(obstacleGUI_Object)
            obstacleGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showJump()
	{	
		jumpGUI_Object = Instantiate(jumpGUI) as GameObject;	
		currentGUI_Object = jumpGUI_Object;
		// Jumping becomes allowed once the jump hint appears.
		Singleton<JigSawGlobals>.instance.jumpAllowed = true;
	}
	
	public void hideJump()
	{
		if(jumpGUI_Object)
            jumpGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showClickAndClean()
	{	
		cleanGUI_Object = Instantiate(cleanGUI) as GameObject;	
		currentGUI_Object = cleanGUI_Object;
	}
	
	public void hideClickAndClean()
	{
		if(cleanGUI_Object)
            cleanGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showClickAndCleanDestroy()
	{	
		cleanDestroyGUI_Object = Instantiate(cleanDestroyGUI) as GameObject;	
		currentGUI_Object = cleanDestroyGUI_Object;
	}
	
	public void hideClickAndCleanDestroy()
	{
		if(cleanDestroyGUI_Object)
            cleanDestroyGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showCoin()
	{		
		coinGUI_Object = Instantiate(coinGUI) as GameObject;	
		currentGUI_Object = coinGUI_Object;
	}
	
	public void hideCoin()
	{
		if(coinGUI_Object)
            coinGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showFlex()
	{		
		flexGUI_Object = Instantiate(flexGUI) as GameObject;	
		currentGUI_Object = flexGUI_Object;
	}
	
	public void hideFlex()
	{
		if(flexGUI_Object)
            flexGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showFlexDestroy()
	{		
		flexDestroyGUI_Object = Instantiate(flexDestroyGUI) as GameObject;	
		currentGUI_Object = flexDestroyGUI_Object;
	}
	
	public void hideFlexDestroy()
	{
		if(flexDestroyGUI_Object)
            flexDestroyGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	public void showGo()
	{	
		goGUI_Object = Instantiate(goGUI) as GameObject;	
		currentGUI_Object = goGUI_Object;
		// Score values are reset when the go screen appears, so play before it does not count
		// towards the round's score.
		Singleton<GameGlobals>.instance.resetScoreValues();
	}
	
	public void hideGo()
	{
		if(goGUI_Object)
            goGUI_Object.SendMessage("fOutAndDestroy");
	}
	
	//End
	
	public void setCommonSettings()
	{
		Debug.Log("setCommonSettings");
		Singleton<ProcLevelManager>.instance.setSelectMode(CustomDataType.SelectMode.RANDOM);
		Singleton<ProcLevelManager>.instance.setDiffLevel(1);
		// Unlike finishTutorial, this leaves tutorialOn and tutorialDone unchanged.
		JigSawController.instance.loadNextPart();
	}
	

	public void finishTutorial()
	{
		Debug.Log("finishTutorial");
		
		//Globals		
		Singleton<TutorialManager>.instance.tutorialOn = false;
        Singleton<TutorialManager>.instance.tutorialDone = true;

		//Jigsaw	
		Singleton<JigSawGlobals>.instance.setGamePlayValues();
		JigSawController.instance.loadNextPart();	
		
		Singleton<cFlurryManager>.instance.logEvent("Tutorial_Completed");
	}
	
	public void onGamePauseOn()
	{
		// Only the most recently shown screen is hidden on pause.
		if(currentGUI_Object)
            currentGUI_Object.SetActive(false);
	}
	
	public void onGamePauseOff()
	{
		if(currentGUI_Object)
            currentGUI_Object.SetActive(true);
	}
	
}
