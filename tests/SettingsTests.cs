/*
 * Drives the game through scripts of click, set, wait, focus and show commands, run in a separate
 * process by GameProcess.Run or in this one by InProcess.Do. The tests then check what it prints
 * about sound, graphics quality, shadows, lights and the FPS-driven auto configuration. shows
 * splits the output per show command, so each section is indexed in order. Runs given the same
 * home keep their choices, and the rules test restores the static GameSettings it changes.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameProcess;

public class SettingsTests
{
	/// <summary>
	/// Turns the level lock toggle off in developer mode, so the lighting test can open
	/// Levels/Slot5 directly.
	/// </summary>
	const string unlocked = "click DeveloperButton;set ParametersMenu/levelLockToggle off;click Panel/exitButton;";

	#region jobs
	[Fact]
	public void settingsSoundQualityShadowsAutoConfigAndBack() {
		string home = GameProcess.NewHome();
		var s = shows(GameProcess.Run("click FooterMenu/Settings;click soundButton;show;set autoGraphicsConfigToggle off;set graphicQualitySlider 3;show;"
			+ "set shadowsEnabledSlider 0;show;set autoGraphicsConfigToggle on;show;click mainMenuButton;show", "", home));
		Assert.Contains("soundButton \"Sound\" [Off]", s[0]);
		Assert.Contains("sound paused", s[0]);
		// Slider 3 is Ultra with shadow distance 40; shadows slider 0 then reports Disabled and
		// distance 0.
		Assert.Contains("graphicQualitySelectedText \"Ultra\"", s[1]);
		Assert.Contains("graphics: Ultra shadowDistance 40", s[1]);
		Assert.Contains("slider /MenuController/SettingsMenu/shadowsEnabledSlider 1\n", s[1]);
		Assert.Contains("shadowsEnabledSelectedText \"Disabled\"", s[2]);
		Assert.Contains("graphics: Ultra shadowDistance 0", s[2]);
		// Turning auto on resets to slider 2 (High), shadows back to 1 and distance 30, and locks
		// both sliders.
		Assert.Contains("graphicQualitySlider 2 (not interactable)", s[3]);
		Assert.Contains("shadowsEnabledSlider 1 (not interactable)", s[3]);
		Assert.Contains("graphics: High auto shadowDistance 30", s[3]);
		Assert.Contains("menu: MainMenu", s[4]);

		// Second run on the same home: sound starts Off, so the mute was stored, and one click
		// turns it back on.
		var again = shows(GameProcess.Run("click FooterMenu/Settings;show;click soundButton;show", "", home));
		Assert.Contains("soundButton \"Sound\" [Off]", again[0]);
		Assert.Contains("sound paused", again[0]);
		Assert.Contains("soundButton \"Sound\" [On]", again[1]);
		Assert.Contains("sound on", again[1]);
	}

	[Fact]
	public void aStoredQualityThatIsNoOptionFallsBackToHigh() {
		string home = GameProcess.NewHome();
		Directory.CreateDirectory(Path.Combine(home, ".config", "unity3d"));
		// Stored quality 25 matches no option, so startup falls back to High with auto config.
		File.WriteAllText(Path.Combine(home, ".config", "unity3d", "prefs.txt"), "i\tGameSettings.GraphicQuality\t25\n");
		string output = GameProcess.Run("show", "", home);
		Assert.Contains("menu: MainMenu", output);
		Assert.Contains("graphics: High auto shadowDistance 30", output);
	}

	[Fact]
	public void settingsFromThePauseMenuGoBackThereAndATextureTierChangeReloadsTheLevel() {
		// Slider 1 needs no reload, so the timer runs on to 1.2; slider 0 reloads the level, so
		// the timer restarts at 0.1 and loadMap appears twice.
		string output = GameProcess.Run(openLevel1 + "click startButton;wait 1;focus off;click settingsButton;"
			+ "set autoGraphicsConfigToggle off;set graphicQualitySlider 1;click mainMenuButton;show;click continueButton;wait 0.2;show;"
			+ "focus off;click settingsButton;set graphicQualitySlider 0;click mainMenuButton;click continueButton;wait 0.2;show");
		var s = shows(output);
		Assert.Contains("menu: PauseMenu", s[0]);
		Assert.Contains("timer: 1.2", s[1]);
		Assert.Contains("timer: 0.1", s[2]);
		Assert.Contains("state: RUNNING", s[2]);
		Assert.Equal(2, Regex.Matches(output, "loadMap : _CarParking/Levels/Level_1").Count);
	}

	[Fact]
	public void graphicsOnTheSceneFollowQualityShadowsAndNight() {
		var s = shows(GameProcess.Run(unlocked + "click FooterMenu/Settings;set autoGraphicsConfigToggle off;set graphicQualitySlider 1;show;set graphicQualitySlider 2;show;"
			+ "set graphicQualitySlider 3;click mainMenuButton;click FooterMenu/Play;click Levels/Slot5/level;show;click previousLevelButton;show;click mainMenuButton;click FooterMenu/Settings;set shadowsEnabledSlider 0;show", "--developer"));
		// Slider 1 lights without hard shadows and slider 2 adds them, yet the car receives none
		// at either.
		Assert.Contains("lights: Light on,", s[0]);
		// line narrows the check to the car: line, so shadow flags on other objects don't count.
		Assert.DoesNotContain("receives shadows", line(s[0], "car:"));
		Assert.Contains("lights: Light on Hard,", s[1]);
		Assert.DoesNotContain("receives shadows", line(s[1], "car:"));
		// At slider 3 the Slot5 level has the directional light off and headlights on; the
		// previous level is the reverse, with car shadows.
		Assert.Contains("DirectionalLight off", s[2]);
		Assert.Contains("HeadLight_L on, HeadLight_R on", s[2]);
		Assert.Contains("DirectionalLight on Hard, HeadLight_L off, HeadLight_R off", s[3]);
		Assert.Contains("receives shadows", line(s[3], "car:"));
		Assert.Contains("lights: Light on,", s[4]);
		Assert.DoesNotContain("receives shadows", line(s[4], "car:"));
	}

	[Fact]
	public void fpsMonitorShowsTheRateAndLowersTheQualityOnASlowDevice() {
		// With --fps 10, the quality reads Normal at 5.5 s; by 10.5 s a dialog reports Low and
		// pauses; OK restarts the level, so the timer reads 0.2.
		var s = shows(GameProcess.Run("click DeveloperButton;set ParametersMenu/showFPSToggle on;click Panel/exitButton;"
			+ openLevel1 + "click startButton;wait 5.5;show;wait 5;show;click OKButton;wait 0.2;show", "--developer --fps 10"));
		Assert.Contains("gui: (10 fps - ", s[0]);
		Assert.Contains("graphics: Normal auto", s[0]);
		Assert.Contains("state: RUNNING", s[0]);
		Assert.Contains("headerText \"Auto Graphics Configuration\"", s[1]);
		Assert.Contains("infoText \"Graphics quality: Low\"", s[1]);
		Assert.Contains("OKButton \"restart level\"", s[1]);
		Assert.Contains("state: PAUSE", s[1]);
		Assert.Contains("menu: none", s[2]);
		Assert.Contains("state: RUNNING", s[2]);
		Assert.Contains("graphics: Low auto", s[2]);
		Assert.Contains("timer: 0.2", s[2]);
	}
	#endregion

	#region rules
	[Fact]
	public void qualityRulesForReloadShadowsAndAutoConfig() {
		// Saves the current settings and stops time analytics; the finally block restores them,
		// reloads and restarts analytics.
		InProcess.Do("show");
		var quality = GameSettings.graphicQuality;
		bool shadows = GameSettings.shadowsEnabled, auto = GameSettings.autoGraphicsConfig;
		GameSettings.stopGraphicsTimeAnalytics();
		try {
			GameSettings.autoGraphicsConfig = false;
			GameSettings.graphicQuality = GameSettings.GraphicsQuality.High;
			// Loading at High sets the baseline: Normal needs no reload, but Low does and also
			// turns shadows off.
			GameSession.onGameStateChange_LOAD_LEVEL();
			GameSettings.graphicQuality = GameSettings.GraphicsQuality.Normal;
			Assert.False(GameSettings.reloadLevelRequired);
			Assert.True(GameSettings.shadowsEnabled);
			Assert.Equal(20f, QualitySettings.shadowDistance);
			GameSettings.graphicQuality = GameSettings.GraphicsQuality.Low;
			Assert.True(GameSettings.reloadLevelRequired);
			Assert.False(GameSettings.shadowsEnabled);
			Assert.Equal(0f, QualitySettings.shadowDistance);
			// Loading again at Low makes Low the baseline, so Ultra then needs a reload.
			GameSession.onGameStateChange_LOAD_LEVEL();
			GameSettings.graphicQuality = GameSettings.GraphicsQuality.Ultra;
			Assert.True(GameSettings.reloadLevelRequired);
			Assert.Equal(40f, QualitySettings.shadowDistance);
			GameSettings.shadowsEnabled = false;
			Assert.Equal(0f, QualitySettings.shadowDistance);

			// Enabling auto config overrides the manual choice with High, shadows on and distance
			// 30.
			GameSettings.autoGraphicsConfig = true;
			Assert.Equal(GameSettings.GraphicsQuality.High, GameSettings.graphicQuality);
			Assert.True(GameSettings.shadowsEnabled);
			Assert.Equal(30f, QualitySettings.shadowDistance);
		} finally {
			GameSettings.autoGraphicsConfig = auto;
			GameSettings.graphicQuality = quality;
			GameSettings.shadowsEnabled = shadows;
			GameSession.onGameStateChange_LOAD_LEVEL();
			GameSettings.startGraphicsTimeAnalytics();
		}
	}
	#endregion
}
