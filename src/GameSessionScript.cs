/*
 * Runs one parking session. Start registers this object with GameSession and loads localization,
 * then one frame later initializes settings and input and either opens the menu or, in minimal
 * mode, finds the player car and picks a camera. Each frame, Update drives delayed calls and
 * input, advances the parking timer while RUNNING, and ends the run on timeout, on a collision, or
 * when the car stops in a lot with status 1. Endings may show an interstitial ad and continue from
 * its close callback or directly. Focus and pause events push the time scale on a stack and zero
 * it, and resume pops it a frame later.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameSessionScript : MonoBehaviour {
	public string gameCodeName;

	public GameMapChanger mapChanger;

	public GameObject parkingInterface;
	public MenuController menuController;
	public AdUtility adUtility;
	public GaManager analytics;
	public GooglePlayUtility googlePlayUtility;
	public Text text_ParkingTimer;



	public bool minimalMode = true;
	public bool minimalMode_reloadMap = true;

	/// <summary>
	/// Holds one saved Time.timeScale per on_pause call, and on_resume pops one per call, so nested
	/// pauses restore in reverse order.
	/// </summary>
	private Stack<float> timeScale_pauseStack = new Stack<float>(); 

	/// <summary>
	/// Activates the highest-priority scene camera tagged MainCamera and skips the two master
	/// camera paths. The selection starts at Int32.MinValue, so even a negative priority beats
	/// having none. The strict comparison keeps the first one found on ties, e.g. priorities 0, 5,
	/// 5 pick the first 5.
	/// </summary>
	public void reset_camera(bool forceCarCamera) {
        // camera object with DORVANEX_ObjectPriority script
        GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
        GameObject selectedCameraObject = null;
        int selectedCameraPriority = Int32.MinValue;
        foreach (GameObject findCameraObject in cameras){
            // skip master camera object
            if (DORVANEX_Welbelix_Utility.getGameObjectPath(findCameraObject, null) == "/DORVANEX_ParkingInterface/MainCamera"
                || DORVANEX_Welbelix_Utility.getGameObjectPath(findCameraObject, null) == "/MainCamera")
            {
                continue;
            }

            int findCameraObject_priority;
            if (findCameraObject.GetComponent<DORVANEX_ObjectPriority>() != null)
            {
                findCameraObject_priority = findCameraObject.GetComponent<DORVANEX_ObjectPriority>().priority;
            }
            else
            {
                // Cameras without DORVANEX_ObjectPriority count as priority 0.
                findCameraObject_priority = 0;
            }
            if (findCameraObject_priority > selectedCameraPriority){
                selectedCameraObject = findCameraObject;
                selectedCameraPriority = findCameraObject_priority;
            }
        }
        
        // Every tagged camera is turned off, master ones included, so with forceCarCamera or no
        // candidate none is left active by this method's own activation.
        foreach (GameObject cameraObject in cameras){
            cameraObject.SetActive(false);
        }
        
        if (!forceCarCamera && selectedCameraObject != null){
            selectedCameraObject.SetActive(true);
            LogManager.Log("[GameSessionScript] selected scene camera: " + DORVANEX_Welbelix_Utility.getGameObjectPath(selectedCameraObject, null));
        }
        
        // Only in the two running states does the camera manager then switch to the player's
        // stored camera choice.
        if (GameSession.gameState == GameSession.GameState.RUNNING
            || GameSession.gameState == GameSession.GameState.RUNNING_MINIMAL
        ) {
            GameSession.camManager.ChangeCamera(PlayerData.cameraName);
        }
    }
    

    /// <summary>
    /// Wraps the first Player-tagged object with playerCarCollision as its collision handler,
    /// registers it with GameSession and resets the camera; with no player it only resets the
    /// camera.
    /// </summary>
    public void init(){
        DorteTor.Timer.start("GameSessionScript.init()");
        
        //GameObject player (assign tag) find
        GameObject[] playerObjects = GameObject.FindGameObjectsWithTag("Player");
        
        if (playerObjects.Length == 0)
        {
            LogManager.Log("[GameSessionScript] player car not found!");
            reset_camera(false);
        } else
        {
            // stop parking script: RCC
            RCCCarControllerV2[] rccControllers = FindObjectsOfType<RCCCarControllerV2>();
            // Every RCC controller in the scene loses control, not only the player's.
            foreach (RCCCarControllerV2 rccController in rccControllers)
            {
                rccController.canControl = false;
            }

            // set player car controller
            DORVANEX_CarController_API playerCar = new DORVANEX_CarController_API(
                playerObjects[0],
                playerCarCollision
            );
            // A car without body parts is swapped for the game's PlayerCar prefab, and the
            // returned object is wrapped again with its lights switched off.
            if (!playerCar.hasBodyParts())
            {
                // double convert, due to load object control works on current load
                playerCar = new DORVANEX_CarController_API(
                    init_PlayerCar_ModelOnly(playerCar.gameObject),
                    playerCarCollision
                );

                playerCar.lights.enableHeadLights(0f);
                playerCar.lights.enableRedLights(false);
            }
            GameSession.__setPlayerCar(playerCar);
            
            reset_camera(false);
        }
        DorteTor.Timer.stop("GameSessionScript.init()", true, true);
    }


	/// <summary>
	/// Looks up scene references by absolute path. The parking interface must exist because its
	/// transform is used at once, while the menu and plugin objects are looked up only outside
	/// minimal mode.
	/// </summary>
	public void editor_start() {
		parkingInterface = GameObject.Find ("/DORVANEX_ParkingInterface/ParkingInterface");
		text_ParkingTimer = parkingInterface.transform.FindChild ("DORVANEX_Canvas/Text_ParkingTimer").GetComponent<Text> ();

		if (!minimalMode) {
			menuController = GameObject.Find("/MenuController").GetComponent<MenuController>();

			adUtility = GameObject.Find("/Plugins/AdUtility").GetComponent<AdUtility>();

			analytics = GameObject.Find("/Plugins/GAv4").GetComponent<GaManager>();

			googlePlayUtility = GameObject.Find("/Plugins/GooglePlayUtility").GetComponent<GooglePlayUtility>();
		}
	}

	public void Start () {
        DorteTor.Timer.start("GameSessionScript.Start()");
        LogManager.Log ("[GameSession] Start");

		LogManager.Log("GameCodeName : " + this.gameCodeName);

		editor_start ();


        GameSession.__set_gameSessionObject(this);

        // load localization
        if (UnityEngine.Application.systemLanguage == SystemLanguage.Turkish)
        {
            DorteTor.L.load_TR();
        }
        else
        {
            DorteTor.L.load_EN();
        }

        DorteTor.Timer.init();
		if (this.mapChanger != null) {
			// The debug button closes any open menu and puts the game straight into RUNNING.
			this.mapChanger.after_debug_button = () => {
				if (GameSession.menuController != null) {
					// close possible open menu
					GameSession.menuController.closeActiveMenu();
				}
				GameSession.gameState = GameSession.GameState.RUNNING;
			};
		}

		if (this.minimalMode) {
			// Without a map reload, every Player-tagged object is deactivated and only the last
			// one found is switched back on, leaving a single active player car.
			if (!this.minimalMode_reloadMap) {
				GameObject playerObject = null;
				GameObject[] playerObjects = GameObject.FindGameObjectsWithTag("Player");
				foreach (GameObject o in playerObjects) {
					o.SetActive (false);
					playerObject = o;
				}
				if (playerObject != null) {
					playerObject.SetActive (true); 
				}
			} else {
				// Otherwise each GameMap in the scene reloads from its own saveName.
				GameMap[] maps = FindObjectsOfType<GameMap>();
				foreach (GameMap map in maps) {
					map.load (map.saveName);
				}
			}

            // Deferred one frame; here InputManager starts before this.init and GameSettings, the
            // reverse of the full-game order below.
            InvokeRealTime.invokeAtFrame(() =>
            {
                InputManager.init();

                this.init();

                GameSession.gameState = GameSession.GameState.RUNNING_MINIMAL;

                // data load must be in the post frame, due to use DORVANEX_CarController_API
                GameSettings.init();
                GameSession.updateObjectGraphicsQuality();
            }, 1);
		} else {


            // wait 1 frame for full script initialization
            InvokeRealTime.invokeAtFrame(() =>
            {
                // data load must be in the post frame, due to use DORVANEX_CarController_API
                GameDebug.init();
                GameSettings.init();

                // must be after GameSettings.init()
                InputManager.init();

                PlayerData.init();


                // restore audio
                AudioListener.pause = GameSettings.sound_mute;

                // Without a menu controller the game state is left unchanged after settings load.
                if (GameSession.menuController != null) // mapeditor compatible
                {
                    GameSession.gameState = GameSession.GameState.MENU;
                    GameSession.menuController.showMainMenu(true);
                }
            }, 1);
        }
        // The timer stops right away, so the deferred work queued above is not included in the
        // measured time.
        DorteTor.Timer.stop("GameSessionScript.Start()", true, false);
    }


    /// <summary>
    /// Ends the run as a crash; in minimal mode or with GameDebug.noLevelEnd it only logs the text.
    /// </summary>
    void gameOver(string text)
    {
		if (this.minimalMode 
			|| GameDebug.noLevelEnd
		)
		{
            LogManager.Log(text);
        } else {
            GameSession.gameResult = GameSession.GameResut.CRASH;
			GameSession.gameState = GameSession.GameState.END;

			LevelInfo.increasePlayerLevelStat ("failCount", GameSession.currentLevel);

			// The ad close callback is set before the ad is shown. If the level skips ads or
			// ShowInterstitial returns false, the game-over menu is shown directly instead.
			bool showAd = false;
			if (!LevelInfo.l [GameSession.currentLevel].skipAd) {
				GameSession.adUtility.fullScreenAdOnClose = () => {
					gameOver_afterAd(text);
				};
				showAd = GameSession.adUtility.ShowInterstitial (false);
			}
			if (!showAd) {
				gameOver_afterAd(text);
			}
		}
    }

	/// <summary>
	/// Opens the game-over menu after a 0.5 delay scheduled through InvokeRealTime.
	/// </summary>
	void gameOver_afterAd(string text) {
        InvokeRealTime.invoke(() =>
        {        
            GameSession.menuController.gameOverMenu.setValues(GameSession.currentLevel, text);
            GameSession.menuController.showGameOverMenu(); 
        }, 0.5f); 
    }
    
    public float parkingTimer { get; private set; }
    /// <summary>
    /// Adds elapsed seconds and shows the total with one decimal, e.g. 12.36 accumulated displays
    /// as 12.4.
    /// </summary>
    public void updateParkingTimer(float deltaTime) {
        parkingTimer += deltaTime;
        text_ParkingTimer.text = parkingTimer.ToString("0.0");
    }
    
    public void resetParkingTimer(){
        this.parkingTimer = 0f;
    }
    
    /// <summary>
    /// Collision handler given to the player car wrapper. It counts only in RUNNING, not
    /// RUNNING_MINIMAL, and ignores colliders carrying ParkingLot_Intersection.
    /// </summary>
    private void playerCarCollision(Collider other) {
        if (GameSession.gameState == GameSession.GameState.RUNNING
        	&& other != null
            && other.GetComponent<ParkingLot_Intersection>() == null
        ){
            LogManager.Log("[GameSessionScript] collision : "+DORVANEX_Welbelix_Utility.getGameObjectPath(other.gameObject, null));
            gameOver(DorteTor.L.t("Crashed !!!"));
        }
    }

	/// <summary>
	/// Ends the run as a win: it saves stats, pushes the leaderboard score, fills the level-end
	/// menu and decides on the rate prompt and an ad. Minimal mode and noLevelEnd only log.
	/// </summary>
	void levelEnd() {
		if (this.minimalMode 
			|| GameDebug.noLevelEnd
		) {
			LogManager.Log("Level End");
        } else {
        	if (GameSession.menuController != null) {
				GameSession.gameResult = GameSession.GameResut.WIN;
        		GameSession.gameState = GameSession.GameState.END;


				// The stored star count is read before and after updating the best time, so the
				// animation plays only when this run raised it, e.g. 1 before and 2 after.
				int oldStarCount = LevelInfo.getPlayerStarCount (GameSession.currentLevel);
				LevelInfo.updatePlayerBestTime (GameSession.currentLevel, parkingTimer);
				// Stars earned by this run alone; these decide the rate prompt even if the stored
				// best is higher.
				int currentStarCount = LevelInfo.calculateStarCount (GameSession.currentLevel, parkingTimer);
				int starCount = LevelInfo.getPlayerStarCount (GameSession.currentLevel);

				LevelInfo.increasePlayerLevelStat ("successCount", GameSession.currentLevel);


				// The score is the time in milliseconds, rounded, e.g. 12.3456 s gives 12346;
				// developer mode adds 60000.
				googlePlayUtility.PushScore (
					(GameDebug.developerMode ? 60000 : 0) + Mathf.RoundToInt(parkingTimer * 1000), 
					LevelInfo.l [GameSession.currentLevel].leaderboardId
				);
                

                GameSession.menuController.levelEndMenu.setValues(
					GameSession.currentLevel, 
					starCount,
					parkingTimer
				);

                GameSession.menuController.levelEndMenu.bestScoresPanel.loadNow(GameSession.currentLevel, 0.2f);
               

				bool showAnimation = starCount > oldStarCount;

				// rate menu
				bool showAppRate = false;
				// The rate prompt needs more than one star this run and no prior submission, and
				// it shows at most once per band: levels 5 to 18, and 19 upward. For example, a
				// 2-star finish on level 7 opens it once.
				if (!AppRateMenu.submitted
					&& currentStarCount > 1
				) {
					if (GameSession.currentLevel >= 5 
						&& GameSession.currentLevel < 19 
						&& AppRateMenu.level6_shown == false
					) {
						AppRateMenu.level6_shown = true;
						showAppRate = true;
					} else if (GameSession.currentLevel >= 19
						&& AppRateMenu.level20_shown == false
					) {
						AppRateMenu.level20_shown = true;
						showAppRate = true;
					}
				}

				bool showAd = false;

				// do not show if app rate active
				if (!showAppRate && !LevelInfo.l [GameSession.currentLevel].skipAd) {
					GameSession.adUtility.fullScreenAdOnClose = () => {
						this.levelEnd_afterAd(showAnimation, starCount, false);
					};
					showAd = GameSession.adUtility.ShowInterstitial (false);
				}

				if (!showAd) {
					this.levelEnd_afterAd(showAnimation, starCount, showAppRate);
				}
				    
        	} else {
                LogManager.LogError("menuController not found");
            }
        }
    }

    /// <summary>
    /// Shows the level-end menu after a delay of 1 through InvokeRealTime and plays or disables the
    /// star animation; the rate menu follows after 3 with the banner hidden.
    /// </summary>
    void levelEnd_afterAd(bool showAnimation, int starCount, bool showAppRate) {
		InvokeRealTime.invoke(() =>
		{ 
			GameSession.menuController.showLevelEndMenu();
			if (showAnimation) {
				GameSession.menuController.levelEndMenu.startAnimation (starCount);
			} else {
				GameSession.menuController.levelEndMenu.disableAnimation ();
			}
		}, 1f);

		// delay app rate
		if (showAppRate) {
			InvokeRealTime.invoke(() =>
			{ 
				GameSession.adUtility.hideBanner();
				GameSession.menuController.showAppRateMenu();
			}, 3f);
		}
    }

    void Update() {
		// Delayed calls used throughout this class advance only here, once per frame of this
		// object.
		InvokeRealTime.update ();
		// InputManager receives true whenever the state is neither running state.
		InputManager.update (!(GameSession.gameState == GameSession.GameState.RUNNING
			|| GameSession.gameState == GameSession.GameState.RUNNING_MINIMAL));

        // The timer and both end checks run only in RUNNING, so RUNNING_MINIMAL never times out or
        // ends the level.
        if (GameSession.gameState == GameSession.GameState.RUNNING){
			updateParkingTimer(Time.deltaTime);
			// Going past the one-star time limit ends the run through gameOver, recorded as a
			// crash with a timeout message.
			if (!this.minimalMode && parkingTimer > LevelInfo.l[GameSession.currentLevel].star_1_time){
				gameOver(DorteTor.L.t("Timeout !!!"));
			} else if (GameSession.currentParkingLot != null && GameSession.playerCar.getSpeed() < 0.5f) {

				// end game
                if (GameSession.currentParkingLot.parkingLot_status == 1) {
					// Reached only when the car is inside a lot and slower than 0.5; the lot
					// status must be 1, and otherwise the check repeats next frame.
					levelEnd ();
				}
			}
        }
    }

	/// <summary>
	/// Loads Prefabs/_ plus gameCodeName plus /PlayerCar from Resources, puts the instance in place
	/// of o and destroys o. A missing prefab logs an error, quits and returns null.
	/// </summary>
	public GameObject init_PlayerCar_ModelOnly(GameObject o) {
		string carSelectPrefabs = "Prefabs/_"+gameCodeName+"/PlayerCar";
		GameObject newObject = Resources.Load (carSelectPrefabs, typeof(GameObject)) as GameObject;
        if (newObject==null)
        {
            Debug.LogError("[GameSessionScript] playerCarPrefab not found : "+carSelectPrefabs+".prefab");
            Application.Quit();
            return null;
        }

        // instantiate game object
        GameObject ret = Instantiate(newObject);


        // fix requirements
        bool realCar = true;
        try {
            // A missing PlayerCar_SpawnPoint throws and is caught, leaving realCar true. Only a
            // component with playerCar set makes it false, and then the driving components are
            // kept.
            realCar = !ret.GetComponent<PlayerCar_SpawnPoint>().playerCar;
        } catch {}
        if (!realCar) {
            Debug.LogError("real car in init_PlayerCar_ModelOnly not supported at this version");
        }
        // For a plain model the parking and RCC components are removed and the rigidbody made
        // kinematic, so physics does not move it.
        if (realCar) {
            // player model only support
            Destroy(ret.GetComponent<DORVANEX_ParkingMode>());
            Destroy(ret.GetComponent<RCCCarControllerV2>());
            ret.GetComponent<Rigidbody>().isKinematic = true;
        }

        // hide last car
        o.SetActive(false);

		// The parent is set first so the copied localPosition is relative to the same parent as
		// the old object.
		ret.transform.parent = o.transform.parent;
		ret.transform.eulerAngles = o.transform.eulerAngles;
		ret.transform.localScale = o.transform.localScale;

        // calibrate scene position
        ret.transform.localPosition = o.transform.localPosition;

		// rename game object
		ret.name = o.name;


		// set calibration
		SpawnPointCalibration spawnPointCalibration = ret.GetComponent<SpawnPointCalibration> ();
		if (spawnPointCalibration != null) {
			// Calibration offsets are added on top of the copied pose.
			ret.transform.localPosition += spawnPointCalibration.localPosition;
			ret.transform.localEulerAngles += spawnPointCalibration.localEulerAngles;
		}

		// remove pre created object
		Destroy (o);

		return ret;
	}




    void OnApplicationQuit() {
        // Sends all collected time analytics before quitting.
        DorteTor.TimeAnalytics.sendAll();

        LogManager.Log("Application ending after " + Time.unscaledTime + " seconds");
        LogManager.Log("inGameTime : "+DorteTor.Timer.inGameTime);
    }

    /// <summary>
    /// Losing focus pauses and regaining it resumes; OnApplicationPause does the same, so if both
    /// fire for one event their pushes and pops nest on the stack.
    /// </summary>
    void OnApplicationFocus(bool focus) {
        LogManager.Log("OnApplicationFocus : "+focus);
        if (!focus){
            this.on_pause();
        } else {
            this.on_resume();
        }
    }

    void OnApplicationPause(bool paused) {
        LogManager.Log("OnApplicationPause : "+paused);
    	if (paused) {
			this.on_pause();
		} else {
			this.on_resume();
		}
    }

	/// <summary>
	/// Does nothing under GameDebug.noPause; a running game switches to PAUSE and shows the pause
	/// menu.
	/// </summary>
	void on_pause() {
		if (GameDebug.noPause) {
			return;
		}

		if (GameSession.gameState == GameSession.GameState.RUNNING) {
            GameSession.gameState = GameSession.GameState.PAUSE;
			GameSession.menuController.showPauseMenu();
		}	

        // Time analytics is updated only on the outermost pause, while the stack is still empty.
        if (timeScale_pauseStack.Count == 0)
        {
            DorteTor.TimeAnalytics.update(true);
        }

        DorteTor.Timer.pause();

        // Saves the current scale before zeroing it, so a nested pause saves 0. For example, focus
        // loss then pause pushes 1 then 0, and two resumes pop 0 then 1.
        timeScale_pauseStack.Push(Time.timeScale);
		Time.timeScale = 0;
    }
	
	void on_resume() {
		if (GameDebug.noPause) {
			return;
		}


        // Resume waits one frame, then restores the most recently saved scale; it does not change
        // gameState, so a PAUSE set above stays.
        InvokeRealTime.invokeAtFrame(() =>
        {
            DorteTor.Timer.resume();

            if (timeScale_pauseStack.Count > 0)
            {
                Time.timeScale = timeScale_pauseStack.Pop();
            }
        }, 1);  
    }
	
}
