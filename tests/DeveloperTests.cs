using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DeveloperTests
{
	const string developer = "--developer";

	static string[] shows(string commands, string options = developer) {
		return GameProcess.Run(commands, options).Split("> show");
	}

	[Fact]
	public void developerMenuOpensOverTheMenuShowsTheFilteredLogAndExitsBack() {
		var s = shows("click FooterMenu/Play;click DeveloperButton;show;click Panel/logMenuButton;type LogMenu/filterInput GameMap;show;click Panel/exitButton;show");
		Assert.Contains("menu: DeveloperMenu", s[1]);
		Assert.DoesNotContain("DeveloperButton", s[1]);
		Assert.Contains("ParametersMenu/pauseToggle", s[1]);
		Assert.DoesNotContain("ParametersMenu", s[2]);
		string log = s[2].Split('\n').Single(l => l.Contains("LogMenu/logText"));
		Assert.Contains("[GameMap] loaded : _CarParking/Menu/MainMenu_1", log);
		Assert.DoesNotContain("[GameSession]", log);
		Assert.Contains("menu: LevelSelectMenu", s[3]);
		Assert.Contains("button /MenuController/DeveloperButton", s[3]);
	}

	[Fact]
	public void userAndDeveloperButtonsSetThePresets() {
		var s = shows("click DeveloperButton;click ParametersMenu/developerButton;show;click ParametersMenu/userButton;show");
		string toggles(string show) => string.Join(" ", Regex.Matches(show, "(?:pause|levelEnd|levelLock|showFPS)Toggle \"[^\"]*\" (on|off)").Select(m => m.Groups[1].Value));
		Assert.Equal("off off off on", toggles(s[1]));
		Assert.Equal("on on on off", toggles(s[2]));
	}

	[Fact]
	public void levelLockLevelEndPauseAndFPSTogglesTakeEffect() {
		var s = shows("click DeveloperButton;set ParametersMenu/levelLockToggle off;set ParametersMenu/levelEndToggle off;set ParametersMenu/pauseToggle off;set ParametersMenu/showFPSToggle on;click Panel/exitButton;"
			+ "click FooterMenu/Play;show;click Levels/Slot1/level;click startButton;wait 0.1;press Gas;wait 3.8;release Gas;press Brake;wait 3;focus off;show");
		Assert.DoesNotContain("(not interactable)", string.Concat(s[1].Split('\n').Where(l => l.Contains("/Levels/"))));
		Assert.Contains("gui: (", s[1]);
		Assert.Contains("Level End", s[2]);
		Assert.Contains("state: RUNNING", s[2]);
		Assert.Contains("timeScale: 1", s[2]);
	}

	[Fact]
	public void mirrorInputsReapplyTheCameraAndABadNumberIsPutBack() {
		string output = GameProcess.Run(CameraTests.drive + "click CameraButton;click CameraButton;click DeveloperButton;type ParametersMenu/mirrorFPSInput abc;show;"
			+ "type ParametersMenu/mirrorFPSInput 20;set ParametersMenu/mirrorResolutionDropdown 2;set ParametersMenu/mirrorHighQualityToggle on;type ParametersMenu/mirrorDistanceInput 50", developer);
		Assert.Contains("ParametersMenu/mirrorFPSInput \"10\"", output);
		Assert.Contains("mirrorCamera started : divider:4 fps:20 highQuality:True", output);
		Assert.Contains("[GameSession] mirror distance changed", output);
	}

	[Fact]
	public void adTimeAndShadowBiasInputsSetTheirValues() {
		CameraTests.toMainMenu();
		GameDebug.developerMode = true;
		try {
			InProcess.Do("click FooterMenu/Play;click Levels/Slot1/level;click DeveloperButton;type ParametersMenu/adTimeInput 5;type ParametersMenu/adTimeInput zz;type ParametersMenu/shadowBiasInput 0.5");
			Assert.Equal(5, AdUtility.MIN_INTERSTITIAL_AD_TIME);
			Assert.Equal("5", GameSession.menuController.developerMenu.adTimeInput.text);
			var lights = GameObject.FindGameObjectsWithTag("DirectionalLight");
			Assert.NotEmpty(lights);
			Assert.All(lights, l => Assert.Equal(0.5f, l.GetComponent<Light>().shadowBias));
		} finally {
			AdUtility.MIN_INTERSTITIAL_AD_TIME = 60;
			InProcess.Do("click Panel/exitButton");
			GameDebug.developerMode = false;
			CameraTests.toMainMenu();
		}
	}

	[Fact]
	public void performanceTestRunsInALevelAndOpensTheOutputTab() {
		var s = shows(CameraTests.drive + "click DeveloperButton;click Panel/testMenuButton;type TestMenu/objectRenderTimeInput 1;click TestMenu/objectRenderTimeButton;wait 20;show");
		Assert.Contains("menu: DeveloperMenu", s[1]);
		Assert.Contains("Panel/outputMenuButton \"Output\" (not interactable)", s[1]);
		Assert.Contains(" ms all objects", s[1]);
		Assert.Contains("FPS)  Prefabs/_CarParking/Obstacle", s[1]);
		Assert.Contains("state: RUNNING", s[1]);
	}

	[Fact]
	public void minimalModeDrivesTheMapWithoutEndOrTimeout() {
		var s = shows("show;press Gas;wait 3.8;release Gas;press Brake;wait 3;release Brake;press Gas;wait 62;show", "--minimal");
		Assert.Contains("map: _CarParking/Levels/Level_1", s[1]);
		Assert.Contains("[DORVANEX_ParkingMode] parking lot enter : ParkingLot", s[1]);
		Assert.Contains("[DORVANEX_ParkingMode] collision : ", s[1]);
		Assert.DoesNotContain("gameState : END", string.Concat(s));
		Assert.Contains("state: RUNNING_MINIMAL", s[2]);
	}
}
