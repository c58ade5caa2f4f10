/*
 * Checks the level select, level start and garage menus. The first three tests drive a separate
 * game process and compare texts in the shows. The garage test runs two processes on one HOME, so
 * saved data must survive a restart. The last two drive the shared in-process scene: one reads
 * component fields, the other switches GameDebug.levelLockDisabled and puts the page, flag and
 * main menu back in a finally block.
 */
using Xunit;
using static GameProcess;

public class MenuTests
{
	[Fact]
	public void levelSelectPagesLocksAndStars() {
		// After winning level 1 the script pages forward twice and back twice. So s[1] is the last
		// page, holding only levels 19 and 20, and s[2] is the first page again.
		var s = shows(GameProcess.Run(winLevel1 + "release Brake;click levelSelectButton;show;click nextPageButton;click nextPageButton;show;"
			+ "click previousPageButton;click previousPageButton;show;click Levels/Slot3/level;click Levels/Slot2/level;show"));
		// Level 1 is won with three stars, level 2 is open without stars and level 3 stays locked,
		// as the end of each slot line shows.
		Assert.EndsWith("Slot1/level \"1\" [Star1 Star2 Star3]", line(s[0], "button /MenuController/LevelSelectMenu/Levels/Slot1").Trim());
		Assert.EndsWith("Slot2/level \"2\"", line(s[0], "button /MenuController/LevelSelectMenu/Levels/Slot2").Trim());
		Assert.EndsWith("\"3\" (not interactable)", line(s[0], "button /MenuController/LevelSelectMenu/Levels/Slot3").Trim());
		Assert.Contains("previousPageButton \"Previous\" (not interactable)", s[0]);
		Assert.Contains("Slot1/level \"19\" (not interactable)", s[1]);
		Assert.Contains("Slot2/level \"20\" (not interactable)", s[1]);
		Assert.DoesNotContain("Slot3", s[1]);
		Assert.Contains("nextPageButton \"Next\" (not interactable)", s[1]);
		Assert.Contains("Slot9/level \"9\" (not interactable)", s[2]);
		// Clicking the locked slot 3 opens nothing, so the start menu that follows belongs to
		// level 2.
		Assert.Contains("menu: LevelStartMenu", s[3]);
		Assert.Contains("levelNameText \"Level : 2\"", s[3]);
	}

	[Fact]
	public void levelStartShowsTheLevelAndMovesBetweenLevels() {
		var s = shows(GameProcess.Run(winLevel1 + "release Brake;click levelSelectButton;click Levels/Slot1/level;show;click nextLevelButton;show;click previousLevelButton;show;"
			+ "click changeLevelButton;show;click Levels/Slot1/level;click mainMenuButton;show;" + startLevel1 + "show"));
		Assert.Contains("levelNameText \"Level : 1\"", s[0]);
		Assert.Contains("bestTimeText \"Best : 5.03\"", s[0]);
		Assert.Contains("StarPanel/Star3", s[0]);
		Assert.Contains("bestScoresValueText \"1) 5.03", s[0]);
		Assert.Contains("previousLevelButton \"Previous Level\" (not interactable)", s[0]);
		Assert.DoesNotContain("nextLevelButton \"Next Level\" (not interactable)", s[0]);
		Assert.Contains("levelNameText \"Level : 2\"", s[1]);
		Assert.Contains("bestTimeText \"\"", s[1]);
		Assert.DoesNotContain("StarPanel", s[1]);
		Assert.Contains("nextLevelButton \"Next Level\" (not interactable)", s[1]);
		Assert.Contains("map: _CarParking/Levels/Level_2", s[1]);
		Assert.Contains("levelNameText \"Level : 1\"", s[2]);
		Assert.Contains("menu: LevelSelectMenu", s[3]);
		Assert.Contains("menu: MainMenu", s[4]);
		Assert.Contains("state: RUNNING", s[5]);
		Assert.Contains("map: _CarParking/Levels/Level_1", s[5]);
	}

	[Fact]
	public void garagePlateAndColourAreSavedAndShownOnTheCar() {
		// Both runs share this HOME, so the second process must read back the plate and colour the
		// first one saved.
		string home = GameProcess.NewHome();
		string first = GameProcess.Run("click FooterMenu/Garage;type plateInput 34 ABC 12;click Colors/Red/color;show;click mainMenuButton", "", home);
		Assert.Contains("car: plate \"34 ABC 12\" color #FF0000FF", shows(first)[0]);
		Assert.Contains("event PlayerData/Color label=FF0000FF", first);
		var second = shows(GameProcess.Run("show;click FooterMenu/Garage;show", "", home));
		Assert.Contains("car: plate \"34 ABC 12\" color #FF0000FF", second[0]);
		Assert.Contains("plateInput \"34 ABC 12\"", second[1]);
	}

	[Fact]
	public void aLevelMapsInteriorAndDashboardColoursGoToTheirOwnParts() {
		InProcess.toMainMenu();
		// TrimEnd drops the trailing ';', since Do splits on it and would otherwise pass an empty
		// line to Program.command.
		InProcess.Do(startLevel1.TrimEnd(';'));
		var parts = GameSession.playerCar.gameObject.GetComponent<DORVANEX_CarController_BodyParts>();
		// The interior and dashboard must end with two different colours, each taken from level 1.
		Assert.Equal("5A3C28FF", DORVANEX_Welbelix_Utility.ColorToHex(parts.interior_color));
		Assert.Equal("202020FF", DORVANEX_Welbelix_Utility.ColorToHex(parts.dashboard_color));
		InProcess.toMainMenu();
	}

	[Fact]
	public void levelSelectSlotsOnALaterPageOpenThatPagesLevels() {
		InProcess.toMainMenu();
		GameDebug.levelLockDisabled = true;
		try {
			// With the lock off, slot 1 on the second page opens level 10. The level select keeps
			// its page, so one more next reaches the third page, where slot 2 opens level 20,
			// whose next button is disabled.
			var s = shows(InProcess.Do("click FooterMenu/Play;click nextPageButton;click Levels/Slot1/level;show;click changeLevelButton;click nextPageButton;click Levels/Slot2/level;show"));
			Assert.Contains("levelNameText \"Level : 10\"", s[0]);
			Assert.Contains("levelNameText \"Level : 20\"", s[1]);
			Assert.Contains("nextLevelButton \"Next Level\" (not interactable)", s[1]);
		} finally {
			GameDebug.levelLockDisabled = false;
			// The page survives leaving the menu, so it is reset to the first page for later
			// tests.
			GameSession.menuController.levelSelectMenu.currentPage = 0;
			GameSession.menuController.showMainMenu(true);
			InProcess.Do("show");
		}
	}
}
