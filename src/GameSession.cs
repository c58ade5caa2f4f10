/*
 * Static facade for the running game. Most members forward to a GameSessionScript that must be
 * registered with __set_gameSessionObject before any of them is read, while the player car and
 * parking lot are pushed in by setters. Loading a level picks the map variant by quality, applies
 * night lighting, reinitialises the session, then applies graphics and player data. Each gameState
 * assignment runs a per-state block for time scale, input GUI, sounds, camera and analytics, and
 * fires the public delegates that other components subscribe to.
 */
using UnityEngine;
using System;
using DorteTor;

public sealed class GameSession
{
	/// <summary>
	/// Every forwarding property below dereferences this.
	/// </summary>
	private static GameSessionScript gameSessionObject;
	private GameSession ()
	{
	}
	

	private static readonly GameSession instance = new GameSession ();

	
	public static GameSession Instance
	{
		get
		{
			return instance;
		}
	}
	
	public static void __set_gameSessionObject (GameSessionScript o)
	{
		gameSessionObject = o;
	}
	
	#region Member Objects
	public static AdUtility adUtility {
		get {
			return gameSessionObject.adUtility;
		}
	}
	
	public static GaManager analytics {
		get {
			return gameSessionObject.analytics;
		}
	}
	
	/// <summary>
	/// The state setter, loadPlayerData and updatePlayerGraphicsQuality use this without a null
	/// check, so a car must be registered before levels load or the game enters RUNNING, PAUSE or
	/// END.
	/// </summary>
	public static DORVANEX_CarController_API playerCar { get; private set; }
	public static ParkingLot currentParkingLot { get; private set; }
	
	public static GameMapChanger mapChanger {
		get {
			return gameSessionObject.mapChanger;
		}
	}
	
	public static GameObject parkingInterface {
		get {
			return gameSessionObject.parkingInterface;
		}
	}
	public static MenuController menuController {
		get {
			return gameSessionObject.menuController;
		}
	}
	
	public static GooglePlayUtility googlePlayUtility {
		get {
			return gameSessionObject.googlePlayUtility;
		}
	}
	
	/// <summary>
	/// Fetched with GetComponent on every access, not cached.
	/// </summary>
	public static CamManager camManager {
		get {
			return gameSessionObject.GetComponent<CamManager> ();
		}
	}

    public static bool isMinimalMode{
		get{
			return gameSessionObject.minimalMode;
		}
	}

	public static float parkingTimer{
		get{
			return gameSessionObject.parkingTimer;
		}
	}

	public static string gameCodeName{
		get{
			return gameSessionObject.gameCodeName;
		}
	}

	#endregion
	#region Object Functions
	public static void __setPlayerCar (DORVANEX_CarController_API carAPI)
	{
		playerCar = carAPI;
	}
	
	/// <summary>
	/// A different lot replaces the current one only after it has been cleared with null. Null, or
	/// the same lot again, always goes through.
	/// </summary>
	public static void __setCurrentParkingLot (ParkingLot p){
		if (currentParkingLot == null || currentParkingLot == p || p == null)
			currentParkingLot = p;
	}
	
	public static void updateObjectGraphicsQuality ()
	{
		// Turn shadow on/off
		int graphicsQualityLevel = GameSettings.getQualityIndex ();
		bool enableShadows = GameSettings.shadowsEnabled;
		
		// A light gets hard shadows only if it carries a GameObject_GraphicsQualityInfo, the
		// quality index reaches that light's shadows level, and shadows are enabled. Every other
		// light gets none.
		foreach (var light in GameObject.FindObjectsOfType<Light>()) {
            var graphicQualityInfo = light.GetComponent<GameObject_GraphicsQualityInfo>();
            // graphicQualityInfo can be null when validating resources
            if (graphicQualityInfo != null && graphicsQualityLevel >= (int)graphicQualityInfo.shadows && enableShadows) {
				light.shadows = LightShadows.Hard;
			} else {
				light.shadows = LightShadows.None;
			}
		}
		
		// Turn player_car_receiveShadow on/off
		if (playerCar != null) {
			// Player car meshes receive shadows only at Ultra quality with shadows enabled.
			foreach (var mesh in playerCar.gameObject.transform.GetComponentsInChildren<MeshRenderer>()) {
				mesh.receiveShadows = (GameSettings.graphicQuality == GameSettings.GraphicsQuality.Ultra && enableShadows);
			}
		}
	}	
	
