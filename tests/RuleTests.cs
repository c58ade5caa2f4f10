/*
 * Checks level data and timing rules by calling the game's static classes directly in the test
 * process: star counts and best times, level locks and skips on a fresh save, and the frame and
 * real-time scheduler. withFreshHome points HOME at a new empty folder for one test and puts the
 * old value back even when the test fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Runs the test on saved data of its own.
	/// </summary>
	static void withFreshHome(Action test) {
		string home = Environment.GetEnvironmentVariable("HOME");
		Environment.SetEnvironmentVariable("HOME", GameProcess.NewHome());
		try {
			test();
		} finally {
			Environment.SetEnvironmentVariable("HOME", home);
		}
	}

	[Fact]
	public void starsFollowTheLevelTimesAndTheBestTimeKeepsTheLower() {
		withFreshHome(() => {
			var level = LevelInfo.l[0];
			// Each star limit itself still earns that star, and 0.1 s more drops one, giving 3, 2,
			// 2, 1, 1, 0.
			var times = new[] { level.star_3_time, level.star_3_time + 0.1f, level.star_2_time, level.star_2_time + 0.1f, level.star_1_time, level.star_1_time + 0.1f };
			Assert.Equal(new[] { 3, 2, 2, 1, 1, 0 }, times.Select(t => LevelInfo.calculateStarCount(0, t)));
			Assert.Equal(0f, LevelInfo.getPlayerBestTime(0));
			LevelInfo.updatePlayerBestTime(0, 15f);
			// The slower 25 s does not replace 15 s. 15 s earns two stars, and 8 s later earns
			// three.
			LevelInfo.updatePlayerBestTime(0, 25f);
			Assert.Equal(15f, LevelInfo.getPlayerBestTime(0));
			Assert.Equal(2, LevelInfo.getPlayerStarCount(0));
			LevelInfo.updatePlayerBestTime(0, 8f);
			Assert.Equal(8f, LevelInfo.getPlayerBestTime(0));
			Assert.Equal(3, LevelInfo.getPlayerStarCount(0));
		});
	}

	[Fact]
	public void levelsOpenAfterAWinOrSkipAndAllWithLockDisabled() {
		withFreshHome(() => {
			int last = LevelInfo.l.Length - 1;
			// Index last + 1 lies past the last level and stays locked even with the lock
			// disabled.
			Func<bool[]> locked = () => new[] { 0, 1, 2, 3, last + 1 }.Select(LevelInfo.isLevelLocked).ToArray();
			Assert.Equal(new[] { false, true, true, true, true }, locked());
			LevelInfo.updatePlayerBestTime(0, 30f);
			// A win on index 0 opens index 1, and a skip of index 1 opens index 2. Index 3 stays
			// locked until the lock is disabled.
			LevelInfo.increasePlayerLevelStat("skip", 1);
			Assert.Equal(new[] { false, false, false, true, true }, locked());
			GameDebug.levelLockDisabled = true;
			Assert.Equal(new[] { false, false, false, false, true }, locked());
			Assert.True(LevelInfo.isSkipAvailable(last - 1));
			// Skipping is possible on the second-to-last level but not on the last.
			Assert.False(LevelInfo.isSkipAvailable(last));
		});
	}

	[Fact]
	public void invokeRealTimeRunsAfterFramesAndOnRealTimeAndCallbacksScheduleMore() {
		var calls = new List<string>();
		// The callback set for frame 2 runs on the second update. The two it schedules, one frame
		// ahead and at zero real-time delay, both run on the third update in that order.
		InvokeRealTime.invokeAtFrame(() => {
			calls.Add("a");
			InvokeRealTime.invokeAtFrame(() => calls.Add("b"), 1);
			InvokeRealTime.invoke(() => calls.Add("c"), 0f);
		}, 2);
		InvokeRealTime.update();
		Assert.Empty(calls);
		InvokeRealTime.update();
		Assert.Equal(new[] { "a" }, calls);
		InvokeRealTime.update();
		Assert.Equal(new[] { "a", "b", "c" }, calls);

		float scale = Time.timeScale, start = Time.realtimeSinceStartup;
		// Time scale 0 shows the delay counts real time, not game time: at 0.45 s "d" has not run,
		// and at 0.5 s it has.
		Time.timeScale = 0f;
		try {
			InvokeRealTime.invoke(() => calls.Add("d"), 0.5f);
			while (Time.realtimeSinceStartup < start + 0.45f) EngineLoop.Frame();
			InvokeRealTime.update();
			Assert.Equal(3, calls.Count);
			while (Time.realtimeSinceStartup < start + 0.5f) EngineLoop.Frame();
			InvokeRealTime.update();
			Assert.Equal("d", calls.Last());
		} finally {
			Time.timeScale = scale;
		}
	}
}
