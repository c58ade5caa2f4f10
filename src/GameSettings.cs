/*
 * Keeps sound and graphics settings in static fields, saving each change through
 * PlayerPrefsExtended and applying it to AudioListener or QualitySettings. The graphics quality
 * selects an index into three parallel arrays that give the Unity quality level, a texture label
 * and a shadow distance. init must run at start: it sets initRunning so setters skip analytics
 * stops, reload flagging and shadow derivation while stored values load. It also hooks GameSession
 * state events so that a texture label change reloads the level when the game next enters RUNNING.
 */
using System;
using System.Linq;
using UnityEngine;

public sealed class GameSettings
{
    private static readonly GameSettings instance = new GameSettings();
    
    // sound
    private static bool sound_mute_ = false;
    public static float sound_engineVolume = 0.5f;
    public static float sound_environmentVolume = 0.7f;


    // graphic settings
    // auto
    private static bool autoGraphicsConfig_;
    private static GraphicsQuality autoGraphicsConfig_DefaultGraphicsQuality = GraphicsQuality.High;
    //
    private static GraphicsQuality graphicQuality_;
    /// <summary>
    /// Position in this array is the QualitySettings level and indexes the two arrays below, e.g.
    /// High is index 2: Normal textures and shadow distance 30.
    /// </summary>
    public static readonly GraphicsQuality[] graphicQualityOptions = new GraphicsQuality[]{
        GraphicsQuality.Low, GraphicsQuality.Normal, GraphicsQuality.High, GraphicsQuality.Ultra
    };
    public static readonly string[] graphicQualityOptions_textureQuality = new string[]{
        "Low", "Normal", "Normal", "Normal"
    };
    public static readonly int[] graphicQualityOptions_shadowDistance = new int[]{
        0, 20, 30, 40
    };
    private static bool shadowsEnabled_;

    public enum GraphicsQuality { Low = 10, Normal = 20, High = 30, Ultra = 40 }





    private static bool initRunning = false;


    GameSettings()
    {
    }

    /// <summary>
    /// instance
    /// </summary>
    public static GameSettings Instance
    {
        get
        {
            return instance;
        }

    }

    /// <summary>
    /// all game mute.
    /// </summary>
    public static bool sound_mute
    {
        set
        {
            // During init no timer is stopped, but a new one is always started with the new value.
            if (!initRunning)
            {
            	DorteTor.TimeAnalytics.stopTimer (
            		"GameSettings.sound_mute", 
            		GameSettings.sound_mute.ToString ()
            	);
            }
			sound_mute_ = value;
            AudioListener.pause = value;
			
			PlayerPrefsExtended.SetInt("GameSettings.sound_mute", value ? 1 : 0);

			DorteTor.TimeAnalytics.startTimer (
				"GameSettings.sound_mute", 
				GameSettings.sound_mute.ToString ()
			);
		}
        get
        {
            return sound_mute_;
        }
    }


    public static bool reloadLevelRequired { get; private set; }



    // graphic settings
    public static string getGraphicsConfigString() {
        // Builds the analytics label, e.g. High with auto and shadows on gives High Auto Shadow.
        string v = GameSettings.graphicQuality.ToString("G");
        if (GameSettings.autoGraphicsConfig) {
            v += " Auto";
        }
        if (GameSettings.shadowsEnabled) {
            v += " Shadow";
        }
        return v;
    }

    public static void stopGraphicsTimeAnalytics() {
        DorteTor.TimeAnalytics.stopTimer ("GameSettings.GraphicsConfig", GameSettings.getGraphicsConfigString ());
	}

    public static void startGraphicsTimeAnalytics() {
		DorteTor.TimeAnalytics.startTimer ("GameSettings.GraphicsConfig", GameSettings.getGraphicsConfigString ());
	}

	public static bool isGraphicsTimeAnalyticsRunning() {
		return DorteTor.TimeAnalytics.isTimerRunning ("GameSettings.GraphicsConfig", GameSettings.getGraphicsConfigString ());
	}

	// auto
    public static bool autoGraphicsConfig {
        set
        {
        	// Changing graphics while the graphics timer runs only logs an error; the change still
        	// goes through.
        	if (isGraphicsTimeAnalyticsRunning ()) {
        		LogManager.LogError ("[GameSettings] change graphics settings && time analytics running");
        	}
            autoGraphicsConfig_ = value;
            // Turning auto on outside init resets quality to High.
            if (!initRunning
                && autoGraphicsConfig_
            ) {
                GameSettings.graphicQuality = autoGraphicsConfig_DefaultGraphicsQuality;
            }

            PlayerPrefsExtended.SetBool("GameSettings.AutoGraphicsConfig", value);
        }
        get
        {
            return autoGraphicsConfig_;
        }
    }

