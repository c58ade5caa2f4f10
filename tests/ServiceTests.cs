/*
 * Checks the online services, mostly through switches on PlayGamesPlatform: refuseSignIn,
 * loadScoresNeverAnswers and the list of held answers. Process runs check the pushed score,
 * analytics events and the push notification log. In-process tests flip the switches around a
 * level's best scores panel, and withLeaderboardSwitches clears them, signs in again and returns
 * to the main menu. The web request test serves "hello" from a local HttpListener and polls frames
 * until each callback answers or ten seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static GameProcess;

public class ServiceTests
{
	const string panel = "/MenuController/LevelStartMenu/BestScoresPanel/";

	[Fact]
	public void winPushesTheTimeAndPanelsListTheTopFiveWithRank() {
		string output = GameProcess.Run(openLevel1 + "show;" + pressStart + parkLevel1 + "show");
		// Unlike shows, this split keeps the text before the first show at index 0, so shows[1] is
		// the level start menu and shows[2] the level end.
		string[] shows = output.Split("> show");
		Assert.Contains("Login:True", shows[0]);
		Assert.Contains("bestScoresNameText \"Ayse | Mehmet | John | Elif | Can\"", shows[1]);
		Assert.Contains("playerRankText \"\"", shows[1]);
		Assert.Contains("PushScore:True", output);
		// After the win, the player's own time heads the list and pushes the last of the five
		// names out.
		Assert.Contains("LevelEndMenu/BestScoresPanel/Success/bestScoresNameText \"Player | Ayse | Mehmet | John | Elif\"", shows[2]);
		Assert.Contains("bestScoresValueText \"1) 5.03 | 2) 42.50", shows[2]);
		Assert.Contains("playerRankText \"RANK : 1\"", shows[2]);
	}

	/// <summary>
	/// Runs test from the in-process main menu and puts the leaderboard switches back after it.
	/// </summary>
	static void withLeaderboardSwitches(Action test) {
		InProcess.toMainMenu();
		try {
			test();
		} finally {
			PlayGamesPlatform.refuseSignIn = PlayGamesPlatform.loadScoresNeverAnswers = false;
			PlayGamesPlatform.heldAnswers.Clear();
			GameSession.googlePlayUtility.Login();
			InProcess.toMainMenu();
		}
	}

	[Fact]
	public void refusedSignInShowsLoginAndTheLoginButtonSignsInAndLoads() => withLeaderboardSwitches(() => {
		PlayGamesPlatform.refuseSignIn = true;
		GameSession.googlePlayUtility.Login();
		// With sign-in refused, the panel offers the login button. Clicking it after sign-in is
		// allowed again loads the list and hides the failure part.
		Assert.Contains(panel + "FailLogin/loginPlayGamesButton", InProcess.Do(openLevel1 + "show"));
		PlayGamesPlatform.refuseSignIn = false;
		string show = shows(InProcess.Do("click BestScoresPanel/FailLogin/loginPlayGamesButton;show"))[0];
		Assert.Contains(panel + "Success/bestScoresNameText \"Ayse", show);
		Assert.DoesNotContain("FailLogin", show);
	});

	[Fact]
	public void loginButtonReplyForALevelLeftBeforeItArrivesIsDropped() => withLeaderboardSwitches(() => {
		PlayGamesPlatform.refuseSignIn = true;
		GameSession.googlePlayUtility.Login();
		InProcess.Do(openLevel1.TrimEnd(';'));
		PlayGamesPlatform.refuseSignIn = false;
		PlayGamesPlatform.loadScoresNeverAnswers = true;
		var scores = GameSession.menuController.levelStartMenu.bestScoresPanel;
		InProcess.Do("click BestScoresPanel/FailLogin/loginPlayGamesButton;wait 2");
		// The login click started a held load for index 0, and this asks for index 1. Answering
		// the first leaves the panel loading, because it now wants index 1; answering the second
		// shows success.
		scores.loadWithQueue(1);
		InProcess.Do("wait 2.5");
		Assert.Equal(2, PlayGamesPlatform.heldAnswers.Count);
		Assert.True(scores.loadingObjects.activeSelf);
		PlayGamesPlatform.heldAnswers[0]();
		Assert.True(scores.loadingObjects.activeSelf);
		PlayGamesPlatform.heldAnswers[1]();
		Assert.True(scores.successObjects.activeSelf);
	});

	[Fact]
	public void usersTheLookupDoesNotReturnKeepNoNameAndTheLoadStillEnds() {
		InProcess.Do("show");
		// "u1" is found by the lookup but "gone" is not. Its username stays null and the callback
		// still receives the whole list.
		var scores = new Scores { list = new List<UserScore> { new UserScore { userId = "u1" }, new UserScore { userId = "gone" } } };
		Scores loaded = null;
		GameSession.googlePlayUtility.LoadUsers(scores, (s, error) => loaded = s);
		Assert.Equal(new[] { "Ayse", null }, loaded.list.Select(u => u.username));
	}

	[Fact]
	public void loadThatNeverAnswersShowsNetworkFailureAfterTimeout() => withLeaderboardSwitches(() => {
		PlayGamesPlatform.loadScoresNeverAnswers = true;
		// At 3.5 s the held load still shows the loading text. One second later the panel reports
		// a network error.
		Assert.Contains(panel + "Loading/Text", InProcess.Do(openLevel1 + "wait 3.5;show"));
		Assert.Contains(panel + "FailNetwork/Text \"Network error\"", InProcess.Do("wait 1;show"));
	});

	[Fact]
	public void bestScoresQueueFetchesOnlyTheLatestLevelAndDropsRepliesForALeftLevel() => withLeaderboardSwitches(() => {
		InProcess.Do(openLevel1 + "show");
		var scores = GameSession.menuController.levelStartMenu.bestScoresPanel;
		// Reports a score for index 2 first, so its final load includes the player and shows a
		// rank.
		Social.ReportScore(1000, LevelInfo.l[2].leaderboardId, ok => { });
		PlayGamesPlatform.loadScoresNeverAnswers = true;
		scores.loadWithQueue(0);
		InProcess.Do("show");
		// Asking for indexes 1 and 2 while the index 0 load is held queues only the latest, so
		// there is still just one held answer.
		scores.loadWithQueue(1);
		scores.loadWithQueue(2);
		InProcess.Do("show");
		Assert.Single(PlayGamesPlatform.heldAnswers);
		// Answering the index 0 load leaves the panel loading, since it now waits for index 2,
		// which is fetched exactly once.
		PlayGamesPlatform.heldAnswers[0]();
		Assert.True(scores.loadingObjects.activeSelf);
		PlayGamesPlatform.loadScoresNeverAnswers = false;
		string output = InProcess.Do("wait 4.2;show");
		Assert.Single(output.Split('\n'), l => l == "LoadScores");
		Assert.Contains("playerRankText \"RANK : 1\"", output);
	});

	[Fact]
	public void analyticsLogLevelEventsButtonsColourFPSAndTimesOnQuit() {
		string output = GameProcess.Run("click FooterMenu/Garage;click Colors/Red/color;click mainMenuButton;" + winLevel1
			+ "release Brake;click retryButton;wait 6;press Gas;press Left;wait 2;click skipLevelButton;quit");
		// Every listed event must appear with the analytics prefix. The timed settings events show
		// up because the run ends with quit.
		foreach (var e in new[] { "Buttons//GarageMenu/Colors/Red/color", "PlayerData/Color label=FF0000FF", "Level/1 label=start", "Level/1 label=end value=5", "Level/1 label=win value=5",
			"Level/1 label=win_starcount value=3", "Level/1 label=win-retry", "Average_FPS/High Auto Shadow label=1", "Level/1 label=crash value=7", "Level/1 label=crash-skipLevel",
			"TimeAnalytics/GameSettings.sound_mute label=False value=15", "TimeAnalytics/GameSettings.GraphicsConfig", "TimeAnalytics/PlayerData.Color", "TimeAnalytics/PlayerData.CameraName" })
			Assert.Contains("[GoogleAnalyticsV4] event " + e, output);
	}

	[Fact]
	public void openedPushNotificationIsLogged() {
		Assert.Contains("[OneSignal] push notification received.", GameProcess.Run("notify"));
	}

	[Fact]
	public void webRequestsHandTheBodyOrTheError() {
		InProcess.Do("show");
		// A second freePort call gives a port with no server, so that request must fail with an
		// error.
		string url = "http://127.0.0.1:" + freePort() + "/";
		var server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		Task.Run(() => serve(server));
		try {
			var web = GameObject.Find("/Plugins/WebRequestManager").GetComponent<WebRequestManager>();
			string text = null, refused = null;
			byte[] data = null;
			// text takes the error when the body is null, so a failed request also ends the
			// polling loop.
			web.getText(url + "hello", (t, e) => text = t ?? e);
			web.getBinary(url + "hello", (d, e) => data = d);
			web.getBinary("http://127.0.0.1:" + freePort() + "/", (d, e) => refused = e);
			var clock = Stopwatch.StartNew();
			while ((text == null || data == null || refused == null) && clock.Elapsed.TotalSeconds < 10) EngineLoop.Frame();
			Assert.Equal("hello", text);
			Assert.Equal(Encoding.UTF8.GetBytes("hello"), data);
			Assert.NotNull(refused);
		} finally {
			server.Stop();
		}
	}

	/// <summary>
	/// Answers every request with "hello" until Stop makes GetContext throw, which ends the loop
	/// quietly.
	/// </summary>
	static void serve(HttpListener server) {
		try {
			while (true) {
				var context = server.GetContext();
				context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("hello"));
				context.Response.Close();
			}
		} catch (Exception) {
		}
	}

	/// <summary>
	/// Binding to port 0 lets the system pick an unused port, which is read back and released.
	/// </summary>
	static int freePort() {
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}
}
