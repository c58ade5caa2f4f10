/*
 * Measures frame rate two ways. A smoothed per-frame value is drawn on screen, and an average is
 * taken over running time from the third second on. The average resets when a run starts or while
 * a side mirror camera is active. When a level ends, the average is compared with a threshold for
 * the current quality and a flag is set. Once running resumes with auto graphics on, the flag, or
 * a sustained average below alertFPS, lowers the graphics settings.
 */
using System.Linq;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

public class FPS_Monitor : MonoBehaviour
{
	// Const
	// ---------------------------
	static float CALCULATE_START_TIME = 3f; // seconds
	static float CALCULATE_END_TIME = 5f; // seconds
	/// <summary>
	/// Length of the ramp over which the end-of-level threshold factor rises from 0.8 to 1.
	/// </summary>
	static float FPS_CORRECT_CALCULATE_TIME = 10f; // seconds


	// Property
	// ---------------------------
	public int minFPS_Ultra = 25;
	public int minFPS_Ultra_Night = 24;
	public int minFPS_High = 25;
	public int minFPS_High_Night = 24;
	public int minFPS_Normal_WithShadow = 25;
	public int minFPS_Normal_WithoutShadow = 24;
	public int alertFPS = 15;
	public bool showFPS = true;
	public float fontScale = 2f;

	public float totalTime{ get; private set;}
	public int totalFrameCount{ get; private set;}
	private float deltaTime = 0.0f;
	private float startTime = 0f;
	private int startFrameCount = 0;
	private float endTime = 0f;
	private bool optimizationRecommended = false;

	/// <summary>
	/// Returns -1 until the averaging window has opened. For example, 181 frames at 3.01 s and 301
	/// frames at 5.01 s give 120 / 2 = 60.
	/// </summary>
	public float getAverageFPS(){
		if (startTime == 0f || totalTime == startTime)
			return -1f;
		return (totalFrameCount - startFrameCount) / (totalTime - startTime);
	}

	void reset_averageFPS(){
		totalTime = 0f;
		totalFrameCount = 0;
		startTime = 0f;
		startFrameCount = 0;
	}
	
	void Start()
	{
		reset_averageFPS ();

		// Subscribing with += keeps other listeners, so every entry into RUNNING, including a
		// resume from pause, restarts the average.
		GameSession.onGameStateChange_RUNNING += () => {
			reset_averageFPS ();
		};		
		GameSession.onGameStateChange_END += () => {
			float averageFPS = getAverageFPS();

			//do log
			if(totalTime>CALCULATE_END_TIME)
				GameSession.analytics.Log("Average_FPS", GameSettings.getGraphicsConfigString(), LevelInfo.getLevelName(GameSession.currentLevel), Mathf.RoundToInt(averageFPS));
			
			// This check is skipped when auto configuration is off, when the run was too short, or
			// when quality is already the lowest option.
			if(GameSettings.autoGraphicsConfig && totalTime > CALCULATE_END_TIME && GameSettings.graphicQuality != GameSettings.graphicQualityOptions[0]){
				//bestGraphicsMode Night?
				bool bestGraphicsModeNight = LevelInfo.l[GameSession.currentLevel].nightMode;
				
				//Select min approriate FPS according to settings
				int minFPS = 0;
				float currentTime = (totalTime - CALCULATE_START_TIME);
				// Short runs are judged more leniently. At 8 s, currentTime is 5, the factor is
				// 0.8 + 0.2 * 0.5 = 0.9, and a threshold of 25 becomes 22.5.
				float adjustFPS = 0.8f + 0.2f * (Mathf.Min(currentTime,FPS_CORRECT_CALCULATE_TIME) / FPS_CORRECT_CALCULATE_TIME);

				switch (GameSettings.graphicQuality) {
				case GameSettings.GraphicsQuality.Normal:
					// Normal quality uses the with-shadow threshold only when shadows are on in a
					// day level.
					minFPS = GameSettings.shadowsEnabled && bestGraphicsModeNight == false ? minFPS_Normal_WithShadow : minFPS_Normal_WithoutShadow;
					if(averageFPS < minFPS * adjustFPS){
						optimizationRecommended = true;
					}
					break;
				case GameSettings.GraphicsQuality.High:
					minFPS = bestGraphicsModeNight ? minFPS_High_Night : minFPS_High;
					if(averageFPS < minFPS * adjustFPS){
						optimizationRecommended = true;
					}
					break;
				case GameSettings.GraphicsQuality.Ultra:
					minFPS = bestGraphicsModeNight ? minFPS_Ultra_Night : minFPS_Ultra;
					if (averageFPS < minFPS * adjustFPS) {
						optimizationRecommended = true;
					}
					break;
				}

				if(optimizationRecommended){
					GameSession.analytics.Log("Other", "FPS_Monitor.AutoLowerGraphics","Level : "+LevelInfo.getLevelName(GameSession.currentLevel), Mathf.RoundToInt(GameSession.parkingTimer));
				}

			}
		};
	}