	public static void updatePlayerGraphicsQuality ()
	{
		// Night levels switch headlights and red lights on and set the static flags from quality.
		// Day levels force all three groups static and switch them off.
		if (LevelInfo.l [currentLevel].nightMode) {
			// Red and brake lights stay static unless the quality is above Ultra, and the reverse
			// light unless it is above Normal.
			bool redLightsDynamic = GameSettings.graphicQuality > GameSettings.GraphicsQuality.Ultra;
			bool reverseLightDynamic = GameSettings.graphicQuality > GameSettings.GraphicsQuality.Normal;
			
			playerCar.lights.staticRedLight = !redLightsDynamic;
			playerCar.lights.staticBrakeLight = !redLightsDynamic;
			playerCar.lights.staticReverseLight = !reverseLightDynamic;
			
			playerCar.lights.enableHeadLights (1);
			playerCar.lights.enableRedLights (true);
		} else {
			playerCar.lights.staticRedLight = true;
			playerCar.lights.staticBrakeLight = true;
			playerCar.lights.staticReverseLight = true;
			
			playerCar.lights.enableHeadLights (0);
			playerCar.lights.enableRedLights (false);
		}
	}
	
	public static void updateDeveloperModeOptions(){	
		
		//mirrorDistanceInput
		if (!String.IsNullOrEmpty (menuController.developerMenu.mirrorDistanceInput.text)) {
			int value;
			try {
				value = int.Parse (menuController.developerMenu.mirrorDistanceInput.text);
			} catch {
				value = 0;
			}			
			if (gameState == GameSession.GameState.RUNNING || gameState == GameSession.GameState.RUNNING_MINIMAL || gameState == GameSession.GameState.PAUSE){
				Debug.Log("[GameSession] mirror distance changed");
				if (camManager.currentMirrorCamera) {
					camManager.currentMirrorCamera.farClipPlane = value;
				}
				if (camManager.currentMirrorLeftCamera) {
					camManager.currentMirrorLeftCamera.farClipPlane = value;
				}
				if (camManager.currentMirrorRightCamera) {
					camManager.currentMirrorRightCamera.farClipPlane = value;
				}
			}
		}
	}
	#endregion
	#region level functions
	public static int currentLevel { get; private set; }
	public static int nextLevel { get; private set; }

	public static void loadLevel(int levelIndex){

		DorteTor.Timer.start ("GameSession.loadLevel("+levelIndex+")");
		// nextLevel and LOAD_LEVEL are set before currentLevel, so the state setter compares the
		// new index with the level just played. For example, a win on level 3 followed by
		// loadLevel(4) logs win-startNextLevel for level 3.
		nextLevel = levelIndex;
		gameState = GameSession.GameState.LOAD_LEVEL;
		currentLevel = levelIndex;

		// Loading Map And Lighting
		// --------------------------
		if (GameSettings.graphicQuality == GameSettings.graphicQualityOptions [0]) {
			mapChanger.setGraphicQuality ("LowQuality");
		} else {
			mapChanger.setGraphicQuality (string.Empty);
		}			
		mapChanger.loadMap (levelIndex);
		
		// The tag search runs after loadMap, so lights brought in by the new map are disabled too.
		if (LevelInfo.l [levelIndex].nightMode) {
			RenderSettings.ambientIntensity = 0.8f;
			foreach (var lightObject in GameObject.FindGameObjectsWithTag("DirectionalLight")){
				lightObject.GetComponent<Light>().enabled = false;
			}
		} else {
			RenderSettings.ambientIntensity = 1f;
		}
		// --------------------------

		restart ();
		// FindObjectsOfType scans the scene as it stands now, so this pass has to follow the map
		// load.
		updateObjectGraphicsQuality ();
		updatePlayerGraphicsQuality ();
		
		if (GameDebug.developerMode) {
			updateDeveloperModeOptions ();
		}
		
		gameSessionObject.resetParkingTimer ();

		//HUD
		menuController.levelStartMenu.setLevelInfo (levelIndex);
		//LoadPlayerData
		loadPlayerData ();
		
		// The stop key must match the start key built from the same index.
		DorteTor.Timer.stop ("GameSession.loadLevel("+levelIndex+")", true, true);
		
	}
	
	public static void loadNextLevel(){
		// Wraps around: with 10 levels, level 9 goes to 0.
		int levelIndex = (currentLevel + 1) % LevelInfo.l.Length;
		loadLevel (levelIndex);
	}
	public static void loadPrevLevel(){
		// Adding the length keeps the operand non-negative. From level 0 with 10 levels, (0 - 1 +
		// 10) % 10 = 9.
		int levelIndex = (currentLevel - 1 + LevelInfo.l.Length) % LevelInfo.l.Length;
		loadLevel (levelIndex);
	}

