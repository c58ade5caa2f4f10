/*
 * Checks the developer menu and minimal mode from outside the test process. Most tests start the
 * game as its own process with "--developer", or "--minimal" in the last one. They feed it a
 * semicolon-separated script through GameProcess.Run and assert on what each "show" printed, split
 * by shows so that s[0] is the first show. One test drives the in-process scene through InProcess
 * instead. It switches GameDebug.developerMode on itself, then resets the ad time to 60, leaves
 * the menu and clears the flag in a finally block, so the shared scene starts the next test from
 * the main menu.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameProcess;

public class DeveloperTests
{
	const string developer = "--developer";

	[Fact]
	public void developerMenuOpensOverTheMenuShowsTheFilteredLogAndExitsBack() {
		// The script produces three shows: s[0] is the developer menu, s[1] the log tab filtered
		// by "GameMap", and s[2] where the exit button leads back to.
		var s = shows(GameProcess.Run("click FooterMenu/Play;click DeveloperButton;show;click Panel/logMenuButton;type LogMenu/filterInput GameMap;show;click Panel/exitButton;show", developer));
		Assert.Contains("menu: DeveloperMenu", s[0]);
		Assert.DoesNotContain("DeveloperButton", s[0]);
		Assert.Contains("ParametersMenu/pauseToggle", s[0]);
		Assert.DoesNotContain("ParametersMenu", s[1]);
		// Single throws unless exactly one line holds the log text, so the filtered log must be
		// printed in one widget line.
		string log = s[1].Split('\n').Single(l => l.Contains("LogMenu/logText"));
		Assert.Contains("[GameMap] loaded : _CarParking/Menu/MainMenu_1", log);
		Assert.DoesNotContain("[GameSession]", log);
		Assert.Contains("menu: LevelSelectMenu", s[2]);
		Assert.Contains("button /MenuController/DeveloperButton", s[2]);
	}

	[Fact]
	public void userAndDeveloperButtonsSetThePresets() {
		var s = shows(GameProcess.Run("click DeveloperButton;click ParametersMenu/developerButton;show;click ParametersMenu/userButton;show", developer));
		// Collects the on/off word after each of the four toggles in the order they appear in the
		// show, giving a four-word string such as "off off off on".
		string toggles(string show) => string.Join(" ", Regex.Matches(show, "(?:pause|levelEnd|levelLock|showFPS)Toggle \"[^\"]*\" (on|off)").Select(m => m.Groups[1].Value));
		Assert.Equal("off off off on", toggles(s[0]));
		Assert.Equal("on on on off", toggles(s[1]));
	}

	[Fact]
	public void levelLockLevelEndPauseAndFPSTogglesTakeEffect() {
		// Turns the lock, end, pause and FPS toggles around, leaves the menu, then opens and parks
		// level 1. s[0] is the level select page and s[1] is the state after the win with focus
		// lost.
		var s = shows(GameProcess.Run("click DeveloperButton;set ParametersMenu/levelLockToggle off;set ParametersMenu/levelEndToggle off;set ParametersMenu/pauseToggle off;set ParametersMenu/showFPSToggle on;click Panel/exitButton;"
			+ "click FooterMenu/Play;show;click Levels/Slot1/level;" + pressStart + parkLevel1 + "focus off;show", developer));
		// Joins every level-select line so one check covers all slots: with the lock off, none may
		// be marked not interactable.
		Assert.DoesNotContain("(not interactable)", string.Concat(s[0].Split('\n').Where(l => l.Contains("/Levels/"))));
		Assert.Contains("gui: (", s[0]);
		// The show still mentions Level End, but with end and pause off the level keeps running at
		// time scale 1, even after focus is lost.
		Assert.Contains("Level End", s[1]);
		Assert.Contains("state: RUNNING", s[1]);
		Assert.Contains("timeScale: 1", s[1]);
	}

	[Fact]
	public void mirrorInputsReapplyTheCameraAndABadNumberIsPutBack() {
		// "abc" is not a number, so the show must list the input back at "10". The later inputs
		// restart the mirror camera, whose log line carries the new fps and quality.
		string output = GameProcess.Run(startLevel1 + "click CameraButton;click CameraButton;click DeveloperButton;type ParametersMenu/mirrorFPSInput abc;show;"
			+ "type ParametersMenu/mirrorFPSInput 20;set ParametersMenu/mirrorResolutionDropdown 2;set ParametersMenu/mirrorHighQualityToggle on;type ParametersMenu/mirrorDistanceInput 50", developer);
		Assert.Contains("ParametersMenu/mirrorFPSInput \"10\"", output);
		Assert.Contains("mirrorCamera started : divider:4 fps:20 highQuality:True", output);
		Assert.Contains("[GameSession] mirror distance changed", output);
	}

	[Fact]
	public void adTimeAndShadowBiasInputsSetTheirValues() {
		InProcess.toMainMenu();
		// Runs in the test process because it reads a static ad time and the scene's lights
		// directly.
		GameDebug.developerMode = true;
		try {
			InProcess.Do(openLevel1 + "click DeveloperButton;type ParametersMenu/adTimeInput 5;type ParametersMenu/shadowBiasInput 0.5");
			Assert.Equal(5, AdUtility.MIN_INTERSTITIAL_AD_TIME);
			var lights = GameObject.FindGameObjectsWithTag("DirectionalLight");
			Assert.NotEmpty(lights);
			Assert.All(lights, l => Assert.Equal(0.5f, l.GetComponent<Light>().shadowBias));
		} finally {
			// Leaves the developer menu before clearing the flag, so the next in-process test
			// finds the main menu and default values.
			AdUtility.MIN_INTERSTITIAL_AD_TIME = 60;
			InProcess.Do("click Panel/exitButton");
			GameDebug.developerMode = false;
			InProcess.toMainMenu();
		}
	}

	[Fact]
	public void performanceTestRunsInALevelAndOpensTheOutputTab() {
		var s = shows(GameProcess.Run(startLevel1 + "click DeveloperButton;click Panel/testMenuButton;type TestMenu/objectRenderTimeInput 1;click TestMenu/objectRenderTimeButton;wait 20;show", developer));
		Assert.Contains("menu: DeveloperMenu", s[0]);
		Assert.Contains("Panel/outputMenuButton \"Output\" (not interactable)", s[0]);
		Assert.Contains(" ms all objects", s[0]);
		Assert.Contains("FPS)  Prefabs/_CarParking/Obstacle", s[0]);
		Assert.Contains("state: RUNNING", s[0]);
	}

	[Fact]
	public void minimalModeDrivesTheMapWithoutEndOrTimeout() {
		// The drive that wins level 1 elsewhere, followed by 62 seconds of gas, must log the lot
		// entry and a collision. Even so, it must never log gameState END and still read
		// RUNNING_MINIMAL after more than a minute.
		string output = GameProcess.Run("show;" + parkLevel1 + "release Brake;press Gas;wait 62;show", "--minimal");
		var s = shows(output);
		Assert.Contains("map: _CarParking/Levels/Level_1", s[0]);
		Assert.Contains("[DORVANEX_ParkingMode] parking lot enter : ParkingLot", s[0]);
		Assert.Contains("[DORVANEX_ParkingMode] collision : ", s[0]);
		Assert.DoesNotContain("gameState : END", output);
		Assert.Contains("state: RUNNING_MINIMAL", s[1]);
	}
}
