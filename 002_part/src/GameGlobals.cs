/*
 * Holds game-wide state for a scene: the current GameStatus, three independent pause flags,
 * per-run mode counters, play time with the progress level derived from it, and a tamper flag.
 * Awake runs Init once, which reads version numbers from Preferences, finds the tagged cameras and
 * jigsaw object, and keeps the screen awake. Escape opens a native quit alert, and either alert
 * callback clears the master pause again. restart and loadMainMenu fire gameEndByUserEvent, save
 * sound and game data, then reload the level, while the static events let other components react
 * to start, end and pause.
 */
using UnityEngine;

public class GameGlobals : Singleton<GameGlobals>
{
	public enum GameStatus
	{
		NONE,
		MAINMENU,
		RUNNING,
		OPTIONS,
		ACHIEVEMENTS,
		SHOP,
		COMPETITION,
		SCORESCREEN,
		PREPARING
	}
	/// <summary>
	/// Starts as NONE, the enum default, and changes only through setGameStatus.
	/// </summary>
	private GameStatus gameStatus;
	
	/// <summary>
	/// gamePause, masterPause and movePause are separate flags, and only the gamePause toggles
	/// raise pauseOnEvent and pauseOffEvent.
	/// </summary>
	private bool gamePause;
	private bool movePause;
	
	private bool cleanMode;
	private SaveInt cleanModeCount = new SaveInt();
	
	private bool flexMode;
	private SaveInt flexModeCount = new SaveInt();
	
	private bool precisionControlMode;
	private SaveInt precisionControlModeCount = new SaveInt();
	
	private FakedSaveFloat playTime = new FakedSaveFloat();
	
	private int progressLevel;
	
	private string fakeCode = "0";
	
	private EncodedInt appVersion = new EncodedInt();
	private SaveInt appVersionCheck = new SaveInt();
	
	/// <summary>
	/// Static so other code can reach the cameras without the instance; both are set in Init.
	/// </summary>
	public static Camera mainCamera;
	public static Camera introCamera;
	
	private static GameObject inGameMenuType;
	public static GameObject inGameMenu;
	
	private bool audioWasPlaying;
	
	/// <summary>
	/// Every raise below checks for null first, so having no subscribers is allowed.
	/// </summary>
	public static System.Action gameStartEvent;
	public static System.Action gameEndEvent;
	public static System.Action gameEndByUserEvent;
	public static System.Action pauseOnEvent;
	public static System.Action pauseOffEvent;
	
	public static GameObject jSawGlobals;
	
