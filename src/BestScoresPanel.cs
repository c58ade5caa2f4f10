/*
 * Shows the leaderboard for one level in one of four panel states, fetching scores through
 * GameSession.googlePlayUtility. A request comes either from loadNow, which fires after a delay
 * and schedules its own timeout, or from loadWithQueue, which stores a pending level that Update
 * passes to updateQueue one request at a time. A reply is ignored unless it matches currentLevel.
 * setState then shows the success, login-failure or network-failure objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using C5;
using DorteTor;

public class BestScoresPanel : MonoBehaviour {

	public enum State { SUCCCESS , FAIL_NETWORK , FAIL_LOGIN , LOADING }
	
	static readonly float LOAD_BEST_SCORE_TIMEOUT = 4f;

	public Text bestScoresValueText;
	public Text bestScoresNameText;
	public Text playerRankText;

	public GameObject loadingObjects;
	public GameObject successObjects;
	public GameObject failLoginObjects;
	public GameObject failNetworkObjects;

	public Button loginPlayGamesButton;

	private int currentLevel;

	/// <summary>
	/// Level of the queued request in flight and the level waiting to start; -1 in either means
	/// none.
	/// </summary>
	private int currentLoadBestScore = -1;
	private int nextLoadBestScore    = -1;
	/// <summary>
	/// Real time at which the in-flight queued request began; 0 means no timer is running.
	/// </summary>
	private float loadBestScoreStart;

	private State currentState = State.LOADING;
	
	/// <summary>
	/// Lets the 5-second fallback run loadNow only if the login callback has not done so yet; the
	/// callback itself does not check the flag, so a late callback still loads again.
	/// </summary>
	private bool loginButtonRunning;

	void Start() {
		loginPlayGamesButton.onClick.AddListener(() => {
			setState(State.LOADING);
			loginButtonRunning = true;
			GameSession.googlePlayUtility.Login(() => {
				loginButtonRunning = false;
				loadNow(currentLevel , 0f);
			});
			InvokeRealTime.invoke(() => {
				if (loginButtonRunning) {
					loginButtonRunning = false;
					loadNow(currentLevel , 0f);
				}
			} , 5f);
		});
	}

	void Update() {
		updateQueue();
	}

	public void loadWithQueue(int level) {
		setState(State.LOADING);
		currentLevel               = level;
		nextLoadBestScore          = currentLevel;
	}

	public void loadNow(int level , float waitTime) {
		setState(State.LOADING);
		currentLevel               = level;
		InvokeRealTime.invoke(() => {
			GameSession.googlePlayUtility.LoadScores(LevelInfo.l[level].leaderboardId , (scores , error) => {
				// A reply for a level the panel has moved away from is dropped.
				if (level != currentLevel) return;
				if (!error) {
					updateBestScores(scores);
					setState(State.SUCCCESS);
				} else if (!GameSession.googlePlayUtility.isLoggedIn) {
					setState(State.FAIL_LOGIN);
				} else {
					setState(State.FAIL_NETWORK);
				}
			});
		} , waitTime);
		
		// Fires the timeout after the delay plus LOAD_BEST_SCORE_TIMEOUT and only acts while still
		// loading the same level, so a reply that has already arrived is never overwritten.
		InvokeRealTime.invoke(() => {
			if (currentState == State.LOADING && level == currentLevel) {
				if (!GameSession.googlePlayUtility.isLoggedIn) {
					setState(State.FAIL_LOGIN);
				} else {
					setState(State.FAIL_NETWORK);
				}
			}
		} , waitTime + LOAD_BEST_SCORE_TIMEOUT);
	}

	void updateQueue() {
		// A stale reply returns before clearing the slot, so in that case this timeout branch is
		// also what frees currentLoadBestScore; the failure state is shown only while the
		// timed-out level is still the current one.
		if (loadBestScoreStart > 0f && Time.realtimeSinceStartup - loadBestScoreStart > LOAD_BEST_SCORE_TIMEOUT) {
			LogManager.Log("[LevelStartMenu] load best score timeout");
			if (currentLoadBestScore == currentLevel) {
				setState(State.FAIL_NETWORK);
			}
			currentLoadBestScore = -1;
			loadBestScoreStart = 0;
		}
		// Starts at most one queued request; calling loadWithQueue again while one is in flight
		// only overwrites nextLoadBestScore, so only the latest level waits.
		if (currentLoadBestScore == -1 && nextLoadBestScore != -1) {
			currentLoadBestScore       = nextLoadBestScore;
			loadBestScoreStart         = Time.realtimeSinceStartup;
			nextLoadBestScore          = -1;
			var levelIndex             = currentLevel;
			GameSession.googlePlayUtility.LoadScores(LevelInfo.l[currentLevel].leaderboardId , (scores , error) => {
				if (levelIndex != currentLevel) return;
				currentLoadBestScore   = -1;
				loadBestScoreStart     = 0f;
				if (!error) {
					updateBestScores(scores);
					setState(State.SUCCCESS);
				} else if (!GameSession.googlePlayUtility.isLoggedIn) {
					setState(State.FAIL_LOGIN);
				} else {
					setState(State.FAIL_NETWORK);
				}
			});
		}
	}

	/// <summary>
	/// Exactly one of the four object groups stays active, matching currentState, which the loadNow
	/// timeout reads.
	/// </summary>
	void setState(State state) {
		currentState = state;
		successObjects.SetActive(state == State.SUCCCESS);
		loadingObjects.SetActive(state == State.LOADING);
		failLoginObjects.SetActive(state == State.FAIL_LOGIN);
		failNetworkObjects.SetActive(state == State.FAIL_NETWORK);
	}
	
	void updateBestScores(Scores scores) {
		var scoresValueString = string.Empty;
		var scoresNameString = string.Empty;
		foreach (var score in scores.list) {
			// The value is divided by 1000 and shown with two decimals, e.g. rank 3 with value
			// 12340 gives "3) 12.34"; names go into a parallel text so the lines match up.
			scoresValueString += score.rank + ") " + (string.Format("{0:0.00}" , score.value/1000f)) + "\n";
			scoresNameString  += score.username + "\n"; 
		}
		bestScoresNameText.text  = scoresNameString;
		bestScoresValueText.text = scoresValueString;
		// The rank line is cleared when there is no player entry or its rank is not positive.
		if (scores.player != null && scores.player.rank > 0) {
			playerRankText.text  = L.t("BestScores" , "RANK") + " : " + scores.player.rank;
		} else {
			playerRankText.text  = string.Empty;
		}
	}
	
}