    public static int getQualityIndex() {
        return Array.IndexOf(graphicQualityOptions, GameSettings.graphicQuality);
    }

	// quality
    public static GraphicsQuality graphicQuality {
        set
        {
        	if (isGraphicsTimeAnalyticsRunning ()) {
        		LogManager.LogError ("[GameSettings] change graphics settings && time analytics running");
        	}
            // A value that is not in graphicQualityOptions gives -1 and throws before it is kept,
            // also during init, which catches that for stored values.
            int graphicQualityOptions_KEY = Array.IndexOf(graphicQualityOptions, value);
            if (graphicQualityOptions_KEY < 0) {
                throw new ArgumentOutOfRangeException("value");
            }
            // must be core quality conf data
            if (!initRunning) {
                // A reload is flagged only when the texture label changes, e.g. Low to Normal
                // flags it while Normal to Ultra does not. The old label comes from the quality
                // set earlier, which init supplies first.
                string coreGraphicQualityOptions_textureQuality_old = graphicQualityOptions_textureQuality[getQualityIndex ()];
                string coreGraphicQualityOptions_textureQuality_new = graphicQualityOptions_textureQuality[graphicQualityOptions_KEY];
                if (coreGraphicQualityOptions_textureQuality_old != coreGraphicQualityOptions_textureQuality_new) {
                    reloadLevelRequired = true;
                }
            }

            graphicQuality_ = value;
            PlayerPrefsExtended.SetInt("GameSettings.GraphicQuality", (int)graphicQuality_);
            
            // The option index is used directly as the Unity quality level, from Low 0 to Ultra 3.
            QualitySettings.SetQualityLevel(getQualityIndex());


            // Outside init the shadow flag follows the quality, so Low turns shadows off and every
            // other option turns them on.
            if (!initRunning) {
                // shadow support check
                shadowsEnabled = graphicQualityOptions_shadowDistance[graphicQualityOptions_KEY] > 0;
            }
        }
        get
        {
            return graphicQuality_;
        }
    }

    public static bool shadowsEnabled
    {
        set
        {
            if (isGraphicsTimeAnalyticsRunning ()) {
                LogManager.LogError ("[GameSettings] change graphics settings && time analytics running");
            }
            shadowsEnabled_ = value;
            PlayerPrefsExtended.SetBool("GameSettings.ShadowsEnabled", value);

            // The distance comes from the current quality, so quality must be set before shadows,
            // as init does.
            int graphicQualityOptions_KEY = getQualityIndex();

            /// quality settings are not enough for emulator, so use special shadow distance settings
            if (value) {
                QualitySettings.shadowDistance = graphicQualityOptions_shadowDistance[graphicQualityOptions_KEY];
            } else {
                QualitySettings.shadowDistance = 0;
            }
        }
        get
        {
            return shadowsEnabled_;
        }
    }





    /// <summary> 
    /// get all settings from local data.
    /// </summary>
    public static void init() {
        // Must run before other code reads settings; each call adds another pair of GameSession
        // handlers.
        initRunning = true;

        // config load
        reloadLevelRequired = true;
        // The flag starts true and any level load clears it, so entering RUNNING without a load
        // since init reloads the current level once.
        GameSession.onGameStateChange_LOAD_LEVEL += () =>
		{
			reloadLevelRequired = false;
		};
        GameSession.onGameStateChange_RUNNING += () =>
        {
            if (reloadLevelRequired)
            {
                // The reload happens in PAUSE, and RUNNING is set again a frame later; that passes
                // this check because the load cleared the flag.
                GameSession.gameState = GameSession.GameState.PAUSE;
                GameSession.loadLevel(GameSession.currentLevel);

                InvokeRealTime.invokeAtFrame(() =>
                {
                    GameSession.gameState = GameSession.GameState.RUNNING;
                }, 1);
            }
        };

		GameSettings.sound_mute = PlayerPrefsExtended.GetBool("GameSettings.sound_mute", false);

        // graphics settings load 
        try {
            // An invalid stored number makes the setter throw, and loading falls back to High.
            GameSettings.graphicQuality = (GraphicsQuality)PlayerPrefsExtended.GetInt("GameSettings.GraphicQuality", (int)autoGraphicsConfig_DefaultGraphicsQuality);
        } catch {
            GameSettings.graphicQuality = autoGraphicsConfig_DefaultGraphicsQuality;
        }
        
        GameSettings.shadowsEnabled = PlayerPrefsExtended.GetBool("GameSettings.ShadowsEnabled", true);
        
        GameSettings.autoGraphicsConfig = PlayerPrefsExtended.GetBool("GameSettings.AutoGraphicsConfig", true);

        // The graphics timer starts after all graphics values are loaded, so its label matches the
        // final configuration.
        GameSettings.startGraphicsTimeAnalytics();


        initRunning = false;
    }
}
