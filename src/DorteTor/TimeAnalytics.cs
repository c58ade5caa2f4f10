using System.Collections.Generic;

namespace DorteTor
{
	/// <summary>
	/// How long each (name, label) pair was in use, e.g. ("GameSettings.sound_mute", "True"), on
	/// Timer.inGameTime, so paused spans do not count. Totals go to analytics in whole seconds.
	/// </summary>
	public static class TimeAnalytics
	{
		private class Entry
		{
			public string name;
			public string label;
			public float total;
			public float start;
			public bool running;
		}

		private static Dictionary<string, Entry> entries = new Dictionary<string, Entry> ();

		private static Entry getEntry (string name, string label)
		{
			string key = name + "|" + label;
			Entry e;
			if (!entries.TryGetValue (key, out e)) {
				e = new Entry { name = name, label = label };
				entries [key] = e;
			}
			return e;
		}

		/// <summary>
		/// A timer that is already running keeps its start.
		/// </summary>
		public static void startTimer (string name, string label)
		{
			Entry e = getEntry (name, label);
			if (!e.running) {
				e.running = true;
				e.start = Timer.inGameTime;
			}
		}

		public static void stopTimer (string name, string label)
		{
			Entry e = getEntry (name, label);
			if (!e.running) {
				LogManager.Log ("[TimeAnalytics] timer not running : " + name + " " + label);
				return;
			}
			e.total += Timer.inGameTime - e.start;
			e.running = false;
		}

		public static bool isTimerRunning (string name, string label)
		{
			return getEntry (name, label).running;
		}

		/// <summary>
		/// Adds the running timers' time up to now to their totals; send also sends the totals (on
		/// pause, as a paused app may be closed without a quit).
		/// </summary>
		public static void update (bool send)
		{
			float now = Timer.inGameTime;
			foreach (Entry e in entries.Values) {
				if (e.running) {
					e.total += now - e.start;
					e.start = now;
				}
			}
			if (send) {
				sendTotals ();
			}
		}

		public static void sendAll ()
		{
			update (true);
		}

		/// <summary>
		/// Sends the whole seconds of each total and keeps the rest for the next send. Nothing is
		/// sent without an analytics object (minimal mode).
		/// </summary>
		private static void sendTotals ()
		{
			if (GameSession.analytics == null) {
				return;
			}
			foreach (Entry e in entries.Values) {
				long seconds = (long)e.total;
				if (seconds > 0) {
					GameSession.analytics.Log ("TimeAnalytics", e.name, e.label, seconds);
					e.total -= seconds;
				}
			}
		}
	}
}