	/// <summary>
	/// Subscribing here and removing in OnDisable keeps a disabled or destroyed instance from
	/// getting alert callbacks.
	/// </summary>
	void OnEnable ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent += alertCancelled;
	}

	void OnDisable ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent -= alertCancelled;
	}
	
	void Awake ()
	{
		Init();
	}
	
	public void fireGameStartEvent ()
	{
		if (gameStartEvent != null)
			gameStartEvent();
	}
	
	public void fireGameEndEvent ()
	{
		if (gameEndEvent != null)
			gameEndEvent();
	}
	
	private bool masterPause;
	
	void Update ()
	{
		// On Android the back button arrives as Escape. The master pause is set before the alert
		// opens and is cleared by whichever alert callback follows.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			masterGamePauseOn();
			EtceteraAndroid.showAlert(langManager.instance.getText("button", "quitAlart", "title"), langManager.instance.getText("button", "quitAlart", "msg")
										, langManager.instance.getText("button", "quitAlart", "button1"), langManager.instance.getText("button", "quitAlart", "button2"));
		}
	}
	
	private void alertButtonClicked (string button)
	{
		masterGamePauseOff();

		// The clicked button is matched by its label, so button1 and button2 need different
		// localized texts; only button1 quits.
		if (button == langManager.instance.getText("button", "quitAlart", "button1"))
		{
			Application.Quit();
		}
	}

	private void alertCancelled ()
	{
		masterGamePauseOff();
	}
	
	public GameStatus getGameStatus ()
	{
		return gameStatus;
	}
	
	public void setGameStatus (GameStatus gStatus)
	{
		gameStatus = gStatus;
	}
	
	public override void Init ()
	{
		// AwakeBegin runs before the initialized check, so it is called on every Init, while
		// AwakeEnd is reached only on the first.
		DiagnosticManager.AwakeBegin(this);
		
		if (initialized)
			return;
		initialized = true;
		
		appVersion.eValue = Preferences.instance.appVersion;
		// int.Parse throws FormatException if the preference text is not a whole number;
		// initialized is already true by then, so Init will not run again.
		appVersionCheck.eValue = int.Parse(Preferences.instance.appVersionCheck);
		
		lodInfo.init();
		
		Shader.WarmupAllShaders();
		
		// Both tags must exist in the scene or this throws a NullReferenceException. At start only
		// the intro camera renders.
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
		introCamera = GameObject.FindGameObjectWithTag("introCamera").camera;
		
		mainCamera.enabled = false;
		introCamera.enabled = true;
		
		cGlobals.hideActivityView();
		
		inGameMenuType = Resources.Load("GUI/InGameOptions_GUI") as GameObject;
		
		// Keeps the device screen from dimming while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		jSawGlobals = GameObject.FindGameObjectWithTag("jigSawGlobals");
	
		DiagnosticManager.AwakeEnd(this);
	}

	public int getAppVersion ()
	{
		// The version is held in two separate containers; if they disagree, an analytics event is
		// logged and -1 is returned instead of either value.
		if (appVersion.eValue == appVersionCheck.eValue)
			return appVersion.eValue;
		
		cFlurryManager.instance.logEvent("Version_Manipulation", false);
		return -1;
	}
	
	public void setGameFake (int index)
	{
		// Once called, isGameFaked stays true even for index 0, because gameFaked is set whatever
		// fakeCode becomes.
		gameFaked = true;
		fakeCode = index.ToString();
	}
	
	public bool isGameFaked ()
	{
		if (gameFaked || fakeCode != "0")
			return true;
		return false;
	}
	
	public string getFakeCode ()
	{
		return fakeCode;
	}
	
	public void addDebugString (string txt)
	{
	}
	
	private int progressFakeTime;
	/// <summary>
	/// Lowers every progress threshold in addPlayTime by this many minutes.
	/// </summary>
	public void setProgressFakeTime (int val)
	{
		progressFakeTime = val;
	}
	
	public void resetScoreValues ()
	{
		// Clears these counters and play time, then asks the jigsaw globals object to reset its
		// own score values; the mode flags and the precision count keep their values.
		cleanModeCount.eValue = 0;
		flexModeCount.eValue = 0;
		
		playTime.eValue = 0;
		
		progressLevel = 0;
		
		jSawGlobals.SendMessage("resetScoreValues");
	}
	
	public void resetObject ()
	{
		// Unlike resetScoreValues, this also turns all three modes off and clears the precision
		// count, and it sends no message to the jigsaw object.
		cleanModeCount.eValue = 0;
		flexModeCount.eValue = 0;
		
		playTime.eValue = 0;
		
		cleanMode = false;
		
		flexMode = false;
		
		precisionControlMode = false;
		precisionControlModeCount.eValue = 0;
		
		progressLevel = 0;
	}
	
	public bool isGamePause ()
	{
		return gamePause;
	}
	
	public bool isMasterGamePause ()
	{
		return masterPause;
	}
	
	public void gamePauseOn ()
	{
		gamePause = true;
		if (pauseOnEvent != null)
			pauseOnEvent();
	}
	
	public void gamePauseOff ()
	{
		gamePause = false;
		if (pauseOffEvent != null)
			pauseOffEvent();
	}
	
	public void masterGamePauseOn ()
	{
		// Raises no event; code that cares polls isMasterGamePause.
		masterPause = true;
	}
	
	public void masterGamePauseOff ()
	{
		masterPause = false;
	}
	
	public bool isMovePause ()
	{
		return movePause;
	}
	
	public void movePauseOn ()
	{
		movePause = true;
	}
	
	public void movePauseOff ()
	{
		movePause = false;
	}

	public void activateCleanMode ()
	{
		cleanMode = true;
		// Each activation adds 12 to this count, while flex and precision modes add 1.
		cleanModeCount.eValue += 12;
	}
	
	public void deactivateCleanMode ()
	{
		cleanMode = false;
	}
	
	public bool isCleanModeActive ()
	{
		return cleanMode;
	}
	
	public int getCleanModeCount ()
	{
		return cleanModeCount.eValue;
	}
	
	public void activateFlexMode ()
	{
		flexMode = true;
		flexModeCount.eValue++;
	}
	
	public void deactivateFlexMode ()
	{
		flexMode = false;
	}
	
	public bool isFlexModeActive ()
	{
		return flexMode;
	}
	
	public int getFlexModeCount ()
	{
		return flexModeCount.eValue;
	}

	public void activatePrecisionControlMode ()
	{
		precisionControlMode = true;
		precisionControlModeCount.eValue++;
	}
	
	public void deactivatePrecisionControlMode ()
	{
		precisionControlMode = false;
	}
	
	public bool isPrecisionControlModeActive ()
	{
		return precisionControlMode;
	}
	
	public int getPrecisionControlModeCount ()
	{
		return precisionControlModeCount.eValue;
	}

	public void addPlayTime ()
	{
		// Adds the last frame's duration in seconds. The checks run from lowest to highest
		// threshold, so the highest one passed wins: with progressFakeTime 0, 130 s gives level 1
		// and 250 s level 2; with 1, 190 s already gives level 2. Past the last threshold the
		// level stays at 4 and only drops through a reset.
		playTime.eValue += Time.deltaTime;
		
		if (playTime.eValue > 60 * (2-progressFakeTime))
			progressLevel = 1;
		if (playTime.eValue > 60 * (4-progressFakeTime))
			progressLevel = 2;
		if (playTime.eValue > 60 * (6-progressFakeTime))
			progressLevel = 3;
		if (playTime.eValue > 60 * (8-progressFakeTime))
			progressLevel = 4;
	}
	
	public float getPlayTime ()
	{
		return playTime.eValue;
	}
	
	public int getProgressLevel ()
	{
		return progressLevel;
	}
	
	public void restart ()
	{
		// Sound and game data are saved before reloadLevel replaces the scene; setting startFast
		// is the only step that differs from loadMainMenu.
		if (gameEndByUserEvent != null)
			gameEndByUserEvent();
		
		if(SoundVolumeManager.instance)
			SoundVolumeManager.instance.saveValues();
		
		jSawGlobals.SendMessage("saveGame", false);
		
		PlayerPrefs.SetInt("startFast", 1);
		
		cGlobals.instance.reloadLevel();
	}
	
	public void loadMainMenu ()
	{
		// Same sequence as restart, without setting startFast.
		if (gameEndByUserEvent != null)
			gameEndByUserEvent();
		
		if(SoundVolumeManager.instance)
			SoundVolumeManager.instance.saveValues();
		
		jSawGlobals.SendMessage("saveGame", false);
		
		cGlobals.instance.reloadLevel();
	}
	
	public void loadInGameMenu ()
	{
		// Pauses through gamePauseOn, so pauseOnEvent fires, then hides the HUD.
		gamePauseOn();
		GUIManager.instance.hideGUI("hud");
	}
	
	public void resumeGame ()
	{
		// Saves volumes, destroys the menu object if one was assigned to inGameMenu and shows the
		// HUD; the game stays paused until endPause is called.
		if(SoundVolumeManager.instance)
			SoundVolumeManager.instance.saveValues();
		
		if (inGameMenu)
			Destroy(inGameMenu);
		
		GUIManager.instance.showGUI("hud");
	}
	
	public void endPause ()
	{
        // Clears gamePause and raises pauseOffEvent.
        gamePauseOff();
	}
	
	/// <summary>
	/// Set only by setGameFake and read by isGameFaked.
	/// </summary>
	private bool gameFaked;
}
