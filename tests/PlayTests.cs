/*
 * Checks play rules in two ways. The jobs region runs the game as a separate process with scripts
 * built from fixed drives (a crash, wins of levels 2 and 3, skips) and reads numbers and texts
 * from the shows. The rules region drives the shared in-process scene directly: it places the car
 * by hand and flips static switches such as the ad time, loaded ads and rating flags. Those
 * switches are restored in finally blocks, because every later in-process test shares the same
 * scene and statics.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameProcess;

public class PlayTests
{
	/// <summary>
	/// Steering left under gas for 2 seconds hits Obstacle_Left in level 1 and ends the level as a
	/// crash. It begins with pressStart, so it follows a level's start menu.
	/// </summary>
	const string crash = pressStart + "press Gas;press Left;wait 2;release Gas;release Left;";
	const string win2 = pressStart + "press Gas;press Right;wait 1.4;release Right;press Left;wait 1.4;release Left;wait 1.45;release Gas;press Brake;wait 3;";
	const string win3 = pressStart + "press Gas;wait 5.1;release Gas;press Brake;wait 1.5;";
	/// <summary>
	/// adSkip first closes the house ad with its exit button and waits a second before skipping.
	/// </summary>
	const string skip = crash + "click skipLevelButton;";
	const string adSkip = crash + "click exitButton;wait 1;click skipLevelButton;";

	/// <summary>
	/// Returns every decimal number on the first line holding key, counting only from key onward.
	/// Numbers without a decimal point are not matched, and First throws if no line holds key. For
	/// "x 1 speed 2.50 -0.30" and key "speed" it gives [2.5, -0.3].
	/// </summary>
	static float[] numbers(string show, string key) {
		string line = show.Split('\n').First(l => l.Contains(key));
		// The invariant culture reads the dot as the decimal point whatever the machine's locale.
		return Regex.Matches(line.Substring(line.IndexOf(key)), @"-?\d+\.\d+").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
	}

	#region jobs
	[Fact]
	public void pedalsDriveTheCar() {
		var s = shows(GameProcess.Run(startLevel1 + "show;press Gas;wait 1;show;press Right;wait 0.5;release Right;show;press Left;wait 1;release Left;show;release Gas;press Brake;wait 1;show"));
		Assert.Contains("hud: shown", s[0]);
		Assert.Contains("state: RUNNING", s[0]);
		Assert.Equal(0f, numbers(s[0], "speed")[0]);
		Assert.True(numbers(s[1], "speed")[0] > 5f && numbers(s[1], "speed")[3] > 0.5f);
		Assert.True(numbers(s[1], "timer:")[0] > 1f);
		// Index 1 of the rotation numbers is the heading. Steering right brings it between 10 and
		// 90, and steering left afterwards swings it past 0 to above 270.
		float heading = numbers(s[2], "rotation")[1], headingAfterLeft = numbers(s[3], "rotation")[1];
		Assert.True(heading > 10f && heading < 90f && numbers(s[2], "speed")[1] > 0f);
		Assert.True(headingAfterLeft > 270f);
		Assert.Equal(0f, numbers(s[4], "speed")[0]);
	}

	[Fact]
	public void parkingWinsWithHouseAdBestTimeAndStars() {
		// Two crash-skips move on to level 3, which win3 wins. The house ad shows first (s[0]),
		// and the level end menu only after its exit button (s[1]). The third star appears 1.5
		// seconds later (s[2]).
		var s = shows(GameProcess.Run(openLevel1 + skip + skip + win3 + "show;click exitButton;wait 1.2;show;wait 1.5;show;click levelSelectButton;show;click Levels/Slot3/level;show"));
		Assert.Contains("menu: OfflineAdMenu", s[0]);
		Assert.Contains("menu: LevelEndMenu", s[1]);
		Assert.Contains("levelNoText \"3\"", s[1]);
		Assert.Contains("TimeText_new \"New : 6.40\"", s[1]);
		Assert.Contains("TimeText_best \"Best : 6.40\"", s[1]);
		Assert.Contains("bestScoresValueText \"1) 6.40 |", s[1]);
		Assert.DoesNotContain("Star3", s[1]);
		Assert.Contains("StarPanel/Star3", s[2]);
		// Removing carriage returns lets the check require that the slot 4 line ends right after
		// its number, so level 4 is no longer marked locked.
		Assert.Contains("Slot4/level \"4\"\n", s[3].Replace("\r", ""));
		Assert.Contains("bestTimeText \"Best : 6.40\"", s[4]);
	}

	[Fact]
	public void crashGivesGameOver() {
		string output = GameProcess.Run(openLevel1 + crash + "show");
		Assert.Contains("collision : /GameMap/Obstacle_Left", output);
		Assert.Contains("menu: GameOverMenu", output);
		Assert.Contains("infoText \"Crashed !!!\"", output);
		Assert.Contains("levelNoText \"1\"", output);
	}

	[Fact]
	public void timeoutGivesGameOver() {
		var s = shows(GameProcess.Run(startLevel1 + "wait 59.8;show;wait 1;show"));
		Assert.Contains("state: RUNNING", s[0]);
		Assert.Contains("menu: GameOverMenu", s[1]);
		Assert.Contains("infoText \"Timeout !!!\"", s[1]);
	}

	[Fact]
	public void gameOverButtons() {
		// Substring drops the start click from crash, since retry has already started the level
		// again.
		string output = GameProcess.Run(openLevel1 + crash + "click retryButton;wait 0.1;show;" + crash.Substring(pressStart.Length) + "click levelSelectButton;show;click Levels/Slot1/level;"
			+ crash + "click mainMenuButton;show;" + openLevel1 + skip + "show");
		var s = shows(output);
		Assert.Contains("state: RUNNING", s[0]);
		// The timer under 0.2 s shows that retry restarts it instead of carrying on the crashed
		// run.
		Assert.True(numbers(s[0], "timer:")[0] < 0.2f);
		Assert.Contains("menu: LevelSelectMenu", s[1]);
		Assert.Contains("menu: MainMenu", s[2]);
		Assert.Contains("levelNameText \"Level : 2\"", s[3]);
		Assert.Contains("event Level/1 label=crash-skipLevel value=4", output);
	}

	[Fact]
	public void levelEndButtons() {
		var s = shows(GameProcess.Run(winLevel1 + "click retryButton;wait 0.1;show;" + parkLevel1 + "click nextLevelButton;show;"
			+ win2 + "click levelSelectButton;show;click Levels/Slot2/level;" + win2 + "click mainMenuButton;show"));
		Assert.Contains("state: RUNNING", s[0]);
		// Retry after the win puts the third position number back at 0.
		Assert.Equal(0f, numbers(s[0], "position")[2]);
		Assert.Contains("levelNameText \"Level : 2\"", s[1]);
		Assert.Contains("menu: LevelSelectMenu", s[2]);
		Assert.Contains("Slot3/level \"3\"\n", s[2].Replace("\r", ""));
		Assert.Contains("menu: MainMenu", s[3]);
	}

	[Fact]
	public void focusLossPausesTheLevel() {
		// Focus and pause commands are combined in turn. Focus loss opens the pause menu and stops
		// time, and continue resumes it. Then a pause on/off cycle is followed by retry. Finally
		// the player leaves to the main menu with focus lost and pauses, and time stays stopped
		// until focus returns: s[4], s[5], s[6].
		var s = shows(GameProcess.Run(startLevel1 + "press Gas;wait 0.5;focus off;show;focus on;wait 0.5;show;click continueButton;wait 0.5;show;"
			+ "pause on;pause off;click retryButton;wait 0.1;show;focus off;focus on;click exitToMainMenuButton;focus off;pause on;show;pause off;wait 0.1;show;focus on;wait 0.1;show"));
		Assert.Contains("menu: PauseMenu", s[0]);
		Assert.Contains("levelNoText \"1\"", s[0]);
		Assert.Contains("timeScale: 0", s[0]);
		Assert.Contains("menu: PauseMenu", s[1]);
		// The car does not move while the pause menu is up, even after focus returns, until
		// continue is clicked.
		Assert.Equal(numbers(s[0], "position"), numbers(s[1], "position"));
		Assert.Contains("timeScale: 1", s[2]);
		Assert.True(numbers(s[2], "position")[2] > numbers(s[0], "position")[2]);
		Assert.Contains("state: RUNNING", s[3]);
		Assert.True(numbers(s[3], "timer:")[0] < 0.2f);
		Assert.Contains("menu: MainMenu", s[4]);
		Assert.Contains("timeScale: 0", s[4]);
		Assert.Contains("timeScale: 0", s[5]);
		Assert.Contains("timeScale: 1", s[6]);
	}

	[Fact]
	public void appRateRemembersTheRateAcrossStarts() {
		string home = GameProcess.NewHome();
		// Five skips bring this run to level 6, and win3 wins it, which brings up the rate menu.
		// The rate button opens the store page and returns to the level end menu.
		string first = GameProcess.Run(openLevel1 + skip + skip + adSkip + skip + skip + win3 + "wait 3;show;click rateButton;show", "", home);
		var s = shows(first);
		Assert.Contains("app rate menu: shown", s[0]);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", first);
		Assert.DoesNotContain("app rate menu", s[1]);
		Assert.Contains("menu: LevelEndMenu", s[1]);
		// Shares HOME with the first run and starts at level 7. One ad skip and twelve skips reach
		// level 20, whose win must not ask again once the rate has been given.
		string second = GameProcess.Run("click FooterMenu/Play;click Levels/Slot7/level;" + adSkip + string.Concat(Enumerable.Repeat(skip, 12)) + win2 + "wait 2;show", "", home);
		Assert.Contains("levelNoText \"20\"", second);
		Assert.DoesNotContain("[AppRateMenu] show", second);
	}
	#endregion

	#region rules
	static MenuController menus { get { return GameSession.menuController; } }

	/// <summary>
	/// Puts the shared scene into a running level from whatever state the last test left. It lets
	/// pending timers run, hides the rate menu, shows the main menu, then loads and starts the
	/// level. The level index is zero-based: play(0) is level 1.
	/// </summary>
	static void play(int level) {
		InProcess.Do("wait 1");
		menus.appRateMenu.gameObject.SetActive(false);
		menus.showMainMenu(true);
		GameSession.loadLevel(level);
		menus.showLevelStartMenu();
		InProcess.Do("wait 0.1;click startButton;wait 0.1");
	}

	/// <summary>
	/// Teleports the car onto a named object of the level map, then waits a tenth of a second so
	/// the contact takes effect.
	/// </summary>
	static void moveCarTo(string name) {
		GameSession.playerCar.gameObject.transform.position = GameObject.Find("/GameMap/" + name).transform.position;
		InProcess.Do("wait 0.1");
	}

	/// <summary>
	/// A house ad may or may not be up, so it is closed only if open. The wait then lets the game
	/// over menu follow.
	/// </summary>
	static void closeAd() {
		if (menus.isMenuActive(menus.offlineAdMenu)) InProcess.Do("click exitButton");
		InProcess.Do("wait 0.6");
	}

	[Fact]
	public void onlyObstaclesCrashAndOnlyWhileRunning() {
		play(0);
		int fails = LevelInfo.getPlayerStatLevelStat("failCount", 0);
		// Placing the car here must keep the level RUNNING with parkingLot_status 0.
		GameSession.playerCar.gameObject.transform.position = new Vector3(0f, 0f, 20.5f);
		InProcess.Do("wait 0.2");
		Assert.Equal(GameSession.GameState.RUNNING, GameSession.gameState);
		Assert.Equal(0, GameSession.currentParkingLot.parkingLot_status);
		moveCarTo("Obstacle_Right");
		Assert.Equal(GameSession.GameState.END, GameSession.gameState);
		// A second obstacle hit after END must not count another failure, so failCount grows by
		// only one.
		moveCarTo("Obstacle_Side");
		Assert.Equal(fails + 1, LevelInfo.getPlayerStatLevelStat("failCount", 0));
	}

	[Fact]
	public void timeoutAtTheLevelsLimitNotCountingPause() {
		play(10);
		// The 30 seconds spent paused by focus loss are not counted. After 30 + 19.5 running
		// seconds the level still runs, and half a second more times it out, which puts this
		// level's limit at 50 seconds.
		InProcess.Do("wait 30;focus off;wait 30;focus on;click continueButton;wait 19.5");
		Assert.Equal(GameSession.GameState.RUNNING, GameSession.gameState);
		InProcess.Do("wait 0.5");
		closeAd();
		Assert.True(menus.isMenuActive(menus.gameOverMenu));
		Assert.Equal("Timeout !!!", menus.gameOverMenu.infoText.text);
	}

	[Fact]
	public void houseAdAtMostOncePerMinInterstitialAdTime() {
		int minTime = AdUtility.MIN_INTERSTITIAL_AD_TIME;
		try {
			// The minimum time between house ads is shortened to 5 seconds so the test can cross
			// it. The old value is restored in finally.
			AdUtility.MIN_INTERSTITIAL_AD_TIME = 5;
			InProcess.Do("wait 5");
			play(0);
			moveCarTo("Obstacle_Left");
			// This first crash shows no house ad even after the 5-second wait, but the crash on
			// level 3 right after does.
			Assert.False(menus.isMenuActive(menus.offlineAdMenu));
			play(2);
			moveCarTo("Obstacle_Left");
			Assert.True(menus.isMenuActive(menus.offlineAdMenu));
			InProcess.Do("wait 0.6");
			// While the ad is up, the game over menu stays hidden until the ad's exit button is
			// clicked.
			Assert.False(menus.isMenuActive(menus.gameOverMenu));
			InProcess.Do("click exitButton;wait 0.6;click retryButton;wait 0.1");
			moveCarTo("Obstacle_Left");
			// A crash soon after the last ad shows none. After 5 more seconds the next crash shows
			// one again.
			Assert.False(menus.isMenuActive(menus.offlineAdMenu));
			InProcess.Do("wait 5;wait 0.6;click retryButton;wait 0.1");
			moveCarTo("Obstacle_Left");
			Assert.True(menus.isMenuActive(menus.offlineAdMenu));
			// With an interstitial loaded and no minimum, the house ad is not shown, and the game
			// over menu still follows.
			AdMob.interstitialLoaded = true;
			AdUtility.MIN_INTERSTITIAL_AD_TIME = 0;
			InProcess.Do("click exitButton;wait 0.6;click retryButton;wait 0.1");
			moveCarTo("Obstacle_Left");
			Assert.False(menus.isMenuActive(menus.offlineAdMenu));
			InProcess.Do("wait 0.6");
			Assert.True(menus.isMenuActive(menus.gameOverMenu));
		} finally {
			AdUtility.MIN_INTERSTITIAL_AD_TIME = minTime;
			AdMob.interstitialLoaded = false;
		}
	}

	/// <summary>
	/// Wins the level by placing the car in the parking lot after setting the parking timer to
	/// time. It waits 3.5 seconds and reports whether the rate menu came up.
	/// </summary>
	static bool winAsksRate(int level, float time = 0f) {
		play(level);
		GameObject.Find("/GameSession").GetComponent<GameSessionScript>().updateParkingTimer(time);
		moveCarTo("ParkingLot");
		InProcess.Do("wait 3.5");
		return menus.appRateMenu.gameObject.activeSelf;
	}

	[Fact]
	public void appRateOncePerBandWithTwoStarsUntilRated() {
		try {
			InProcess.Do("wait 0.1");
			AdMob.interstitialLoaded = true;
			// Clears all three rating flags, so the sequence starts as if the player was never
			// asked.
			AppRateMenu.submitted = AppRateMenu.level6_shown = AppRateMenu.level20_shown = false;
			// The expected sequence runs as follows. Level 5 does not ask. Level 6 asks only for
			// the timer at 0, not at 30, and later closes the menu. Level 19 does not ask, level
			// 20 does. Once rated, clearing the band flags does not bring it back.
			Assert.False(winAsksRate(4));
			Assert.False(winAsksRate(5, 30f));
			Assert.True(winAsksRate(5));
			InProcess.Do("click laterButton");
			Assert.False(menus.appRateMenu.gameObject.activeSelf);
			Assert.False(winAsksRate(18));
			Assert.True(winAsksRate(19));
			InProcess.Do("click rateButton");
			Assert.False(menus.appRateMenu.gameObject.activeSelf);
			AppRateMenu.level6_shown = AppRateMenu.level20_shown = false;
			Assert.False(winAsksRate(5));
		} finally {
			AdMob.interstitialLoaded = false;
			AppRateMenu.submitted = AppRateMenu.level6_shown = AppRateMenu.level20_shown = false;
			menus.appRateMenu.gameObject.SetActive(false);
		}
	}

	[Fact]
	public void skipWithRewardedAdWaitsForTheAd() {
		try {
			// With a rewarded ad loaded, skip moves to index 3 and counts the skip at once. The
			// start menu opens only after the ad, here within a second.
			play(2);
			moveCarTo("Obstacle_Left");
			closeAd();
			int skips = LevelInfo.getPlayerStatLevelStat("skip", 2);
			AdMob.rewardedLoaded = true;
			InProcess.Do("click skipLevelButton;wait 0.1");
			Assert.Equal(3, GameSession.currentLevel);
			Assert.Equal(skips + 1, LevelInfo.getPlayerStatLevelStat("skip", 2));
			Assert.False(menus.isMenuActive(menus.levelStartMenu));
			InProcess.Do("wait 1");
			Assert.True(menus.isMenuActive(menus.levelStartMenu));
			InProcess.Do("click startButton;wait 0.1");
			// The crash right after the rewarded skip shows no house ad.
			moveCarTo("Obstacle_Left");
			Assert.False(menus.isMenuActive(menus.offlineAdMenu));
		} finally {
			AdMob.rewardedLoaded = false;
		}
	}
	#endregion
}
