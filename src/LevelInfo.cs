using UnityEngine;

/// <summary>
/// The level table and the player's results per level, saved in PlayerPrefs. Levels are indexed
/// from 0; their names count from 1.
/// </summary>
public class LevelInfo
{
	public string map;
	public bool nightMode;
	public bool skipAd;
	/// <summary>
	/// star_1_time is the time limit; finishing within star_2_time or star_3_time gives 2 or 3 stars.
	/// </summary>
	public float star_1_time;
	public float star_2_time;
	public float star_3_time;
	public string leaderboardId;

	LevelInfo (string map, bool nightMode, bool skipAd, float star_1_time, float star_2_time, float star_3_time, string leaderboardId)
	{
		this.map = map;
		this.nightMode = nightMode;
		this.skipAd = skipAd;
		this.star_1_time = star_1_time;
		this.star_2_time = star_2_time;
		this.star_3_time = star_3_time;
		this.leaderboardId = leaderboardId;
	}

	#region levels
	public static LevelInfo[] l = new LevelInfo[] {
		new LevelInfo ("Levels/Level_1", false, true, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_1),
		new LevelInfo ("Levels/Level_2", false, true, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_2),
		new LevelInfo ("Levels/Level_3", false, false, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_3),
		new LevelInfo ("Levels/Level_1", false, false, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_4),
		new LevelInfo ("Levels/Level_2", true, false, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_5),
		new LevelInfo ("Levels/Level_3", false, false, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_6),
		new LevelInfo ("Levels/Level_1", false, false, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_7),
		new LevelInfo ("Levels/Level_2", false, false, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_8),
		new LevelInfo ("Levels/Level_3", false, false, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_9),
		new LevelInfo ("Levels/Level_1", true, false, 60f, 20f, 10f, LeaderboardIds.leaderboard_level_10),
		new LevelInfo ("Levels/Level_2", false, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_11),
		new LevelInfo ("Levels/Level_3", false, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_12),
		new LevelInfo ("Levels/Level_1", false, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_13),
		new LevelInfo ("Levels/Level_2", false, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_14),
		new LevelInfo ("Levels/Level_3", true, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_15),
		new LevelInfo ("Levels/Level_1", false, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_16),
		new LevelInfo ("Levels/Level_2", false, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_17),
		new LevelInfo ("Levels/Level_3", false, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_18),
		new LevelInfo ("Levels/Level_1", false, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_19),
		new LevelInfo ("Levels/Level_2", true, false, 50f, 20f, 10f, LeaderboardIds.leaderboard_level_20)
	};
	#endregion

	public static string getLevelName (int levelIndex)
	{
		return (levelIndex + 1).ToString ();
	}

	public static int calculateStarCount (int levelIndex, float time)
	{
		LevelInfo info = l [levelIndex];
		if (time <= info.star_3_time) {
			return 3;
		}
		if (time <= info.star_2_time) {
			return 2;
		}
		if (time <= info.star_1_time) {
			return 1;
		}
		return 0;
	}

	#region player data
	/// <summary>
	/// 0 when the level was never won.
	/// </summary>
	public static float getPlayerBestTime (int levelIndex)
	{
		return PlayerPrefsExtended.GetFloat ("LevelInfo.bestTime_" + levelIndex, 0f);
	}

	public static int getPlayerStarCount (int levelIndex)
	{
		return PlayerPrefsExtended.GetInt ("LevelInfo.starCount_" + levelIndex, 0);
	}

	/// <summary>
	/// Keeps the lower time and the star count of the kept time.
	/// </summary>
	public static void updatePlayerBestTime (int levelIndex, float time)
	{
		float bestTime = getPlayerBestTime (levelIndex);
		if (bestTime == 0f || time < bestTime) {
			LogManager.Log ("[LevelInfo] new best time : level " + getLevelName (levelIndex) + " " + time);
			PlayerPrefsExtended.SetFloat ("LevelInfo.bestTime_" + levelIndex, time);
			PlayerPrefsExtended.SetInt ("LevelInfo.starCount_" + levelIndex, calculateStarCount (levelIndex, time));
		}
	}

	/// <summary>
	/// stat is "failCount", "successCount" or "skip".
	/// </summary>
	public static int getPlayerStatLevelStat (string stat, int levelIndex)
	{
		return PlayerPrefsExtended.GetInt ("LevelInfo." + stat + "_" + levelIndex, 0);
	}

	public static void increasePlayerLevelStat (string stat, int levelIndex)
	{
		PlayerPrefsExtended.SetInt ("LevelInfo." + stat + "_" + levelIndex, getPlayerStatLevelStat (stat, levelIndex) + 1);
	}
	#endregion

	/// <summary>
	/// The first level is always open; the others open once the level before was won or skipped.
	/// An index past the last level is locked.
	/// </summary>
	public static bool isLevelLocked (int levelIndex)
	{
		if (levelIndex >= l.Length) {
			return true;
		}
		if (levelIndex == 0 || GameDebug.levelLockDisabled) {
			return false;
		}
		return getPlayerBestTime (levelIndex - 1) == 0f && getPlayerStatLevelStat ("skip", levelIndex - 1) == 0;
	}

	/// <summary>
	/// The last level has no next level to skip to.
	/// </summary>
	public static bool isSkipAvailable (int levelIndex)
	{
		return levelIndex < l.Length - 1;
	}
}