	public static void loadBackgroundMap(string mapName){
		DorteTor.Timer.start ("GameSession.loadBackgroundMap("+mapName+")");
		// A null map name skips the map and player data but still switches to MENU.
		if (mapName != null){
			// Loading Map And Lighting
			// --------------------------
			if (GameSettings.graphicQuality == GameSettings.graphicQualityOptions [0]) {
				mapChanger.setGraphicQuality ("LowQuality");
			} else {
				mapChanger.setGraphicQuality (string.Empty);
			}			
			// Menu maps load from a path of an underscore, the game code name, /Menu/, and then
			// the map name.
			mapChanger.loadMap ("_"+gameCodeName+"/Menu/" +mapName);
			restart ();
			loadPlayerData();
		}
		gameState = GameSession.GameState.MENU;
		
		DorteTor.Timer.stop ("GameSession.loadBackgroundMap("+mapName+")", true, true);
		
	}
	
	private static void loadPlayerData ()
	{
		//PlayerCar Color and Plate
		playerCar.setColor (PlayerData.getPlayerCar_color ());
		playerCar.setPlate (PlayerData.getPlate ());
	}
	#endregion
	#region analytics
	/// <summary>
	/// Event values are the parking timer rounded to a whole number. A win also logs the star count
	/// computed from that timer.
	/// </summary>
	private static void analytics_Level_Win(){
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "win", Mathf.RoundToInt(gameSessionObject.parkingTimer));
		int starCount = LevelInfo.calculateStarCount (currentLevel, gameSessionObject.parkingTimer);
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "win_starcount", starCount);
	}	
	private static void analytics_Level_Crash(){
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "crash", Mathf.RoundToInt(gameSessionObject.parkingTimer));
	}
	private static void analytics_Level_End(){
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "end", Mathf.RoundToInt(gameSessionObject.parkingTimer));
	}	
	private static void analytics_LevelStart(){
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "start", 0);
	}	
	private static void analytics_Level_PauseRetry(){
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "pause-retry", Mathf.RoundToInt(gameSessionObject.parkingTimer));
	}	
	private static void analytics_LevelCrashRetry(){
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "crash-retry", Mathf.RoundToInt(gameSessionObject.parkingTimer));
	}	
	private static void analytics_LevelCrashSkip(){
		// Reports the level's stored fail count instead of the timer.
		int failCount = LevelInfo.getPlayerStatLevelStat ("failCount", currentLevel);
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "crash-skipLevel", failCount);
	}	
	private static void analytics_LevelWinRetry(){
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "win-retry", Mathf.RoundToInt(gameSessionObject.parkingTimer));
	}	
	private static void analytics_LevelWinNextLevel(){
		analytics.Log ("Level", LevelInfo.getLevelName (currentLevel), "win-startNextLevel", Mathf.RoundToInt(gameSessionObject.parkingTimer));
	}	
	#endregion
	#region game states	
	public static void restart(){
		LogManager.Log ("[GameSession] restart");
		gameSessionObject.init ();
	}

	public static void resetCamera(){
		gameSessionObject.reset_camera (false);
	}
	public enum GameState{
		RUNNING,
		PAUSE,
		LOAD_LEVEL,
		MENU,
		END,
		RUNNING_MINIMAL //resets timescale
	}
	
	/// <summary>
	/// The state before the latest assignment. The RUNNING and LOAD_LEVEL branches read it to tell
	/// resumes and retries apart.
	/// </summary>
	public static GameState gameState_old { get; private set; }
	private static GameState _gameState = GameState.MENU;
	public static GameState gameState {
		get{ return _gameState; }
		set { 
			// The old state is recorded before the switch, and assigning the same state again
			// reruns its branch.
			gameState_old = _gameState;
			_gameState = value;
            LogManager.Log ("[GameSession] gameState : " + _gameState);
			switch (_gameState) {
			// Resets input and camera and returns control without firing the delegate, stopping
			// music or logging a start.
			case GameState.RUNNING_MINIMAL:
					InputManager.reset ();
					InputManager.show_GUI (true);
					gameSessionObject.reset_camera (true);
                    playerCar.gameObject.GetComponent<RCCCarControllerV2>().canControl = true;
					Time.timeScale = 1;
				break;
			case GameState.RUNNING:
					// Listeners run first. FPS_Monitor, for one, resets its average here.
					onGameStateChange_RUNNING();
					if (menuController != null){
						menuController.stopMusic ();
					}
					// Resuming from PAUSE keeps input and camera as they were and logs no new
					// start. Any other entry resets them and counts as a level start.
					if (gameState_old != GameState.PAUSE) {
						InputManager.reset ();
						gameSessionObject.reset_camera (true);
						analytics_LevelStart ();
					}
					InputManager.show_GUI (true);
					playerCar.muteAllSounds (false);
                    playerCar.gameObject.GetComponent<RCCCarControllerV2>().canControl = true;
					Time.timeScale = 1;
				break;
			case GameState.PAUSE :
					Time.timeScale = 0;
					playerCar.muteAllSounds (true);
					InputManager.show_GUI (false);
				break;

			case GameState.LOAD_LEVEL:
					Time.timeScale = 0;
					onGameStateChange_LOAD_LEVEL();
					// From PAUSE, loading logs an end and a pause-retry. From END, the result and
					// the two level indices choose the retry or next-level event, and gameResult
					// then goes back to NULL so it is not reported twice.
					if (gameState_old == GameState.PAUSE) {
						analytics_Level_End ();
						analytics_Level_PauseRetry ();
					} else if (gameState_old == GameState.END) {
						if (gameResult == GameResut.CRASH && nextLevel == currentLevel) {
							analytics_LevelCrashRetry ();
						}
						if (gameResult == GameResut.CRASH && nextLevel == currentLevel + 1) {
							analytics_LevelCrashSkip ();
						}
						if (gameResult == GameResut.WIN && nextLevel == currentLevel) {
							analytics_LevelWinRetry ();
						}
						if (gameResult == GameResut.WIN && nextLevel == currentLevel + 1) {
							analytics_LevelWinNextLevel ();
						}
						gameResult = GameResut.NULL;
					}
				break;
			case GameState.END :
                    Time.timeScale = 0;
					onGameStateChange_END();
					analytics_Level_End ();
					if (gameResult == GameResut.CRASH) {
						analytics_Level_Crash ();
					} else if (gameResult == GameResut.WIN) {
						analytics_Level_Win ();
					}

					// The mute is scheduled 0.5 s ahead through InvokeRealTime while the time
					// scale is already 0.
					InvokeRealTime.invoke (() => {
						playerCar.muteAllSounds(true);
					}, 0.5f);
					InputManager.show_GUI (false);
				break;
			case GameState.MENU :
					Time.timeScale = 1;
					if (menuController != null)
						menuController.startMusic ();
					InputManager.show_GUI (false);
				break;
			}
		}
	}
	
	/// <summary>
	/// Logs an error unless the move into the current _gameState is allowed: RUNNING from
	/// LOAD_LEVEL or PAUSE, PAUSE from RUNNING, LOAD_LEVEL from PAUSE, MENU or END, and END from
	/// RUNNING. Any move into MENU or RUNNING_MINIMAL passes. The new state must already be stored.
	/// </summary>
	private static void gameStateDebug (GameState oldGameState)
	{
		switch (_gameState) {
		case GameState.RUNNING_MINIMAL:
			return;
		case GameState.RUNNING:
			if (oldGameState == GameState.LOAD_LEVEL || oldGameState == GameState.PAUSE)
				return;
			break;
		case GameState.PAUSE:
			if (oldGameState == GameState.RUNNING)
				return;
			break;
		case GameState.LOAD_LEVEL:
            if (oldGameState == GameState.PAUSE || oldGameState == GameState.MENU || oldGameState == GameState.END)
                return;
			break;
		case GameState.MENU :
			return;
		case GameState.END:
			if(oldGameState == GameState.RUNNING) return;
			break;
		}
		LogManager.LogError ("[GameSession] gameState bug " + oldGameState + " => "+ _gameState);
	}
	#endregion
	#region gameResult

	public enum GameResut
	{
		WIN,
		CRASH,
		NULL
	}
	#endregion
	#region gameState functions
	public delegate void VoidFunction();
	/// <summary>
	/// Each delegate starts as an empty lambda, so the setter can invoke it without a null check.
	/// Listeners attach with +=.
	/// </summary>
	public static VoidFunction onGameStateChange_RUNNING = () => {
		
	};		
	public static VoidFunction onGameStateChange_LOAD_LEVEL = () => {
		
	};		
	public static VoidFunction onGameStateChange_END = () => {
		
	};
	#endregion
	#region gameResult
	/// <summary>
	/// Only reset to NULL here. It must hold WIN or CRASH before END for a win or crash event to be
	/// logged.
	/// </summary>
	public static GameResut gameResult = GameResut.NULL;	
	#endregion
}
