using System.Collections.Generic;
using UnityEngine;

namespace DorteTor
{
	/// <summary>
	/// Named stopwatches on real time, and the in-game time: real time since init without the
	/// paused spans. Pauses nest; the in-game time runs again after as many resumes as pauses.
	/// </summary>
	public static class Timer
	{
		private static Dictionary<string, float> startTimes = new Dictionary<string, float> ();

		private static float initTime = 0f;
		private static float pausedTime = 0f;
		private static float pauseStart = 0f;
		private static int pauseCount = 0;

		/// <summary>
		/// Resets the in-game time; stopwatches already started keep running.
		/// </summary>
		public static void init ()
		{
			initTime = Time.realtimeSinceStartup;
			pausedTime = 0f;
			pauseCount = 0;
		}

		public static void start (string name)
		{
			startTimes [name] = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// With log, the duration is printed; developerLog also puts the line in the developer
		/// menu's log, otherwise it only goes to the console.
		/// </summary>
		public static void stop (string name, bool log, bool developerLog = false)
		{
			float startTime;
			if (!startTimes.TryGetValue (name, out startTime)) {
				LogManager.LogError ("[Timer] not started : " + name);
				return;
			}
			startTimes.Remove (name);
			string line = "[Timer] " + name + " : " + (Time.realtimeSinceStartup - startTime).ToString ("0.000") + " s";

			if (log && developerLog) {
				LogManager.Log (line);
			} else if (log) {
				Debug.Log (line);
			}
		}

		public static void pause ()
		{
			if (pauseCount == 0) {
				pauseStart = Time.realtimeSinceStartup;
			}
			pauseCount++;
		}

		public static void resume ()
		{
			if (pauseCount == 0) {
				return;
			}
			pauseCount--;
			if (pauseCount == 0) {
				pausedTime += Time.realtimeSinceStartup - pauseStart;
			}
		}

		public static float inGameTime {
			get {
				float now = Time.realtimeSinceStartup;
				float paused = pausedTime + (pauseCount > 0 ? now - pauseStart : 0f);
				return now - initTime - paused;
			}
		}
	}
}
