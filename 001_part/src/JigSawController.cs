/*
 * Drives the player's saw through an endless, procedurally built level. Each frame it reads tilt
 * input (keyboard in the macOS editor), then moves and rotates targetTransform along the current
 * part's spline, using the movement routine chosen by GamePlayMode. Pickups reported through
 * triggerEntered start coroutines that pause movement, swap mesh, collider, camera and particles,
 * and then set the new mode. checkTimers in FixedUpdate advances the mode timers and starts the
 * matching deactivation when one finishes. Score, life drain and spline colouring all come from
 * the distance computed in calculateNearestPointToSpline, which also advances level parts. Speed,
 * time scale, life and collision counts are compared with expected values, and mismatches are
 * reported through setGameFake with codes 0 to 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// speed, targetTransform and UpdatePosition come from SimpleMover. Most movement routines here set
/// the rotation first and then call UpdatePosition.
/// </summary>
public class JigSawController : SimpleMover {

    //GAMETESTTYMPE
    SaveInt speedRatio = new SaveInt(65);

    //SETTINGS
    public Transform mainCamTransform;
    public Transform topTransform;
    public GameObject precCol;
    public GameObject animObject;
    public GameObject meshGlowObject;
    public GameObject presentationObject;
    public GameObject introSceneParticles;
    public Animation camZoomToStartAnim;
    public GameObject mainWood_GUI;
    public autoPingPongY pingPong;
    bool presentationOn;
    public AnimationManager animManager;
    public AnimationManager meshAnimManager;
    public Transform handler;
    public GameObject jigSawMeshObject;
    public GameObject flexMeshObject;
    public GameObject tubeObject;
    public GameObject sawObject;
    public SphereCollider playerMainCollider;
    public float flexSpeed = 2f;
    /// <summary>
    /// Speed multiplier from 0 to 1. setSoftLaunch sets it to 0 and setSpeed adds deltaTime each
    /// frame, so speed eases back in over one second after a mode change or reset.
    /// </summary>
    SaveFloat softLaunch = new SaveFloat();
    /// <summary>
    /// Base speed without jump or flex bonus. It rises in setSpeed outside the tutorial, gains 2
    /// per frame while W is held in the editor, and is set to speedAfterHeadStart when a head start
    /// ends.
    /// </summary>
    SaveFloat forwardSpeed = new SaveFloat(1.55f);
    SaveFloat finalSpeed = new SaveFloat();
    /// <summary>
    /// Caps speed in setSpeed and the expected speed in checkSpeedForManipulation. The head start
    /// bypasses it because calculateHeadStartMove writes 12 directly.
    /// </summary>
    SaveFloat maxSpeed = new SaveFloat(5.2f);
    SaveFloat jumpSpeed = new SaveFloat();
    /// <summary>
    /// Distance from the spline at which the score per step falls to zero and the line colour fades
    /// fully to the bad end; see setScore.
    /// </summary>
    public float scoreDistanceThreshold = 1f;
    public float cleanModeMagnetStrength = 1f;
    SaveFloat speedAfterHeadStart = new SaveFloat(3f);
    /// <summary>
    /// Seconds of non-tutorial movement counted in setSpeed. It is reset to 0 when a head start
    /// ends, so the speed checks measure from the new start speed.
    /// </summary>
    float speedCheckTime = 0f;
    public int diffLevelThreshold;
    public int sectionThreshold;
    public float summonItemAfterDuration;
    public float summonItemTime;
    /// <summary>
    /// Raised by two per summon in setScore; the trigger after it reaches 6 switches to preparing
    /// precision mode instead.
    /// </summary>
    int summonItemCount = 0;
	public enum GamePlayMode { NORMAL, FLEX, RESET, HEADSTART, PAUSE, END, PRECISIONCONTROL, ENDPRECISIONCONTROL }
    /// <summary>
    /// Starts as NORMAL, the enum's first member, which is the mode used once startGame runs.
    /// </summary>
    GamePlayMode gamePlayMode;

	/// <summary>
	/// Set in Start so other scripts can reach the controller without a lookup.
	/// </summary>
	public static JigSawController instance;
	
	//PrecisionController
	public int precModeHudStartingSeconds;
	public int precModMinusPerRound;
	float cleanModeScore = 999;
	float flexModeScore = 999;
	public int cleanModeScoreTarget;
	public int flexModeScoreTarget;
	
    //BacicPlayerControl
    public float inputThreshold;
    public float rotSpeed;
    public int inputInterpolationSamples;
    public Material shapeMaterial;
    public Color shapeColorGood;
    public Color shapeColorBad;
    public ParticleSystem pSystemDeco;
    public ParticleSystem pSystemDust;
    public ParticleSystem pSystemStars;
    public ParticleSystem pSystemDustBack;
    public ParticleController pSystemTransform;
    public ParticleController pSystemTransformStripes;
    float dustEmissionTimer;
    public float emitDustAfter;
    public float dustEmissionAddSpeed;
    public float minDustEmissionRate;
    public float maxDustEmissionRate;
    public Color goodColor;
    public Color midColor;
    public Color badColor;
    bool emitDust;
    float dustEmissionRate;
    /// <summary>
    /// Created on the current spline by getShapeFromProcPart, so it is replaced every time a new
    /// part is taken.
    /// </summary>
    ColorManager shapeLineColorManager;
    GameObject procPart;
    /// <summary>
    /// Spline of the current level part; it is the target of every nearest-point query.
    /// </summary>
    MegaShape shape;
	/// <summary>
	/// True only during the first 0.5 s of actPrecisionControlMode, while Update turns the saw to
	/// face straight forward.
	/// </summary>
	bool prePrec = false;
	
	//COLLISIONDETECTION
	bool jump = false;
	/// <summary>
	/// Set when the saw falls into a hole. It stops steering in normalMove, makes Update tip the
	/// saw downward, and blocks precision pickups.
	/// </summary>
	public bool hole = false;
	/// <summary>
	/// Set by endGameAnimation; from then on Update forces END mode every frame.
	/// </summary>
	bool end = false;
	SaveInt woodPartCount = new SaveInt();
    /// <summary>
    /// Progress 0 means no jump is running, and a jump may only start then. setSpeed resets it once
    /// progress reaches 1.
    /// </summary>
    public ValueTransform jumpTranslation;
    /// <summary>
    /// Drives the main camera's z position. Modes start it with +1 on entry and -1 on exit, and the
    /// adaptMainCamera methods apply it while it is auto-updating.
    /// </summary>
    public ValueTransform camBackTranslation;
    public ValueTransform camFOVTranslation;
    public ValueTransform magnetMovePowerTranslation;
	/// <summary>
	/// Set by setScore after enough summons. The next loadNextPart then switches to the precision
	/// section, and actPrecisionControlMode clears it.
	/// </summary>
	bool initializePrecisionMode = false;
    float magnetMovePower = 1f;
    public ValueTransform jigSawScaleFake;
    /// <summary>
    /// Play-time limit for section 0. Once getPlayTime exceeds it, loadNextPart loads the end part;
    /// useTestValues sets it to 0.
    /// </summary>
    SaveInt gamePlayTime = new SaveInt(360);
	/// <summary>
	/// True for 3 seconds after a head start ends; during that time holes do not kill.
	/// </summary>
	bool afterHeadStart = false;

	//SOUND
    public SoundManager jigSawBasicSound;
    public SoundManager jigSawSubSound;
    public SoundManager jigSawHitEnemy;
    public SoundManager clickAndCLeanSound;
    public SoundManager enemyVsCncSound;
    public SoundManager plingSound;
    public SoundManager breathSound;
    public SoundManager coughing;
    public SoundManager coinSound;
    public SoundManager flexAct;

    public float basicSawSoundMin;
    public float basicSawSoundMax;
    public float sawSoundMin;
    public float sawSoundMax;
    
	/// <summary>
	/// Decides from the spline distance when calculateNearestPointToSpline should load the next
	/// part.
	/// </summary>
	TimeSpanEvaluation timeSpanEval_nearestPointOnSpline;
    Vector3 nearestPointOnSpline;
	Vector3 vectorToNearestPointOnSpline;
	float	distanceToNearestPointOnSpline;
	Vector3 tangentOnNearestPointOnSpline;
    /// <summary>
    /// Region where a touch or mouse press may start a jump. Unity screen positions start at the
    /// bottom left, so it covers all but the top eighth of the screen.
    /// </summary>
    Rect touchRect;
    MeshTrailExtruder cutLine;
    bool godMode = false;
    int checkSpeedIndex = 0;
    bool audioWasPlaying;
    /// <summary>
    /// Position after the last movement step, shifted back 0.002 on z; autoRotationForward reads
    /// it.
    /// </summary>
    Vector3 lastMainTransformPos = new Vector3();
	
	//FLEXMODE
	Vector3 flexBounceDirection;
    public GameObject flexMesh;
    /// <summary>
    /// Set once the end part has been queued. After that, loadNextPart only refreshes the shape
    /// from part 1.
    /// </summary>
    bool lockPartLoad = false;

	//PRECMODE
	float bendDirection;
	float bendDirectionTarget;
    bool precEndSet = false;
    public GameObject precModeInit;
    public GameObject precModeHint;
    GameObject precHintInstance;
	
	//STRAFE
	float rotateDirection;
	float rotateDirectionTarget;
	float strafeDirection;
	float strafeDirectionTarget;
	/// <summary>
	/// Sample buffer whose average smooths tilt or key input before it is lerped.
	/// </summary>
	Interpolator floatInterpolator;
    
	bool playerIsHurt;
	bool playerLifeCheck;
	bool playerLifeCheckDelayed;
	bool playerIsKilled;
	bool resetEnding;
    /// <summary>
    /// Local start position that resetObject restores.
    /// </summary>
    Vector3 basePosition;
	/// <summary>
	/// Cycles 0, 1, 2 to choose which special object the next summon asks for.
	/// </summary>
	int specialItemVariation = 0;
	
	/// <summary>
	/// Start leaves the game in the presentation state with movement paused. Play begins either at
	/// once through restartGame, when the startFast preference is 1, or later through prepareGame.
	/// </summary>
	void Start() {
		instance = this;
		timeSpanEval_nearestPointOnSpline = new TimeSpanEvaluation();

        //GAMESTART
        Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.PREPARING);
        mainWood_GUI.SetActive(false);
		// Stored before anything moves so resetObject returns here.
		basePosition = transform.localPosition;
		// Keeps Update movement and FixedUpdate timers idle until startGame calls movePauseOff.
		Singleton<GameGlobals>.instance.movePauseOn();
		deactivate ();
		precCol.SetActive(false);
		GUIManager.instance.hideGUI("hud");
		presentationOn = true;
		// getShapeFromProcPart must run before fadeByValue, because it creates
		// shapeLineColorManager.
		procPart = Singleton<ProcLevelManager>.instance.getPart(0);
		getShapeFromProcPart();
		shapeLineColorManager.fadeByValue(1);
		floatInterpolator = new Interpolator();
		// Sized once here; mode changes only clear the buffer, so the sample count stays fixed for
		// the session.
		floatInterpolator.createFloatArray(inputInterpolationSamples);
		dustEmissionRate = minDustEmissionRate;
		
		//INITMODE
        hideTube();
        hideParticles();
        // Excludes the top eighth of the screen from jumping; for a 1280-high screen, touches
        // above y 1120 are ignored.
        float touchRectY = Screen.height - Screen.height / 8f;
        touchRect = new Rect(0, 0, Screen.width, touchRectY);
        cutLine = (MeshTrailExtruder)GetComponent("MeshTrailExtruder");
        cutLine.ignoreSegmentLength = true;
        Hud.instance.hideClickAndCleanBar();
        Hud.instance.hideFlexBar();
		Hud.instance.hidePrecisionControlBar();
        
        showJigSaw();

        //MISC
        setSoftLaunch();
        // A stored 1 means a quick restart was requested. It is cleared before restarting, so the
        // next launch shows the menu again.
        int imdiaStarted = PlayerPrefs.GetInt("startFast",0);
        if(imdiaStarted == 1)
        {
            PlayerPrefs.SetInt("startFast",0);
            restartGame();
        }
        else
        {
            Singleton<DownloadManager>.instance.updateAllData();
            // The rate box receives this object and the name masterActMainMenu. While it shows,
            // the main menu is deactivated and the update prompt is not checked.
            bool isRateBoxActive = Singleton<RateManager>.instance.showRateBox(gameObject,"masterActMainMenu");
            if(isRateBoxActive)
            {
                masterDeactMainMenu();
            }
            else if(Singleton<AskForUpdateManager>.instance.askForUpdateNecessary())
            {
                //ACT ASKFORUPDATE
                Singleton<AskForUpdateManager>.instance.askForUpdate();
            }            
        }
        // Smaller dust particles are used when the device reports it is fill-rate bound.
        if(lodInfo.isFillRateBound())
        {
            pSystemDust.startSize = 0.1f;
        }
	}
    /// <summary>
    /// BroadcastMessage without a required receiver, so children of the mainGUI object that lack
    /// the method are skipped silently.
    /// </summary>
    private void masterDeactMainMenu() {
        GameObject.FindGameObjectWithTag("mainGUI").BroadcastMessage("MasterDeactivate", SendMessageOptions.DontRequireReceiver);
    }

    public void masterActMainMenu() {
        GameObject.FindGameObjectWithTag("mainGUI").BroadcastMessage("MasterActivate", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// Only the local position is restored; rotation, scale and mode are left as they are.
    /// </summary>
    public void resetObject () {
    	transform.localPosition = basePosition;
    }
    
    /// <summary>
    /// Subscriptions are paired with OnDisable so a disabled controller stops reacting to pause
    /// events.
    /// </summary>
    void OnEnable() {
    	GameGlobals.pauseOnEvent += onGamePauseOn;
    	GameGlobals.pauseOffEvent += onGamePauseOff;
    }

    void OnDisable() {
 	   GameGlobals.pauseOnEvent -= onGamePauseOn;
 	   GameGlobals.pauseOffEvent -= onGamePauseOff;
    }
    
	/// <summary>
	/// Update handles the intro scale, the GUI switch, fake checks and per-frame movement. Timers
	/// and score run separately in FixedUpdate.
	/// </summary>
	void Update () {
		// Only while the scale is above 1 is it driven from jigSawScaleFake, which prepareGame
		// starts. restartGame sets the scale to 1 directly.
		if(targetTransform.localScale.x > 1f) {
			targetTransform.localScale = Vector3.one*jigSawScaleFake.getLinearValue();
		}
		// Forcing END every frame keeps later writes to gamePlayMode, for example from a mode
		// coroutine, from moving the saw after the finish.
		if(end) {
			gamePlayMode = GamePlayMode.END;
		}
		
		//HUDSETTINGS
        if (Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.RUNNING || Singleton<GameGlobals>.instance.getGameStatus() == GameGlobals.GameStatus.PREPARING)
        {
            // The wood menu GUI shows only when the game is neither running nor preparing; both
            // branches check the current state to avoid calling SetActive every frame.
            if ( mainWood_GUI.activeSelf )
            {
            	mainWood_GUI.SetActive(false);
            }
        }
        else
        {
            if ( !mainWood_GUI.activeSelf )
            {
            	mainWood_GUI.SetActive(true);
            }
        }
        // Runs before the master-pause return, so the time-scale check also runs while
        // master-paused.
        checkForFake();
        //CONTROLFLOW
        if(Singleton<GameGlobals>.instance.isMasterGamePause()) {
        return;
        }
        //PRESENTATION
        if ( presentationOn )
        {
            // Editor shortcut: W starts the game. prepareGame clears presentationOn before its
            // first yield, so holding the key starts it only once.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                if (Input.GetKey(KeyCode.W))
                {
                    StartCoroutine ( prepareGame() );
                }
            }
        }
		
		if( !Singleton<GameGlobals>.instance.isGamePause() ) {
			// Runs even while movement is paused, so camera moves started by mode coroutines
			// continue during their pauses.
			adaptMainCameraByHeadStartMode();
			if( !Singleton<GameGlobals>.instance.isMovePause() ) {
				if(godMode) {
					Singleton<JigSawGlobals>.instance.godModeTime.eValue += Time.deltaTime;
				}
				switch (gamePlayMode) {
					case GamePlayMode.NORMAL:
						normalMove();
						break;
					case GamePlayMode.FLEX:
						flexMove();
						break;
					case GamePlayMode.PRECISIONCONTROL:
						precisionControlMove();
						break;
					case GamePlayMode.ENDPRECISIONCONTROL:
						endPrecisionControlMove();
						break;
					case GamePlayMode.RESET:
						resetMove();
						break;
					case GamePlayMode.HEADSTART:
						headStartMove();
						break;
					case GamePlayMode.PAUSE:
						break;
					// targetTransform is parented to sawEndPoint here. Its local x and z are
					// pulled to zero while it turns to face left, and the camera's TweenRotation
					// is switched on.
					case GamePlayMode.END:
						targetTransform.alignToZeroX(3f);
						targetTransform.alignToZeroZ(3f);
						targetTransform.rotation = hlpManager.rotation.sphericalRotation(targetTransform.forward, Vector3.left, 3f, Vector3.up);
						((TweenRotation)mainCamTransform.GetComponent("TweenRotation")).enabled = true;
						break;
				}
				// Applied after every mode, so every movement routine ends with local x inside
				// ±2.5.
				clampPosition();
				lastMainTransformPos = targetTransform.position;
				// With the 0.002 offset, a saw that did not move still gives autoRotationForward
				// the vector (0, 0, 0.002), which normalizes to forward instead of zero.
				lastMainTransformPos.z -= 0.002f;
			}
		}
		
		//magnetMove power on precMode
        if (Singleton<GameGlobals>.instance.isPrecisionControlModeActive())
        {
            magnetMovePower = magnetMovePowerTranslation.getMappedValueFromCurve();
        }
		// Runs outside the movement pauses, so these turns continue while a mode coroutine has
		// paused movement.
		if(prePrec) {
			targetTransform.rotation = hlpManager.rotation.sphericalRotation(targetTransform.forward, Vector3.forward, 3f, Vector3.up);
		}
		if(hole) {
			targetTransform.rotation = hlpManager.rotation.sphericalRotation(targetTransform.forward, Vector3.down*0.8f, 2.8f, Vector3.up);
		}
	}

	/// <summary>
	/// Timers and score run at the fixed step. Inside FixedUpdate, Unity's Time.deltaTime is the
	/// fixed step, so the score per second depends on the physics rate.
	/// </summary>
	void FixedUpdate() {
		if(Singleton<GameGlobals>.instance.isMasterGamePause()) {
		return;
		}
		if( !Singleton<GameGlobals>.instance.isMovePause() && !Singleton<GameGlobals>.instance.isGamePause()) { 
			checkTimers();
			setScore();

            // Total obstacle collisions equal god-mode collisions only if every counted hit was
            // absorbed by god mode. Head-start hits return before being counted.
            if (
                    Singleton<AchievementManager>.instance.isAchievementActive("scoreWithoutDamage")
                    && Singleton<JigSawGlobals>.instance.getScore() >= Singleton<AchievementManager>.instance.getAchievement("scoreWithoutDamage").endValue
                    && Singleton<JigSawGlobals>.instance.totalObstacleCollision.eValue == Singleton<JigSawGlobals>.instance.godModeObstacleCollision.eValue
                )
            {
                Singleton<AchievementManager>.instance.setCurrentValue("scoreWithoutDamage", Singleton<AchievementManager>.instance.getAchievement("scoreWithoutDamage").endValue);
            }
		}
	}
	
	/// <summary>
	/// Each check logs its event only when no fake flag is set yet, so only the first detected
	/// mismatch is logged, while setGameFake is called on every detection.
	/// </summary>
	void checkForFake() {
	    if (playerLifeCheck) {
	            // Delayed by one frame after a hit. hurtByObstacle subtracts 0.5, so a life value
	            // still above 0.51 one frame later is stored and flagged with code 0.
	            if(playerLifeCheckDelayed) {
	                if (Singleton<JigSawGlobals>.instance.getLifeStatus() > 0.51f)
	                {
	                    Singleton<JigSawGlobals>.instance.lifeStatusAfterCollision = Singleton<JigSawGlobals>.instance.getLifeStatus();
	                    if (!Singleton<GameGlobals>.instance.isGameFaked())
	                    {
	                        Singleton<cFlurryManager>.instance.logEvent("LifeStatus_Manipulation", false);
	                    }
	                    Singleton<GameGlobals>.instance.setGameFake(0);
	                }
	                playerLifeCheckDelayed = false;
	                playerLifeCheck = false;
	            } else {
	                playerLifeCheckDelayed = true; 
	            }
	    }
	    
	    //TIMESCALE
	    if (Time.timeScale < 0.95f || Time.timeScale > 1.05f)
	    {
	        if (!Singleton<GameGlobals>.instance.isGameFaked())
	        {
	            Singleton<cFlurryManager>.instance.logEvent("TimeScale_Manipulation", false);
	        }
	        Singleton<GameGlobals>.instance.setGameFake(1);
	    }
	        
	    //SPEED
	    if( !Singleton<TutorialManager>.instance.tutorialOn && softLaunch.eValue > 0.999f && gamePlayMode == GamePlayMode.NORMAL && jumpSpeed.eValue < 0.01f ) {
	      // Seven checks, at 60, 100, 200, 300, 400, 600 and 800 seconds. checkSpeedIndex advances
	      // after each, so each fires once and in order, and none run after the seventh.
	      if( speedCheckTime > 60f && checkSpeedIndex == 0 ) {
	          checkSpeedForManipulation();
	      }
	      if (speedCheckTime > 100f && checkSpeedIndex == 1)
	      {
	          checkSpeedForManipulation();
	      }
	      if (speedCheckTime > 200f && checkSpeedIndex == 2)
	      {
	          checkSpeedForManipulation();
	      }
	      if (speedCheckTime > 300f && checkSpeedIndex == 3)
	      {
	          checkSpeedForManipulation();
	      }
	      if (speedCheckTime > 400f && checkSpeedIndex == 4)
	      {
	          checkSpeedForManipulation();
	      }
	      if (speedCheckTime > 600f && checkSpeedIndex == 5)
	      {
	          checkSpeedForManipulation();
	      }
	      if (speedCheckTime > 800f && checkSpeedIndex == 6)
	      {
	          checkSpeedForManipulation();
	      }
    	}
	}
	
	/// <summary>
	/// Compares the current speed with the speed setSpeed should have reached after speedCheckTime
	/// seconds and increments checkSpeedIndex.
	/// </summary>
	void checkSpeedForManipulation() {
          float speedTolerance = 0.25f;
          float startSpeed = 1.55f;
          float assumedSpeed = 0f;
          // After a head start, speedCheckTime restarts at 0 and forwardSpeed restarts at
          // speedAfterHeadStart, so the expectation uses that start instead.
          if(Singleton<JigSawGlobals>.instance.headStartUsed.eValue >= 1)
          {
              startSpeed = speedAfterHeadStart.eValue;
          }
          // Expected speed after speedCheckTime seconds: the start speed plus the per-second gain
          // from setSpeed, less a 0.25 tolerance. With a ratio of 65, a start of 1.55 and 130 s,
          // that is 1.55 + 2 - 0.25 = 3.3, and a current speed below it is flagged. The speed
          // never passes maxSpeed, so neither does the expectation.
          assumedSpeed = 1f/speedRatio.eValue;
          assumedSpeed *= speedCheckTime;
          assumedSpeed += startSpeed;
          assumedSpeed = Mathf.Min(assumedSpeed, maxSpeed.eValue);
          assumedSpeed -= speedTolerance;
          // Flag code 2.
          if ( speed.eValue < assumedSpeed ) {
          	  if (!Singleton<GameGlobals>.instance.isGameFaked())
              {
              	  Singleton<cFlurryManager>.instance.logEvent("Speed_Manipulation", false);
              }
              Singleton<GameGlobals>.instance.setGameFake(2);
          }
          checkSpeedIndex++;
	}
	
	//GAMEPLAYMODE
	public GamePlayMode getGamePlayMode () {
		return gamePlayMode;
	}
	/// <summary>
	/// StopCoroutine by name cancels a pending deactGodModeDelayed started by name, so an older 0.5
	/// s timer cannot end a newer god-mode period early.
	/// </summary>
	void activateGodMode() {
		StopCoroutine("deactGodModeDelayed");
		godMode = true;
	}
	/// <summary>
	/// Always started by name, so activateGodMode can stop it.
	/// </summary>
	IEnumerator deactGodModeDelayed() {
		yield return new WaitForSeconds(0.5f);
		godMode = false;
	}
	void showJigSaw() {
        jigSawMeshObject.SetActive(true);
        flexMeshObject.SetActive(false);
	}
	void showFlex() {
        jigSawMeshObject.SetActive(false);
        flexMeshObject.SetActive(true);
	}
    /// <summary>
    /// Resetting the rate and timer makes setDustEmission wait emitDustAfter again before dust
    /// reappears, starting from the minimum rate.
    /// </summary>
    void disableDustEmission() {
        pSystemDeco.enableEmission = false;
        pSystemDust.enableEmission = false;
        dustEmissionRate = minDustEmissionRate;
        dustEmissionTimer = 0f;
    }
    void enableDustEmission() {
        pSystemDeco.enableEmission = true;
        pSystemDust.enableEmission = true;
    }
    /// <summary>
    /// Called from outside. In the precision modes the mode is left as it is and god mode is
    /// cleared; otherwise RESET pulls the saw back to the spline under god mode.
    /// </summary>
    public void initResetMove () {
    	playerIsKilled = false;
    	resetEnding = false;
    	// The cut trail stops and is cleared, so no segment spans the jump back to the spline.
    	cutLine.createOnUpdate = false;
    	cutLine.destroySegments();
    	if(gamePlayMode == GamePlayMode.PRECISIONCONTROL || gamePlayMode == GamePlayMode.ENDPRECISIONCONTROL) {
    		destroyNearbyEnemies();
    		setSoftLaunch();
    		godMode = false;
    	}
    	else
    	{
    		gamePlayMode = GamePlayMode.RESET;
    		activateGodMode();
    		destroyNearbyEnemies();
    	}
    }
    /// <summary>
    /// Every path back to NORMAL through here also ends clean mode, because deactCleanMode runs
    /// first.
    /// </summary>
    public void initNormalMove () {
    	deactCleanMode();
        gamePlayMode = GamePlayMode.NORMAL;
        cutLine.createOnUpdate = true;
        floatInterpolator.clearFloatArray();
        // Makes the trail use a tiny segment length for the first second, so it restarts densely
        // right at the saw.
        StartCoroutine ( ignoreSegmentLength_Deact() );
    }
    /// <summary>
    /// checkTimers advances the headStartMode timer only while in HEADSTART and calls
    /// deactHeadStartMode when it finishes.
    /// </summary>
    public void actHeadStartMode () {
        Singleton<GameGlobals>.instance.setProgressFakeTime(1);
    	animManager.playAnimation("headStartMoveUp");
    	gamePlayMode = GamePlayMode.HEADSTART;
    	// +1 moves the camera back and widens the field of view; deactHeadStartMode runs both with
    	// -1.
    	camBackTranslation.startAutoUpdate(1);
        camFOVTranslation.startAutoUpdate(1);
    	activateGodMode();
    	cutLine.createOnUpdate = false;
    	cutLine.destroySegments();
    	floatInterpolator.clearFloatArray();
        Singleton<AchievementManager>.instance.addCount("useHeadstart");
    }
    /// <summary>
    /// Resuming at speedAfterHeadStart with speedCheckTime 0 keeps the speed checks consistent with
    /// the new start.
    /// </summary>
    public void deactHeadStartMode () {
    	afterHeadStart = true;
    	forwardSpeed.eValue = speedAfterHeadStart.eValue;
    	speedCheckTime = 0f;
    	animManager.playAnimation("headStartMoveDown");
    	camBackTranslation.startAutoUpdate(-1);
    	camFOVTranslation.startAutoUpdate(-1);
    	Singleton<CraneController>.instance.hideCrane();
    	destroyNearbyEnemies();
    	// initNormalMove sets NORMAL and also ends clean mode.
    	initNormalMove();
    	targetTransform.setY(0);
	    // God mode is renewed and then ends 0.5 s later through the delayed coroutine.
	    activateGodMode();
	    StartCoroutine("deactGodModeDelayed");
	    // Keeps afterHeadStart true for 3 seconds, and triggerEntered ignores holes during that
	    // time.
	    StartCoroutine("deactAfterHeadStart");
    }
    IEnumerator deactAfterHeadStart () {
    	yield return new WaitForSeconds(3f);
    	afterHeadStart = false;
    }
    /// <summary>
    /// Started by triggerEntered after GameGlobals has switched clean mode on. Movement is paused
    /// for 0.625 + 0.625 + 0.25 = 1.5 s while the tube, saw and sounds appear. checkTimers later
    /// ends the mode through deactCleanMode.
    /// </summary>
    public IEnumerator actCleanMode () {
		cutLine.destroySegments();
		Resources.UnloadUnusedAssets();
        activateGodMode();
        showJigSaw();
        Singleton<AchievementManager>.instance.addCount("collectGas4");
        Singleton<AchievementManager>.instance.addCount("collectGas11");

    	// Dust is switched off and the mode forced to NORMAL while paused, so movement resumes in
    	// normal steering.
    	Singleton<GameGlobals>.instance.movePauseOn();
    	disableDustEmission();
    	gamePlayMode = GamePlayMode.NORMAL;

    	meshAnimManager.playAnimation("reload");
		showTube();
		showSaw();
    	Vector3 posOffset = new Vector3(0f, 1f, 0f);
    	Instantiate(Singleton<JigSawGlobals>.instance.heartType, targetTransform.position + posOffset, Quaternion.identity);
    	plingSound.playSound("cncPling");
    	breathSound.playSound("breathSound");
    	yield return new WaitForSeconds (0.625f);
    	clickAndCLeanSound.playSound(Singleton<JigSawGlobals>.instance.getCcSound());
        // The basic saw sound drops to its minimum for clean mode; deactCleanMode raises it to
        // basicSawSoundMax.
        jigSawBasicSound.audioSource.audio.volume = basicSawSoundMin;
    	yield return new WaitForSeconds (0.625f);
		// Half a life point is added 1.25 s into the sequence, before movement resumes.
		Singleton<JigSawGlobals>.instance.addLifeStatus(0.5f);
    	pSystemDustBack.enableEmission = true;
		yield return new WaitForSeconds (0.25f);
		camBackTranslation.startAutoUpdate(1);    	
		Singleton<GameGlobals>.instance.movePauseOff();
		Hud.instance.showClickAndCleanBar();
	}
	/// <summary>
	/// Called when the clean timer finishes, from initNormalMove and from startGame, so it must be
	/// safe to run when clean mode was not active.
	/// </summary>
	public void deactCleanMode () {
		Singleton<GameGlobals>.instance.deactivateCleanMode();
		enableDustEmission();
    	pSystemDustBack.enableEmission = false;
		camBackTranslation.startAutoUpdate(-1);    	
		hideTube();
		hideSaw();
        Hud.instance.hideClickAndCleanBar();
        jigSawBasicSound.audioSource.audio.volume = basicSawSoundMax;
    	// The coughing timer is given a 3500 end time and restarted, so a cough cannot play right
    	// after clean mode ends.
    	TimerManager.TimeData coughTimer = TimerManager.getTimer("coughing");
    	coughTimer.endTime = 3500;
    	TimerManager.resetTimer("coughing");
		StartCoroutine("deactGodModeDelayed");
	}
	/// <summary>
	/// Flex mode widens the player collider to 0.25 and keeps god mode on for the whole mode.
	/// Obstacles are destroyed rather than hurting, and deactFlexMode starts the delayed god-mode
	/// end.
	/// </summary>
	public IEnumerator actFlexMode () {
		cutLine.destroySegments();
        Resources.UnloadUnusedAssets();
		pSystemTransformStripes.emitOn();
		Singleton<GameGlobals>.instance.movePauseOn();
		flexAct.playSound("act");
		disableDustEmission();
		// deactFlexMode and deactPrecisionControlMode restore the normal radius of 0.1.
		playerMainCollider.radius = 0.25f;
		Singleton<JigSawGlobals>.instance.addLifeStatus(0.25f);
    	yield return new WaitForSeconds (0.5f);
    	setSoftLaunch();
		showFlex();
		pSystemTransform.emitOn();
		camBackTranslation.startAutoUpdate(1);    	
    	gamePlayMode = GamePlayMode.FLEX;
		activateGodMode();
		cutLine.createOnUpdate = false;
		floatInterpolator.clearFloatArray();
		// Movement resumes 0.5 s after the pickup, already in FLEX with the flex mesh shown.
		Singleton<GameGlobals>.instance.movePauseOff();
		Hud.instance.showFlexBar();
        // Transformation particles emit for 0.3 s after movement resumes.
        yield return new WaitForSeconds(0.3f);
        pSystemTransform.emitOff();
        pSystemTransformStripes.emitOff();
	}
	/// <summary>
	/// The mode is set to NORMAL at once while movement is paused; the mesh swap, sound and trail
	/// restart follow 0.8 s later, and god mode ends 0.5 s after that.
	/// </summary>
	public IEnumerator deactFlexMode () {
		Singleton<GameGlobals>.instance.movePauseOn();
		pSystemTransformStripes.emitOn();
		enableDustEmission();
    	destroyNearbyEnemies();
		gamePlayMode = GamePlayMode.NORMAL;
    	Singleton<GameGlobals>.instance.deactivateFlexMode();
		playerMainCollider.radius = 0.1f;
		setSoftLaunch();
    	yield return new WaitForSeconds ( 0.8f);
		pSystemTransform.emitOn();
		showJigSaw();
		flexAct.playSound("deact");
		camBackTranslation.startAutoUpdate(-1);    	
    	cutLine.createOnUpdate = true;
    	floatInterpolator.clearFloatArray();
		StartCoroutine("deactGodModeDelayed");
    	StartCoroutine ( ignoreSegmentLength_Deact() );
    	Hud.instance.hideFlexBar();
		Singleton<GameGlobals>.instance.movePauseOff();
        yield return new WaitForSeconds(0.3f);
        pSystemTransform.emitOff();
        pSystemTransformStripes.emitOff();
	}
	/// <summary>
	/// Precision mode moves the collision from animObject's sphere to precCol, bends the saw with
	/// tilt in calculatePrecisionControlMove, and pulls it toward the spline with magnetMove. It
	/// ends through preDeactPrecisionControlMode and the endPrecCol trigger.
	/// </summary>
	public IEnumerator actPrecisionControlMode () {
		// Update uses prePrec to turn the saw forward during the 0.5 s transition.
		prePrec = true;
		initializePrecisionMode = false;
		// The two colliders are swapped back in deactPrecisionControlMode.
		animObject.GetComponent<SphereCollider>().enabled = false;
		precCol.SetActive(true);
		cutLine.destroySegments();
        Resources.UnloadUnusedAssets();
    	pSystemTransformStripes.emitOn();
    	Singleton<GameGlobals>.instance.movePauseOn();
    	flexAct.playSound("act");
    	disableDustEmission();
    	playerMainCollider.radius = 0.25f;
    	Singleton<JigSawGlobals>.instance.addLifeStatus(0.25f);
    	yield return new WaitForSeconds (0.5f);
    	prePrec = false;
    	destroyNearbyEnemies();
    	// Fixed tilt of the handler for this mode; deactPrecisionControlMode zeroes it.
    	Vector3 eulerRotation = new Vector3(0, 24f, -5);
    	handler.localRotation = Quaternion.Euler(eulerRotation);
    	setSoftLaunch();
    	pSystemTransform.emitOn();
    	camBackTranslation.startAutoUpdate(1);    	
    	gamePlayMode = GamePlayMode.PRECISIONCONTROL;
    	floatInterpolator.clearFloatArray();
		Singleton<GameGlobals>.instance.movePauseOff();
		// The field itself is lowered, so the reduction carries over to every later round in the
		// session.
		precModeHudStartingSeconds = precModeHudStartingSeconds - precModMinusPerRound;
		TimerManager.setEndTime("precisionControlMode_hud", precModeHudStartingSeconds);
    	TimerManager.resetTimer("precisionControlMode");
    	TimerManager.resetTimer("precisionControlMode_hud");
        Hud.instance.showPrecisionControlBar();
        // The magnet strength curve restarts each round, and Update reads it while the mode is
        // active.
        magnetMovePowerTranslation.reset();
        magnetMovePowerTranslation.startAutoUpdate(1);
        yield return new WaitForSeconds(0.3f);
        pSystemTransform.emitOff();
        pSystemTransformStripes.emitOff();
        // The intro hint shows for 3 seconds, then deactPrecInitHint may replace it.
        precHintInstance = Instantiate(precModeInit) as GameObject;
        StartCoroutine("deactPrecInitHint");
    }
    
    /// <summary>
    /// The second hint is created only when the precModeHint preference is still -1. Setting it to
    /// 1 makes it appear once per install.
    /// </summary>
    IEnumerator deactPrecInitHint () {
    	yield return new WaitForSeconds(3f);
        Destroy(precHintInstance);
    	if(PlayerPrefs.GetInt("precModeHint",-1) == -1) {
    	precHintInstance = Instantiate(precModeHint) as GameObject;
    	PlayerPrefs.SetInt("precModeHint",1);
    	StartCoroutine("deactPrecHint");
    	}
    }
    IEnumerator deactPrecHint () {
    	yield return new WaitForSeconds(4f);
    	Destroy(precHintInstance);
    }
    /// <summary>
    /// Only switches the mode. The next loadNextPart then queues the closing special section, and
    /// the endPrecCol trigger in it calls deactPrecisionControlMode.
    /// </summary>
    void preDeactPrecisionControlMode () {
         DebugManager.cBug(this,"preDeactDeactPrecisionControlMode()");
    	gamePlayMode = GamePlayMode.ENDPRECISIONCONTROL;
    }
    
	/// <summary>
	/// Reverses actPrecisionControlMode: colliders, radius, rotations, trail and HUD. Mode and
	/// pause are set first so movement waits 0.8 s in NORMAL.
	/// </summary>
	public IEnumerator deactPrecisionControlMode () {
		 DebugManager.cBug(this,"deactPrecisionControlMode()");
		Hud.instance.hidePrecisionControlBar();
		precCol.SetActive(false);
		animObject.GetComponent<SphereCollider>().enabled = true;
		Singleton<GameGlobals>.instance.movePauseOn();
    	pSystemTransformStripes.emitOn();
    	enableDustEmission();
    	destroyNearbyEnemies();
    	gamePlayMode = GamePlayMode.NORMAL;
    	Singleton<GameGlobals>.instance.deactivatePrecisionControlMode();
    	playerMainCollider.radius = 0.1f;
    	setSoftLaunch();
    	yield return new WaitForSeconds ( 0.8f);
    	pSystemTransform.emitOn();
		// Clears both the handler tilt from actPrecisionControlMode and the bend written to
		// topTransform.
		Vector3 eulerRotation = new Vector3(0, 0, 0);
		handler.localRotation = Quaternion.Euler(eulerRotation);
		topTransform.localRotation = Quaternion.Euler(eulerRotation);
		camBackTranslation.startAutoUpdate(-1);    	
    	cutLine.createOnUpdate = true;
    	floatInterpolator.clearFloatArray();
    	StartCoroutine ( ignoreSegmentLength_Deact() );
    	Hud.instance.hidePrecisionControlBar();
		Singleton<GameGlobals>.instance.movePauseOff();
        yield return new WaitForSeconds(0.3f);
        pSystemTransform.emitOff();
        pSystemTransformStripes.emitOff();
        // Cleared last so the next precision round's end can again queue the closing section in
        // loadNextPart.
        precEndSet = false;
	}
	/// <summary>
	/// Trail density is high for one second after restarts, then returns to 0.05.
	/// </summary>
	IEnumerator ignoreSegmentLength_Deact() {
		cutLine.segmentLength = 0.001f;
    	yield return new WaitForSeconds( 1f ) ;
		cutLine.segmentLength = 0.05f;
	}
	
	void setSoftLaunch() {
		softLaunch.eValue = 0f;
	}

	//MOVE
	void normalMove () {
		if(Singleton<GameGlobals>.instance.isCleanModeActive() ) {
			Singleton<JigSawGlobals>.instance.clickAndCleanModeTime.eValue += Time.deltaTime;
		}
		else
		{
			Singleton<JigSawGlobals>.instance.normalModeTime.eValue += Time.deltaTime;
		}
		Singleton<GameGlobals>.instance.addPlayTime();
		setCoughing();
		setSpeed();
		// After falling into a hole the saw is no longer steered or moved through
		// calculateNormalMove, but spline tracking continues.
		if(hole == false)
		{
			calculateNormalMove();
		}
		calculateNearestPointToSpline();
		adaptMainCameraByCleanMode();
		setDustEmission();
		checkLifeStatus();
		// The coin magnet works only in clean mode and only with a non-zero radius from
		// JigSawGlobals.
		if ( Singleton<GameGlobals>.instance.isCleanModeActive() && Singleton<JigSawGlobals>.instance.getMagnetRadius() != 0f ) {
			coinMagnet();
		}
	}
	/// <summary>
	/// Flex mode does not query the spline and does not drain life; setScore awards a flat amount
	/// instead.
	/// </summary>
	void flexMove () {
		Singleton<JigSawGlobals>.instance.flexModeTime.eValue += Time.deltaTime;
		Singleton<GameGlobals>.instance.addPlayTime();
		setSpeed();
		calculateFlexMove();
		adaptMainCameraByCleanMode();
	}
	/// <summary>
	/// Same steps as endPrecisionControlMove; the two modes differ only in how loadNextPart reacts
	/// to them.
	/// </summary>
	void precisionControlMove () {
		Singleton<JigSawGlobals>.instance.precisionControlModeTime.eValue += Time.deltaTime;
		Singleton<GameGlobals>.instance.addPlayTime();
	    setSpeed();
	    calculateNearestPointToSpline();
		calculatePrecisionControlMove();
		magnetMove();
		autoRotationForward();
	}
    void endPrecisionControlMove() {
        Singleton<JigSawGlobals>.instance.precisionControlModeTime.eValue += Time.deltaTime;
        Singleton<GameGlobals>.instance.addPlayTime();
        setSpeed();
        calculateNearestPointToSpline();
        calculatePrecisionControlMove();
        magnetMove();
        autoRotationForward();
    }
	/// <summary>
	/// setSpeed is not called here; calculateHeadStartMove sets speed itself.
	/// </summary>
	void headStartMove () {
		Singleton<JigSawGlobals>.instance.headStartModeTime.eValue += Time.deltaTime;
		Singleton<GameGlobals>.instance.addPlayTime();
		calculateHeadStartMove();
	}
	/// <summary>
	/// Under RESET the saw is pulled to the spline at cleanModeMagnetStrength. Once it is within
	/// 0.25, endResetMove starts exactly once, guarded by resetEnding.
	/// </summary>
	void resetMove() {
		Singleton<JigSawGlobals>.instance.resetModeTime.eValue += Time.deltaTime;
		calculateNearestPointToSpline();
		// Clamping to length 1 caps the pull at cleanModeMagnetStrength per second and slows it
		// near the line. With strength 1, a saw 0.5 away moves 0.5 units per second.
		Vector3 movement = Vector3.ClampMagnitude(vectorToNearestPointOnSpline, 1f);
		targetTransform.position += movement*cleanModeMagnetStrength*Time.deltaTime;
		targetTransform.setY(0);
		targetTransform.localRotation = hlpManager.rotation.sphericalRotation(targetTransform.forward, transform.forward, 8f, Vector3.up);
        if (vectorToNearestPointOnSpline.magnitude < 0.25f && !resetEnding)
        {
		    resetEnding = true;
		    StartCoroutine ( "endResetMove" );
		}
	}
	/// <summary>
	/// Returns to normal after 1.05 s with a soft launch and god mode off.
	/// </summary>
	IEnumerator endResetMove() {
		destroyNearbyEnemies();
		Hud.instance.showItemEndHint();
		yield return new WaitForSeconds ( 1.05f );
		setSoftLaunch();
		godMode = false;
		initNormalMove();
	}
	
	//STUFF
	void destroyNearbyEnemies () {
    	// The layer mask limits both overlap tests to the layers its bits select.
    	int layerMask = 4096;
    	Collider[] hitColliders = Physics.OverlapSphere(targetTransform.position, 3f, layerMask);
		if(hitColliders != null && hitColliders.Length > 0) {
		    foreach (Collider coll in hitColliders) {
		    	if(coll != null) {
			    	destroyEnemy(coll);
			    }
		    }
	    }
		// This wider query also returns the inner colliders. Destroyed objects compare equal to
		// null in Unity, so the routine skips them.
		hitColliders = Physics.OverlapSphere(targetTransform.position, 6.5f, layerMask);
		if(hitColliders != null && hitColliders.Length > 0) {
			StartCoroutine(destroyEnemiesRoutine(hitColliders));
	    }
	}
	IEnumerator destroyEnemiesRoutine (Collider[] colliders) {
	    foreach (Collider coll in colliders) {
	    	if(coll != null) {
	    			// A random 0.05 to 0.075 s gap between removals staggers the explosions. The
	    			// second null check covers objects removed during the wait.
	    			yield return new WaitForSeconds(Random.Range(0.05f, 0.075f));
			    	if(coll != null) {
				    	destroyEnemy(coll);
				    }
			    }
	    }
	}
	/// <summary>
	/// The whole prefab root is removed, and a plop effect is placed at the root's position and
	/// destroyed after 0.5 s.
	/// </summary>
	void destroyEnemy (Collider coll) {
    	Transform rootObject = coll.transform.getPrefabRoot ();
    	Destroy(rootObject.gameObject);
    	GameObject explosionClone = Instantiate(Singleton<JigSawGlobals>.instance.plopParticleType) as GameObject;
    	explosionClone.transform.position = rootObject.position;
    	explosionClone.transform.rotation = Quaternion.identity;
    	enemyVsCncSound.playSound("enemyVsCnC");
    	Destroy(explosionClone, 0.5f);
	}
	/// <summary>
	/// Runs the intro camera zoom for 1.5 s, switches to the main camera and HUD, then waits 0.5 s
	/// more before startGame.
	/// </summary>
	IEnumerator prepareGame () {
        // Cleared before the first yield so the editor W shortcut in Update cannot start a second
        // run.
        presentationOn = false;
        Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.RUNNING);
        Singleton<ProcLevelManager>.instance.loadInitialParts();
        if (Singleton<TutorialManager>.instance.tutorialOn)
        {
            Singleton<JigSawGlobals>.instance.jumpAllowed = false;
            Singleton<ProcLevelManager>.instance.gameObject.BroadcastMessage("destroyObjectByName", "arrow_forward");
        }
        Singleton<cFlurryManager>.instance.logEvent("Game_StartNormal");
        GUIManager.instance.hideAllGUI();
        camZoomToStartAnim.Play();
		jigSawScaleFake.startAutoUpdate(1);
        yield return new WaitForSeconds(1.5f);
        camZoomToStartAnim.gameObject.SetActive(false);
        GameGlobals.introCamera.enabled = false;
        GameGlobals.mainCamera.enabled = true;
        GUIManager.instance.showGUI("hud");
        yield return new WaitForSeconds(0.5f);
        startGame();
	}
	/// <summary>
	/// Same as prepareGame without the zoom animation or waits; it also sets the saw's scale to 1,
	/// since the intro scale tween is never started.
	/// </summary>
	void restartGame () {
        presentationOn = false;
        targetTransform.localScale = Vector3.one;
        Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.RUNNING);
        Singleton<ProcLevelManager>.instance.loadInitialParts();
        if (Singleton<TutorialManager>.instance.tutorialOn)
        {
            Singleton<JigSawGlobals>.instance.jumpAllowed = false;
            Singleton<ProcLevelManager>.instance.gameObject.BroadcastMessage("destroyObjectByName", "arrow_forward");
            Singleton<cFlurryManager>.instance.logEvent("Tutorial_ReStart");
        }
        else
        {
            Singleton<cFlurryManager>.instance.logEvent("Game_StartFast");
        }
        GUIManager.instance.hideAllGUI();
        camZoomToStartAnim.gameObject.SetActive(false);
        GameGlobals.introCamera.enabled = false;
        GameGlobals.mainCamera.enabled = true;
        GUIManager.instance.showGUI("hud");
        startGame();
	}
	/// <summary>
	/// Common start for both paths: fires the start event, sets values, releases the movement pause
	/// and ends clean mode. It is the point where Update starts moving the saw.
	/// </summary>
	void startGame() {
        Singleton<GameGlobals>.instance.fireGameStartEvent();
        if (Singleton<TutorialManager>.instance.tutorialOn)
        {
            Singleton<cFlurryManager>.instance.logEvent("Tutorial_Start");
        }
        animObject.transform.localScale = Vector3.one;
        Singleton<JigSawGlobals>.instance.setGamePlayValues();
        Singleton<JigSawGlobals>.instance.setScoreValues();
        Singleton<GameGlobals>.instance.movePauseOff();
        activate();
        // Ensures the tube and saw are hidden and the basic saw sound runs at basicSawSoundMax
        // when play begins.
        deactCleanMode();
        jigSawBasicSound.playSound("saw");
        Destroy(presentationObject);
        Destroy(introSceneParticles);

		Resources.UnloadUnusedAssets();
		StartCoroutine ( ignoreSegmentLength_Deact() );
        pSystemDeco.enableEmission = true;
        pSystemDeco.Play();
        // The head-start button routine is offered only outside the tutorial, and only if the
        // headStart shop item status is above 0.
        if (!Singleton<TutorialManager>.instance.tutorialOn)
        {
            if (Singleton<ShopManager>.instance.getShopItemStatus("headStart") > 0)
            {
            	Singleton<JigSawGlobals>.instance.initHeadStartButtonRoutine();
            }
        }
		transformStartPart();
        Singleton<GameGlobals>.instance.setGameStatus(GameGlobals.GameStatus.RUNNING);
	}
	/// <summary>
	/// Deactivates every child of the start part and then activates entries 2 and 3 by index
	/// without deactivating again.
	/// </summary>
	void transformStartPart() {
		ObjectManager.getGameObject("woodPart_Start").SendMessage("deactivateAll", SendMessageOptions.DontRequireReceiver);
		ObjectManager.getGameObject("woodPart_Start").SendMessage("activateByIndexWithoutDeact", 2);
		ObjectManager.getGameObject("woodPart_Start").SendMessage("activateByIndexWithoutDeact", 3);
	}
    public void hideParticles() {
        pSystemDeco.enableEmission = false;
        pSystemDust.enableEmission = false;
        pSystemDustBack.enableEmission = false;
    }
    void hideTube() {
        tubeObject.active = false;
    }
    void showTube() {
        tubeObject.active = true;
    }
    void hideSaw() {
        sawObject.active = false;
    }
    void showSaw() {
        sawObject.active = true;
    }
	/// <summary>
	/// Called by the procLevelTrigger and by calculateNearestPointToSpline. Each call ends with
	/// procPart and shape taken from the level manager, with these priorities: locked end,
	/// play-time end, closing precision section, opening precision section, then ordinary parts.
	/// </summary>
	public void loadNextPart () {
        
		// After the end part was queued, further calls only read part 1 and request nothing new.
		if(lockPartLoad) {
		procPart = Singleton<ProcLevelManager>.instance.getPart(1);
		getShapeFromProcPart();
		return;
		}
		
        if ( Singleton<Preferences>.instance.useTestValues )
        {
            gamePlayTime.eValue = 0;
        }
        // Only in section 0 does exceeding gamePlayTime queue the end part and lock loading; in
        // other sections play continues until the section changes.
        if ( Singleton<ProcLevelManager>.instance.getSection() == 0 && Singleton<GameGlobals>.instance.getPlayTime() > gamePlayTime.eValue )
        {
            lockPartLoad = true;
            Singleton<ProcLevelManager>.instance.loadNextPart_EndPart();
            procPart = Singleton<ProcLevelManager>.instance.getPart(0);
            getShapeFromProcPart();
            return;
        }
        
        Singleton<JigSawGlobals>.instance.procPartTriggerCollision.eValue++;
        woodPartCount.eValue++;
		// Runs once per precision round: it queues closing section 1, returns to section 0, and
		// precEndSet blocks repeats until deactPrecisionControlMode clears it.
		if( gamePlayMode == GamePlayMode.ENDPRECISIONCONTROL && !precEndSet ) {
			Singleton<ProcLevelManager>.instance.loadNextPart_SectionSpecial(1);
			procPart = Singleton<ProcLevelManager>.instance.getPart(0);
			getShapeFromProcPart();
			Singleton<ProcLevelManager>.instance.setSection(0);
			precEndSet = true;
			return;
        }
        if ( woodPartCount.eValue > 0 ) {
        	//DIFFFUNC
			if( initializePrecisionMode && Singleton<ProcLevelManager>.instance.getSection() != 1 ) {
				
				Singleton<ProcLevelManager>.instance.setSection(1);
				Singleton<ProcLevelManager>.instance.loadNextPart_SectionSpecial(0);
				destroyExistingItems();
			} else
			if( woodPartCount.eValue % diffLevelThreshold == 0 ) {
				Singleton<ProcLevelManager>.instance.loadNextPart();
				Singleton<ProcLevelManager>.instance.addDiffLevel();
			}
			else
			{
				Singleton<ProcLevelManager>.instance.loadNextPart();
			}
		}
		else
		{
			Singleton<ProcLevelManager>.instance.loadNextPart();
		}
		procPart = Singleton<ProcLevelManager>.instance.getPart(0);
		getShapeFromProcPart();
	}
	/// <summary>
	/// Picks the first MegaShapeArc under the part and gives it a ColorManager whose colours run
	/// bad, mid, good. setScore fades along that order with 0 to 1.
	/// </summary>
	void getShapeFromProcPart () {
		shape = procPart.GetComponentInChildren<MegaShapeArc>();
		shapeLineColorManager = shape.gameObject.AddComponent<ColorManager>();
		shapeLineColorManager.color = new Color[3];
		shapeLineColorManager.color[0] = badColor;
		shapeLineColorManager.color[1] = midColor;
		shapeLineColorManager.color[2] = goodColor;
		shapeLineColorManager.useSharedMaterial = true;
		shapeLineColorManager.init();
	}
	/// <summary>
	/// Each active mode advances its own timer by the fixed step. The HUD bar shows the remaining
	/// share as 1 minus the clamped progress, so at 30% progress it shows 0.7.
	/// </summary>
	void checkTimers () {
        if(Singleton<GameGlobals>.instance.isCleanModeActive()) {
        	TimerManager.addFixedDeltaTime("cleanMode");
        	float timeProgress = TimerManager.getTimeProgress("cleanMode");
        	timeProgress = 1-Mathf.Clamp01(timeProgress);
        	Hud.instance.setClickAndCleanBar(timeProgress);
        	if(TimerManager.hasTimerFinished("cleanMode")) {
        		deactCleanMode ();
        		TimerManager.resetTimer("cleanMode");
        	}
        }
        if(Singleton<GameGlobals>.instance.isFlexModeActive()) {
        	TimerManager.addFixedDeltaTime("flexMode");
        	float timeProgress = TimerManager.getTimeProgress("flexMode");
        	timeProgress = 1-Mathf.Clamp01(timeProgress);
        	Hud.instance.setFlexBar(timeProgress);
        	if(TimerManager.hasTimerFinished("flexMode")) {
        		StartCoroutine ( deactFlexMode () );
        		TimerManager.resetTimer("flexMode");
        	}
        }
        // Two timers run in precision mode. The HUD timer, shortened each round, drives the bar,
        // while the mode timer decides when preDeactPrecisionControlMode runs.
        if(Singleton<GameGlobals>.instance.isPrecisionControlModeActive()) {
        	TimerManager.addFixedDeltaTime("precisionControlMode");
        	TimerManager.addFixedDeltaTime("precisionControlMode_hud");
        	float timeProgress = TimerManager.getTimeProgress("precisionControlMode_hud");
        	timeProgress = 1-Mathf.Clamp01(timeProgress);
        	Hud.instance.setPrecisionControlBar(timeProgress);
        	if(TimerManager.hasTimerFinished("precisionControlMode")) {
        		preDeactPrecisionControlMode ();
        		TimerManager.resetTimer("precisionControlMode");
        	}
        }
        // Checked by mode rather than by a GameGlobals flag, because the head start is only
        // tracked through gamePlayMode.
        if(gamePlayMode == GamePlayMode.HEADSTART) {
        	TimerManager.addFixedDeltaTime("headStartMode");
        	if(TimerManager.hasTimerFinished("headStartMode")) {
        		deactHeadStartMode ();
        		TimerManager.resetTimer("headStartMode");
        	}
        }
    	// The coughing timer advances only outside clean and flex modes, so a cough is never due
    	// during either mode.
    	if ( !Singleton<GameGlobals>.instance.isCleanModeActive() && !Singleton<GameGlobals>.instance.isFlexModeActive() ) {
        	TimerManager.addFixedDeltaTime("coughing");
    	}
        // playerIsHurt blocks further damage in hurtByObstacle until the hurtPause timer has
        // finished.
        if ( playerIsHurt ) {
        	TimerManager.addFixedDeltaTime("hurtPause");
			if( TimerManager.hasTimerFinished("hurtPause")) {
				TimerManager.resetTimer("hurtPause");
				playerIsHurt = false;
			}
        }
        
	}
	/// <summary>
	/// When the timer is due, a playing cough just restarts it. Otherwise a cough plays only while
	/// dust is at least 40% of its maximum, e.g. 20 when maxDustEmissionRate is 50.
	/// </summary>
	void setCoughing () {
        if (Singleton<TutorialManager>.instance.tutorialOn) { return; }
        if (TimerManager.hasTimerFinished("coughing"))
        {
            if (coughing.audioSource.audio.isPlaying) {
                TimerManager.resetTimer("coughing");
            }
            else if ( dustEmissionRate >= maxDustEmissionRate/2.5f )
            {
                TimerManager.resetTimer("coughing");
                coughing.playSound("coughing");
            }
        }	
	}
	/// <summary>
	/// Only the x part of the offset from the wall is kept, so the push is purely sideways and away
	/// from it.
	/// </summary>
	void calculateFlexBounceDirection (Collider coll) {
    	Vector3 bounceDirection = targetTransform.position - coll.transform.position;
    	bounceDirection.y = 0;
    	bounceDirection.z = 0;
    	flexBounceDirection = bounceDirection.normalized;
	}
	/// <summary>
	/// Flex steering strafes sideways instead of turning. The saw keeps facing the path direction,
	/// moves forward through UpdatePosition, then shifts by up to 12 units per second at full tilt.
	/// </summary>
	void calculateFlexMove () {
		
		// On devices, raw tilt x is averaged and lerped toward the target at rotSpeed. In the
		// macOS editor, A and D give -1 or 1.
		if (Application.platform != RuntimePlatform.OSXEditor)
      {
          strafeDirectionTarget = Input.acceleration.x;
		  floatInterpolator.addFloat(strafeDirectionTarget);
		  strafeDirectionTarget = floatInterpolator.getAvarageFloat();
		  strafeDirection = Mathf.Lerp(strafeDirection, strafeDirectionTarget, Time.deltaTime*rotSpeed);
      }
		else
		{
	    	strafeDirectionTarget = 0f;
	    	if ( Input.GetKey(KeyCode.D) ) {
	    		strafeDirectionTarget = 1f;
	    	}
	    	if ( Input.GetKey(KeyCode.A) ) {
	    		strafeDirectionTarget = -1f;
	    	}
            if (Input.GetKey(KeyCode.W)) {
                forwardSpeed.eValue += 2;
            }
            //STRAFEI
			floatInterpolator.addFloat(strafeDirectionTarget);
			strafeDirectionTarget = floatInterpolator.getAvarageFloat();
			strafeDirection = Mathf.Lerp(strafeDirection, strafeDirectionTarget, Time.deltaTime*rotSpeed);
		}
    	targetTransform.localRotation = hlpManager.rotation.sphericalRotation(targetTransform.forward, transform.forward, 8f, Vector3.up);
	    UpdatePosition();
	    // Strafing uses the path's right vector (transform), not the saw's, so steering is
	    // independent of the saw's own heading.
	    Vector3 strafeDirectionVector = transform.right*strafeDirection*12;
	    // While a wall push is active, strafing is applied only when it points the same way as the
	    // push, so the player cannot steer back into the wall. The push itself shrinks by 4 ×
	    // deltaTime of its length each frame.
	    if( flexBounceDirection.sqrMagnitude > 0.1f ) {
			if(Vector3.Dot(strafeDirectionVector.normalized, flexBounceDirection.normalized) > 0) {
		    	targetTransform.localPosition += strafeDirectionVector*Time.deltaTime;
			}
	    	flexBounceDirection -= flexBounceDirection*4f*Time.deltaTime;
	    	targetTransform.localPosition += flexBounceDirection*4f*Time.deltaTime;
	    }
		else
		{
			// Below a squared length of 0.1 the push is dropped; from a unit push that takes about
			// 0.29 s at small frame times.
			flexBounceDirection = Vector3.zero;
	    	targetTransform.localPosition += strafeDirectionVector*Time.deltaTime;
	    }
	    // The flex mesh leans with the lateral position: the ±2.5 range of local x maps to ±25
	    // degrees about both y and z.
	    Vector3 flexMeshAngle = new Vector3(0, hlpManager.valueMapper.rangeMapper(targetTransform.localPosition.x, -2.5f, 2.5f, -25, 25), hlpManager.valueMapper.rangeMapper(targetTransform.localPosition.x, -2.5f, 2.5f, -25, 25));
	    flexMesh.transform.localRotation = Quaternion.Euler(flexMeshAngle);
    }
    /// <summary>
    /// Normal steering turns the saw instead of strafing: the smoothed input times 90 degrees is
    /// the yaw relative to the path, and UpdatePosition then moves the saw along its own forward
    /// direction.
    /// </summary>
    void calculateNormalMove() {
        
      if (Application.platform != RuntimePlatform.OSXEditor)
      {
          // Tilt is scaled by 1.5 and clamped to ±inputThreshold before smoothing; a tilt of 0.4
          // gives 0.6 unless the threshold is lower.
          rotateDirectionTarget = Input.acceleration.x*1.5f;
		  rotateDirectionTarget = Mathf.Clamp(rotateDirectionTarget, -inputThreshold, inputThreshold);
		  floatInterpolator.addFloat(rotateDirectionTarget);
		  rotateDirectionTarget = floatInterpolator.getAvarageFloat();
		  rotateDirection = Mathf.Lerp(rotateDirection, rotateDirectionTarget, Time.deltaTime*rotSpeed);
		  // The rotation is rebuilt from identity each frame, so the yaw is absolute and does not
		  // accumulate.
		  targetTransform.localRotation = Quaternion.identity;
		  targetTransform.Rotate(Vector3.up, rotateDirection*90);
          if (Input.touchCount > 0)
          {
              Touch testTouch = Input.touches[0];
              
				if(gamePlayMode != GamePlayMode.HEADSTART) {
					if (Singleton<JigSawGlobals>.instance.jumpAllowed) {
						if (touchRect.Contains(testTouch.position)) {
							// A jump starts only when none is running; the curve then adds its
							// value to the speed in setSpeed until its progress reaches 1.
							if(jumpTranslation.getProgress() == 0f) {
								animManager.playAnimation("jump");
								jumpTranslation.startAutoUpdate(1);
								jump = true;
								jigSawBasicSound.playSound("sawIdle");
							}
						}
					}
				}
          }
      }
		else
		{
	    	rotateDirectionTarget = 0f;
	    	if ( Input.GetKey(KeyCode.D) ) {
	    		rotateDirectionTarget = 1f;
	    	}
	    	if ( Input.GetKey(KeyCode.A) ) {
	    		rotateDirectionTarget = -1f;
	    	}
            if (Input.GetKey(KeyCode.W)) {
                forwardSpeed.eValue += 2;
            }
			if(gamePlayMode != GamePlayMode.HEADSTART) {
				if (Singleton<JigSawGlobals>.instance.jumpAllowed) {
					if (touchRect.Contains(Input.mousePosition)) {
			            if ( Input.GetKey(KeyCode.Space) && jumpTranslation.getProgress() == 0f ) {
							animManager.playAnimation("jump");
							jumpTranslation.startAutoUpdate(1);
							jump = true;
							jigSawBasicSound.playSound("sawIdle");
			            }
					}
				}
			}
			//STRAFEI
			floatInterpolator.addFloat(rotateDirectionTarget);
			rotateDirectionTarget = floatInterpolator.getAvarageFloat();
			rotateDirection = Mathf.Lerp(rotateDirection, rotateDirectionTarget, Time.deltaTime*rotSpeed);
			targetTransform.localRotation = Quaternion.identity;
			targetTransform.Rotate(Vector3.up, rotateDirection*90);
		}
	    // A dot product of 0 or less means the saw points 90 degrees or more away from the path.
	    // It is then snapped to face straight right or left, so it never runs backward; an exact 0
	    // side value leaves it unchanged.
	    float headingCheck = Vector3.Dot(transform.forward, targetTransform.forward);
	    if(headingCheck <= 0f) {
	    	float sideCheck = Vector3.Dot(transform.right, targetTransform.forward);
	    	Quaternion sideRotation = new Quaternion(0, 0, 0, 0);
	    	if(sideCheck > 0) {
	    		sideRotation.SetLookRotation(transform.right, Vector3.up);
	    		targetTransform.rotation = sideRotation;
	    	}
	    	if(sideCheck < 0) {
	    		sideRotation.SetLookRotation(-transform.right, Vector3.up);
	    		targetTransform.rotation = sideRotation;
	    	}
	    }
	    UpdatePosition();
    }
	/// <summary>
	/// Precision steering is three-valued: tilt beyond ±0.125 gives ±1, otherwise 0. The averaged
	/// value is lerped at a fixed rate of 8 and bends topTransform, while movement follows
	/// UpdatePosition and magnetMove.
	/// </summary>
	void calculatePrecisionControlMove() {
		bendDirectionTarget = 0f;
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            float tempInput = Input.acceleration.x;
            if (tempInput <= -0.125) {
                bendDirectionTarget = -1;
            }
            else if (tempInput >= 0.125) {
                bendDirectionTarget = 1;
            }
            if (Input.touchCount > 0)
            {
                Touch testTouch = Input.touches[0];

                if (gamePlayMode != GamePlayMode.HEADSTART)
                {
                    if (Singleton<JigSawGlobals>.instance.jumpAllowed)
                    {
                        if (touchRect.Contains(testTouch.position))
                        {
                            if (jumpTranslation.getProgress() == 0f)
                            {
                                animManager.playAnimation("jump");
                                jumpTranslation.startAutoUpdate(1);
                                jump = true;
                                jigSawBasicSound.playSound("sawIdle");
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.D)) {
                bendDirectionTarget = 1;
            }
            if (Input.GetKey(KeyCode.A)) {
                bendDirectionTarget = -1;
            }
            if (Input.GetKey(KeyCode.W)) {
                forwardSpeed.eValue += 2;
            }
			if(gamePlayMode != GamePlayMode.HEADSTART) {
				if (Singleton<JigSawGlobals>.instance.jumpAllowed) {
					if (touchRect.Contains(Input.mousePosition)) {
			            if (Input.GetKey(KeyCode.Space) && jumpTranslation.getProgress() == 0f)
			            {
							animManager.playAnimation("jump");
							jumpTranslation.startAutoUpdate(1);
							jump = true;
							jigSawBasicSound.playSound("sawIdle");
			            }
					}
				}
			}
		}
		//BENDI
		floatInterpolator.addFloat(bendDirectionTarget);
		bendDirectionTarget = floatInterpolator.getAvarageFloat();
		bendDirection = Mathf.Lerp(bendDirection, bendDirectionTarget, Time.deltaTime*8f);
    	// The mapping inverts the sign: a bend of 1 rotates topTransform to -50 degrees about z,
    	// and -1 rotates it to +50.
    	Vector3 precMappingProp = new Vector3(0, 0, hlpManager.valueMapper.rangeMapper(bendDirection, 1, -1, -50, 50));
    	topTransform.localRotation = Quaternion.Euler(precMappingProp);
	    UpdatePosition();
	}
	/// <summary>
	/// God mode is renewed every frame of the head start, and speed is written as 12 without the
	/// maxSpeed clamp of setSpeed.
	/// </summary>
	void calculateHeadStartMove() {
		activateGodMode();
		targetTransform.localRotation = hlpManager.rotation.sphericalRotation(targetTransform.forward, transform.forward, 8f, Vector3.up);
		speed.eValue = 12;
	    UpdatePosition();
		// The saw is pulled to the centre line during the head start.
		targetTransform.alignToZeroX(2f);
	}
	/// <summary>
	/// Turns the saw toward the direction it actually moved since the last frame. The turn rate is
	/// 3 × speed, so a faster saw follows its motion more tightly.
	/// </summary>
	void autoRotationForward () {
		Vector3 predictedMovement = targetTransform.position-lastMainTransformPos;
		targetTransform.localRotation = hlpManager.rotation.sphericalRotation(targetTransform.forward, predictedMovement.normalized, 3f*speed.eValue, Vector3.up);
	}
	/// <summary>
	/// Only the horizontal part of the offset to the spline is used, clamped to length 1 and scaled
	/// by strength and the curve-driven power.
	/// </summary>
	void magnetMove() {
		Vector3 magnetVectorToNearestPoint = Vector3.ClampMagnitude(new Vector3(vectorToNearestPointOnSpline.x,0,vectorToNearestPointOnSpline.z), 1f);
        targetTransform.position += magnetVectorToNearestPoint * cleanModeMagnetStrength * Time.deltaTime * magnetMovePower;
	}
	/// <summary>
	/// The ±2.5 range matches the flex mesh lean mapping in calculateFlexMove.
	/// </summary>
	void clampPosition() {
        if (targetTransform.localPosition.x < -2.5f)
        {
            targetTransform.setX(-2.5f);
        }
        if (targetTransform.localPosition.x > 2.5f)
        {
            targetTransform.setX(2.5f);
        }
	}
	/// <summary>
	/// Same camera z update as in adaptMainCameraByHeadStartMode, but without the field-of-view
	/// part.
	/// </summary>
	void adaptMainCameraByCleanMode() {
		if(camBackTranslation.isAutoUpdating()) {
			float newZPos =  camBackTranslation.getLinearValue();
			GameGlobals.mainCamera.transform.setZ(newZPos);
		}
	}
	/// <summary>
	/// Called every unpaused frame from Update, so a translation started by any mode reaches the
	/// camera even while movement is paused.
	/// </summary>
	void adaptMainCameraByHeadStartMode() {
		if(camBackTranslation.isAutoUpdating()) {
			float newZPos =  camBackTranslation.getLinearValue();
			GameGlobals.mainCamera.transform.setZ(newZPos);
		}
		if(camFOVTranslation.isAutoUpdating()) {
			float newFOV =  camFOVTranslation.getLinearValue();
			GameGlobals.mainCamera.fov = newFOV;
		}
	}
	/// <summary>
	/// Fills the nearest point, the tangent, the vector and the distance that movement, score and
	/// life drain read. The spline is searched with 64 passed as the search parameter.
	/// </summary>
	void calculateNearestPointToSpline() {
		int tempSegID = 0;//ID of the segment the points belong to. 
    	float tempAlpha = 0;//How far along the spline the point lies. eg If point was exactly half way along a spline this would be 0.5. If point went exactly to one end this would be 0. 
		nearestPointOnSpline = shape.FindNearestPointWorld (targetTransform.position, 64, ref tempSegID, ref tangentOnNearestPointOnSpline, ref tempAlpha);
    	vectorToNearestPointOnSpline = nearestPointOnSpline - targetTransform.position;
        distanceToNearestPointOnSpline = vectorToNearestPointOnSpline.magnitude;
		// Besides the procLevelTrigger, this is how a new part is loaded when the saw is far from
		// the current spline, as judged by the evaluator with 5.5 and 0.15.
		if ( timeSpanEval_nearestPointOnSpline.greaterThan ( distanceToNearestPointOnSpline, 5.5f, 0.15f ) ) {
			loadNextPart ();
		}
	}
	/// <summary>
	/// Dust stays off for emitDustAfter seconds, then its rate climbs by dustEmissionAddSpeed per
	/// second up to the maximum. It is skipped in the tutorial and in clean mode.
	/// </summary>
	void setDustEmission () {
        if (Singleton<TutorialManager>.instance.tutorialOn) { return; }
        if (Singleton<GameGlobals>.instance.isCleanModeActive()) { return; }
        if ( dustEmissionTimer >= emitDustAfter) {
        	dustEmissionRate += Time.deltaTime * dustEmissionAddSpeed;
        	dustEmissionRate = Mathf.Clamp(dustEmissionRate, minDustEmissionRate, maxDustEmissionRate);
        	pSystemDust.enableEmission = true;
        	pSystemDust.emissionRate = dustEmissionRate;
        }
        else
        {
        	pSystemDust.enableEmission = false;
        	dustEmissionTimer += Time.deltaTime;
        }
	}
	//SPEED
	void setSpeed () {
        if ( jump && jumpTranslation.getProgress() >= 1f ) {
            jumpTranslation.reset();
            jump = false;
            jigSawBasicSound.playSound("saw");
        }
        // Outside the tutorial the base speed grows by 1/speedRatio per second, and speedCheckTime
        // grows with it.
        if ( !Singleton<TutorialManager>.instance.tutorialOn ) {
            forwardSpeed.eValue += Time.deltaTime / speedRatio.eValue;
            speedCheckTime += Time.deltaTime;
        }
        jumpSpeed.eValue = 0; 
        jumpSpeed.eValue = jumpTranslation.getMappedValueFromCurve();
        // Above a base speed of 3, the jump bonus is scaled by rangeMapper from 3..4.5 onto 1..0,
        // with negative results cut to 0.
        if ( forwardSpeed.eValue > 3f ) {
        	jumpSpeed.eValue *= hlpManager.valueMapper.rangeMapper(forwardSpeed.eValue, 3, 4.5f, 1, 0);
        	if ( jumpSpeed.eValue < 0f ) {
        		jumpSpeed.eValue = 0f;
        	}
        }
        finalSpeed.eValue = forwardSpeed.eValue + jumpSpeed.eValue;
        
        if ( Singleton<GameGlobals>.instance.isFlexModeActive() ) {
        	finalSpeed.eValue += flexSpeed;
        }
        // The soft launch is applied before it is advanced: with a base of 2, no bonus and a soft
        // launch of 0.5, the speed is 1.0.
        finalSpeed.eValue *= softLaunch.eValue;
        softLaunch.eValue += Time.deltaTime;
        if ( softLaunch.eValue > 1 ) {
        	softLaunch.eValue = 1;
        }
        speed.eValue = Mathf.Clamp(finalSpeed.eValue,0f,maxSpeed.eValue);
		// Other components read the final speed through these static fields.
		ScaleColliderByPlayerSpeed.playerSpeed = speed.eValue;
		SetAnimationSpeedByPlayerSpeed.playerSpeed = speed.eValue;
    }
    
    //SCORE
    void setScore() {
    	if(Singleton<GameGlobals>.instance.isFlexModeActive()) {
    		shapeLineColorManager.setColor(new Color (1,1,1,0));
    		Singleton<JigSawGlobals>.instance.addFloatingScore(1.0f);
    		return;
    	}
    	if(gamePlayMode == GamePlayMode.HEADSTART) {
    		shapeLineColorManager.setColor(new Color (1,1,1,0));
    		Singleton<JigSawGlobals>.instance.addFloatingScore(15.0f);
    		return;
    	}
    	float clampedDistance = Mathf.Clamp(distanceToNearestPointOnSpline, 0f, scoreDistanceThreshold);
    	float calculatedScoreDistance = scoreDistanceThreshold-clampedDistance;
    	float shapeColorFadeFactor = hlpManager.valueMapper.rangeMapper(calculatedScoreDistance,0,scoreDistanceThreshold,0,1);
    	shapeLineColorManager.fadeByValue(shapeColorFadeFactor);
    	// During RESET the line colour still updates, but no score is added.
    	if( gamePlayMode == GamePlayMode.RESET ) {
    		return;
    	}
        Singleton<JigSawGlobals>.instance.addFloatingScore(calculatedScoreDistance);
        // Special items are summoned only in normal play: not in the tutorial, head start, clean
        // mode or precision mode.
        if ( !Singleton<TutorialManager>.instance.tutorialOn && gamePlayMode != GamePlayMode.HEADSTART && !Singleton<GameGlobals>.instance.isCleanModeActive() && !Singleton<GameGlobals>.instance.isPrecisionControlModeActive()) {
			if (!initializePrecisionMode)
			{
				summonItemTime += Time.deltaTime;
			}
			// The count rises by two per summon. The first three summons bring it to 2, 4 and 6,
			// and the fourth trigger switches to precision preparation without summoning.
			if( !initializePrecisionMode && summonItemTime >= summonItemAfterDuration ) {
				summonItemCount++;
				if( summonItemCount >= 6 ) {
					initializePrecisionMode = true;
					summonItemCount = 0;
					return;
				}
				// Variations 0 and 1 request object 0. Variation 2 requests object 1 with a 75%
				// chance and object 0 otherwise.
				if( specialItemVariation > 2 ) {
					specialItemVariation = 0;
				}
				
				summonItemTime = 0f;
				Singleton<ProcLevelManager>.instance.createSpecialObject = true;
				
				if( specialItemVariation == 0 || specialItemVariation == 1 ) {
					Singleton<ProcLevelManager>.instance.specialObjectIndex = 0;
				}
				if( specialItemVariation == 2 ) {
					if( Random.value > 0.25f ) {
						Singleton<ProcLevelManager>.instance.specialObjectIndex = 1;
					}
					else
					{
						Singleton<ProcLevelManager>.instance.specialObjectIndex = 0;
					}
				}
				
				specialItemVariation++;
				summonItemCount++;
			}
        }
    }
	
	/// <summary>
	/// Drain grows with the spline distance: the factor is (clamp01(d/2.5) + 1) squared, from 1 to
	/// 4. At d = 1.25 it is 2.25, removing 0.0225 life per second; clean mode stops the drain.
	/// </summary>
	void checkLifeStatus() {
		float lifeStatusIntensifier = Mathf.Clamp01(distanceToNearestPointOnSpline/2.5f)+1;
		lifeStatusIntensifier *= lifeStatusIntensifier;
		if ( ! Singleton<GameGlobals>.instance.isCleanModeActive() ) {
			Singleton<JigSawGlobals>.instance.subLifeStatus(Time.deltaTime*lifeStatusIntensifier/100);
		}
	}
	
	/// <summary>
	/// Reached through killPlayer for colliders named obstacle. Outside god mode a hit costs 0.5
	/// life once per hurt pause; under god mode the obstacle is destroyed instead.
	/// </summary>
	void hurtByObstacle (Collider coll) {
		if(gamePlayMode == GamePlayMode.HEADSTART) {
			return;
		}
		// Counted before the god-mode split, so the no-damage achievement can compare it with
		// godModeObstacleCollision.
		Singleton<JigSawGlobals>.instance.totalObstacleCollision.eValue++;
    	if ( ! godMode ) {
			if( !playerIsHurt ) {
		    	UnityEngine.Handheld.Vibrate();
		    	pSystemStars.Emit(Random.Range(75, 100));
				animManager.playAnimation("collision");
				playerLifeCheck = true;

                Singleton<JigSawGlobals>.instance.obstacleCollision.eValue++;
                Singleton<JigSawGlobals>.instance.limObstacleCollision.eValue++;

                if (Singleton<JigSawGlobals>.instance.limObstacleCollision.eValue > Singleton<JigSawGlobals>.instance.limObstacleCollisionMax.eValue)
                {
                    Singleton<JigSawGlobals>.instance.limObstacleCollisionMax.eValue = Singleton<JigSawGlobals>.instance.limObstacleCollision.eValue;
                }

				// More than two counted hits on the limited counter are flagged with code 3.
				if ( Singleton<JigSawGlobals>.instance.limObstacleCollision.eValue > 2 )
                {
                    if (!Singleton<GameGlobals>.instance.isGameFaked())
                    {
                        Singleton<cFlurryManager>.instance.logEvent("CollisionGreaterTwo_Manipulation", false);
                    }
                    Singleton<GameGlobals>.instance.setGameFake(3);
                }
                Singleton<JigSawGlobals>.instance.subLifeStatus(0.5f);
				playerIsHurt = true;
				jigSawHitEnemy.playSound("hitObstacleSound");
				// Only the killed flag is set and the saw sound stopped; what follows a death
				// happens outside this class.
				if( Singleton<JigSawGlobals>.instance.getLifeStatus() <= 0 ) {
					playerIsKilled = true;
					jigSawBasicSound.stopSound();
				}
			}
    	}
    	else
    	{
            Singleton<JigSawGlobals>.instance.godModeObstacleCollision.eValue++;
	    	GameObject explosionClone = Instantiate(Singleton<JigSawGlobals>.instance.plopParticleType) as GameObject;
	    	explosionClone.transform.position = coll.transform.position;
	    	explosionClone.transform.rotation = Quaternion.identity;
	    	Destroy(explosionClone, 0.5f);
    		
    		GameObject obstacleObject = coll.transform.getPrefabRoot().gameObject;
    		if( obstacleObject.tag == "stanley" ) {
    			Singleton<AchievementManager>.instance.addCount("destroyKnife20");
    		}
    		Destroy(obstacleObject);
    		// Obstacles destroyed in flex mode also pay out the flex coin bonus.
    		if(Singleton<GameGlobals>.instance.isFlexModeActive()) {
    			StartCoroutine("spawnFlexCoins");
    			Singleton<AchievementManager>.instance.addCount("flexBonus");
    		}
    		enemyVsCncSound.playSound("enemyVsCnC");
    	}
	}
	
	
	
	/// <summary>
	/// Dispatch of trigger contacts by tag. Most pickups and jump colliders are ignored during the
	/// head start, and one-shot triggers disable their collider so they fire once.
	/// </summary>
	public void triggerEntered ( object obj ) {
		Collider coll = obj as Collider;
        switch (coll.gameObject.tag)
        {
            case "cleanItem":
                if(gamePlayMode == GamePlayMode.HEADSTART) { break; }
                Destroy(coll.gameObject);
                Singleton<GameGlobals>.instance.activateCleanMode();
                StartCoroutine(actCleanMode());
                break;
            case "flexItem":
                if(gamePlayMode == GamePlayMode.HEADSTART) { break; }
            	Destroy(coll.gameObject);
            	Singleton<GameGlobals>.instance.activateFlexMode();
            	StartCoroutine(actFlexMode());
            	break;
            case "precisionControlItem":
            	// A precision pickup is ignored while falling into a hole, because the mode would
            	// change the collision setup mid-fall.
            	if(gamePlayMode == GamePlayMode.HEADSTART || hole) { break; }
            	Destroy(coll.gameObject);
            	Singleton<GameGlobals>.instance.activatePrecisionControlMode();
            	StartCoroutine(actPrecisionControlMode());
            	break;
            // Hit in the closing section queued by loadNextPart; it starts the teardown of
            // precision mode.
            case "endPrecCol":
            	coll.enabled = false;
            	//ENDPREC
            	StartCoroutine(deactPrecisionControlMode());
            	break;
            case "procLevelTrigger":
                coll.enabled = false;
                loadNextPart ();
                break;
            case "setTutorialCommonSettings":
                coll.enabled = false;
                Singleton<TutorialManager>.instance.setCommonSettings();
                break;
            case "finishTutorial":
                coll.enabled = false;
                Singleton<TutorialManager>.instance.finishTutorial();
                break;
            case "killer":
                        killPlayer(coll);
                break;
            case "wrenchJumpCollider":
                if (gamePlayMode == GamePlayMode.HEADSTART) { break; }
                wrenchJump();
                break;
            case "plierJumpCollider":
                if (gamePlayMode == GamePlayMode.HEADSTART) { break; }
                plierJump();
                break;
            case "coin":
            	if(gamePlayMode == GamePlayMode.HEADSTART) { break; }
                coll.enabled = false;
                collectCoin();
                break;
            case "finishColider":
                Singleton<AchievementManager>.instance.addCount("finishLine");
                endGameAnimation();
                break;
            case "hole":
            	if(Singleton<Preferences>.instance.godMode) { break; }
                coll.enabled = false;
                // A hole kills only in plain normal mode, outside flex mode and outside the 3
                // seconds after a head start. The Preferences godMode switch skips holes entirely.
                if ( gamePlayMode == GamePlayMode.NORMAL && !Singleton<GameGlobals>.instance.isFlexModeActive() && !afterHeadStart ) {
                	hole = true;
                	cutLine.createOnUpdate = false;
					killPlayer(coll);
				}
                break;
            case "holeJump":
            	coll.enabled = false;
            	if ( !Singleton<GameGlobals>.instance.isFlexModeActive() ) {
                	Singleton<AchievementManager>.instance.addCount("breakJumper");
                }
                break;
        }
    }
	
	/// <summary>
	/// Ends the run at the finish line: sets END, parents the saw to sawEndPoint, stops dust and
	/// trail, and hands over to endGameAfterFinishLine.
	/// </summary>
	void endGameAnimation () {
		DebugManager.cBug (this, "Jigsaw crossed finish line!!!");
		Singleton<JigSawGlobals>.instance.setGlobalMusic("scoreScreen");
		end = true;
		Singleton<JigSawGlobals>.instance.finishReached.eValue =1;
		if(Singleton<GameGlobals>.instance.isCleanModeActive()) {
			StartCoroutine ( "deactCleanMode" );
		}
		if(Singleton<GameGlobals>.instance.isFlexModeActive()) {
			StartCoroutine ( "deactFlexMode" );
		}
		// Parenting makes the END alignment in Update work in the end point's local space.
		targetTransform.parent = GameObject.FindGameObjectWithTag("sawEndPoint").transform;
		gamePlayMode = GamePlayMode.END;
		pSystemDeco.Stop();
		pSystemDust.Stop();
		cutLine.createOnUpdate = false;
		cutLine.destroySegments();
		Hud.instance.deActivatePauseButton();
		StartCoroutine ( "endGameAfterFinishLine" );
	}
	
	/// <summary>
	/// After 0.5 s the congratulation block appears and the sounds stop. After 4.5 s more the saw
	/// is unparented and JigSawGlobals runs the game over.
	/// </summary>
	IEnumerator endGameAfterFinishLine () {
		yield return new WaitForSeconds ( 0.5f );
		GameObject congratBlock = ObjectManager.getGameObject("congratBlock");
		if(congratBlock != null) {
			congratBlock.SetActive(true);
			congratBlock.SendMessageUpwards("startDispatching");
		}
		clickAndCLeanSound.stopSound();
		jigSawBasicSound.stopSound();
		yield return new WaitForSeconds ( 4.5f );
		targetTransform.parent = null;
		StartCoroutine ( Singleton<JigSawGlobals>.instance.gameOver() );
	}
	
	/// <summary>
	/// The loop bound is read again each pass. Each coin is created near the saw and credited at
	/// once, 0.15 s apart.
	/// </summary>
	IEnumerator spawnFlexCoins () {
		for(int i = 0; i < Singleton<JigSawGlobals>.instance.getFlexCoins(); i++) {
			Vector3 posOffset = new Vector3(0f, 0.25f, 0.3f);
	    	Instantiate(Singleton<JigSawGlobals>.instance.coinType, targetTransform.position + posOffset, Quaternion.identity);
			collectCoin();
			yield return new WaitForSeconds ( 0.15f );
		}
	}
	
	void wrenchJump () {
		Singleton<AchievementManager>.instance.addCount("wrench20");
	}
	
	void plierJump () {
		Singleton<AchievementManager>.instance.addCount("jumpPlier");
	}

	/// <summary>
	/// Every coin adds 10 to the coin resource, whether it came from a pickup or from
	/// spawnFlexCoins.
	/// </summary>
	void collectCoin () {
		Singleton<ResourceManager>.instance.addResourceValue("coin", 10);
        coinSound.playSound("coinPling");
		Singleton<AchievementManager>.instance.addCount("coins30inRun");
		Singleton<AchievementManager>.instance.addCount("coins70");
		if( Singleton<GameGlobals>.instance.isPrecisionControlModeActive() ) {
			Singleton<AchievementManager>.instance.addCount("coinsInPrecMode");
		}
	}
	
	/// <summary>
	/// Dispatch by collider name. playerIsKilled blocks repeats until initResetMove clears it.
	/// </summary>
	void killPlayer (Collider coll) {
		if ( playerIsKilled ) { return; }
		switch (coll.gameObject.name)
        {
			case "sideKiller":
				// In flex mode a side wall bounces the saw away through flexBounceDirection
				// instead of killing it.
				if( Singleton<GameGlobals>.instance.isFlexModeActive()) {
			    	pSystemStars.Emit(Random.Range(75, 100));
			    	jigSawHitEnemy.playSound("hitObstacleSound");
			    	calculateFlexBounceDirection(coll);
			    	flexAct.playSound("flexWall");
				}
				else
				{
			    	UnityEngine.Handheld.Vibrate();
			    	pSystemStars.Emit(Random.Range(75, 100));
			    	jigSawHitEnemy.playSound("hitObstacleSound");
					jigSawBasicSound.stopSound();
					clickAndCLeanSound.stopSound();
					playerIsKilled = true;
		    		Singleton<JigSawGlobals>.instance.subLifeStatus(1);
				}
                break;
			case "obstacle":
				hurtByObstacle(coll);
                break;
            case "hole":
                UnityEngine.Handheld.Vibrate();
				jigSawBasicSound.stopSound();
				clickAndCLeanSound.stopSound();
				playerIsKilled = true;
				Singleton<JigSawGlobals>.instance.subLifeStatus(1);
				// A rigidbody is added so the saw falls under physics, pushed forward by the
				// current base speed.
				targetTransform.gameObject.AddComponent<Rigidbody>();
				targetTransform.gameObject.rigidbody.AddRelativeForce(Vector3.forward*forwardSpeed.eValue);
                break;
			
		}
	}
	/// <summary>
	/// Coins in the radius are pulled toward the saw at radius² − distance² + 0.5 units per second,
	/// never negative. With radius 3, a coin 2 away moves at 5.5.
	/// </summary>
	void coinMagnet() {
		int layerMask = 8192;
		float magnetRadius = Singleton<JigSawGlobals>.instance.getMagnetRadius();
    	Collider[] hitColliders = Physics.OverlapSphere(targetTransform.position, magnetRadius, layerMask);
		foreach(Collider coll in hitColliders) {
			Vector3 dirToPlayer = targetTransform.position-coll.transform.position;
			float force = (magnetRadius*magnetRadius)-dirToPlayer.sqrMagnitude+0.5f;
			if(force < 0) {
				force = 0f;
			}
			coll.transform.position += dirToPlayer.normalized * force * Time.deltaTime * 1f;
		}
	}
	/// <summary>
	/// Only the clean-mode sound is paused and marked for resume; the saw sound is stopped and
	/// restarted in onGamePauseOff.
	/// </summary>
	public void onGamePauseOn () {
        jigSawBasicSound.stopSound();
        if(clickAndCLeanSound.audioSource.isPlaying) {
			clickAndCLeanSound.audioSource.audio.Pause();
			audioWasPlaying = true;
		}
	}
	/// <summary>
	/// The saw sound restarts on every unpause; the clean sound resumes only if it was playing when
	/// the pause began.
	/// </summary>
	public void onGamePauseOff () {
        jigSawBasicSound.playSound("saw");
		if(audioWasPlaying) {
			clickAndCLeanSound.playSound();
			audioWasPlaying = false;
		}
	}
	/// <summary>
	/// FindGameObjectWithTag returns a single object, so at most one clean item and one flex item
	/// are removed per call.
	/// </summary>
	void destroyExistingItems () {
		GameObject cleanItem = GameObject.FindGameObjectWithTag("cleanItem");
		if(cleanItem != null) {
			DebugManager.cBug(this,"Destroying clean item....");
			Destroy(cleanItem);
		}
		else
		{
			DebugManager.cBug(this,"no Clean Item to destroy");
		}
		GameObject flexItem = GameObject.FindGameObjectWithTag("flexItem");
		if(flexItem != null) {
			DebugManager.cBug(this,"Destroying flex item....");
			Destroy(flexItem);
		}
		else
		{
			DebugManager.cBug(this,"no Flex Item to destroy");
		}
	}
}