	/// <summary>
	/// Monitoring is suspended while the left or right mirror camera is present, and Update resets
	/// the average each frame meanwhile.
	/// </summary>
	bool optimizationEnabled(){
		if (GameSession.camManager.currentMirrorLeftCamera || GameSession.camManager.currentMirrorRightCamera)
			return false;
		return true;
	}
	
	/// <summary>
	/// At Normal quality with shadows on, this only turns shadows off. Otherwise it steps one
	/// quality index down, stopping at 0.
	/// </summary>
	void lowerGraphicsSettings()
	{
		// Lower settings
		// ---------------------------
		if (GameSettings.graphicQuality == GameSettings.GraphicsQuality.Normal && GameSettings.shadowsEnabled == true) {
			// We cant do with shadows
			GameSettings.shadowsEnabled = false;
			return;
		}
		int currentGraphicsQualityIndex = GameSettings.getQualityIndex ();
		
		// Lower texture quality
		int nextGraphicsQualityIndex = currentGraphicsQualityIndex - 1;
		if (nextGraphicsQualityIndex < 0)
			nextGraphicsQualityIndex = 0;
		
		string currentTextureQuality = GameSettings.graphicQualityOptions_textureQuality [nextGraphicsQualityIndex];
		string nextTextureQuality = GameSettings.graphicQualityOptions_textureQuality [nextGraphicsQualityIndex + 1];
		
		// A change of texture quality needs a level reload. The game pauses, a warning appears
		// with its OK button hidden, and one frame later the new quality is applied and OK is
		// shown to restart the level.
		bool requireLevelRestart = currentTextureQuality != nextTextureQuality;
		if (requireLevelRestart) {
			GameSession.gameState = GameSession.GameState.PAUSE;

			GameSession.menuController.warningMenu.headerText.text = "Auto Graphics Configuration";
			GameSession.menuController.warningMenu.infoText.text = "Please wait...";
			GameSession.menuController.warningMenu.OKButton.gameObject.SetActive (false);

			GameSession.menuController.warningMenu.onOKButton = () => {
				GameSession.loadLevel (GameSession.currentLevel);
				GameSession.menuController.startGame_afterNextFrame ();
			};
			
			GameSession.menuController.showWarningMenu ();
			InvokeRealTime.invokeAtFrame (() => {
				GameSettings.graphicQuality = GameSettings.graphicQualityOptions [nextGraphicsQualityIndex];
				
				GameSession.menuController.warningMenu.infoText.text = "Graphics quality: "+GameSettings.graphicQuality;
				GameSession.menuController.warningMenu.OKButtonText.text = "restart level";
				GameSession.menuController.warningMenu.OKButton.gameObject.SetActive (true);
			}, 1);
		} else {
			// The pause-then-run pair wraps the quality change. Re-entering RUNNING fires its
			// listeners, which resets the average, and coming from PAUSE leaves input and camera
			// untouched.
			GameSession.gameState = GameSession.GameState.PAUSE;
			GameSettings.graphicQuality = GameSettings.graphicQualityOptions [nextGraphicsQualityIndex];
			GameSession.gameState = GameSession.GameState.RUNNING;
		}
	}
	
	void Update()
	{
		// Exponential moving average of unscaled frame time with weight 0.1. It keeps updating
		// outside RUNNING, so the display stays live.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

		if (GameSession.gameState != GameSession.GameState.RUNNING)
			return;

		if (!optimizationEnabled ()) {
			reset_averageFPS();
			return;
		}

		// Average FPS calculate
		totalTime += Time.unscaledDeltaTime;
		totalFrameCount += 1;
		// The window opens on the first frame past 3 s, leaving load-time stutter out of the
		// average.
		if (totalTime > CALCULATE_START_TIME && startTime == 0f) {
			startTime = totalTime;
			startFrameCount = totalFrameCount;
		}

		// Optimization
		if (GameSettings.autoGraphicsConfig == false)
			return;

		// A recommendation set at level end acts 0.5 s after the next run starts. Otherwise, an
		// average below alertFPS after 5 s lowers quality on every such frame until the lowest
		// option is reached.
		if (totalTime > 0.5f && optimizationRecommended) {
			optimizationRecommended = false;
			lowerGraphicsSettings();			
		} else if (totalTime > CALCULATE_END_TIME && getAverageFPS() < alertFPS && GameSettings.graphicQuality != GameSettings.graphicQualityOptions [0]) {
			lowerGraphicsSettings();
		}
	}
	
	void OnGUI()
	{
		if (showFPS == false)
			return;

		int w = Screen.width, h = Screen.height;
		
		GUIStyle style = new GUIStyle();
		
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperRight;
		// Font size scales with screen height. At 1080 px with fontScale 2, the rect is 21 px tall
		// and the font is 43.
		style.fontSize = Mathf.RoundToInt(fontScale * h * 2 / 100);
		style.normal.textColor = new Color (0.5f, 1.0f, 1.0f, 1.0f);
		
		float fps = 1.0f / deltaTime;
		if (fps < 0.01f)
			fps = 0f;
		string text = string.Format("({0:0.} fps - {1:0.} average)", fps, getAverageFPS());
		
		GUI.Label(rect, text, style);
	}
}
