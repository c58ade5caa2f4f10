using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs functions after a delay in real time (unaffected by timeScale) or after a number of frames.
/// update must be called once per frame.
/// </summary>
public sealed class InvokeRealTime
{
	private InvokeRealTime ()
	{
	}

	public delegate void void_function ();

	private class Entry
	{
		public void_function function;
		public float time;
		public int frames;
		public bool atFrame;
	}

	private static List<Entry> entries = new List<Entry> ();

	public static void invoke (void_function function, float seconds)
	{
		entries.Add (new Entry { function = function, time = Time.realtimeSinceStartup + seconds });
	}

	public static void invokeAtFrame (void_function function, int frames)
	{
		entries.Add (new Entry { function = function, frames = frames, atFrame = true });
	}

	/// <summary>
	/// Functions scheduled while this runs wait for a later call.
	/// </summary>
	public static void update ()
	{
		float now = Time.realtimeSinceStartup;
		foreach (Entry e in entries.ToArray ()) {
			bool due;
			if (e.atFrame) {
				e.frames--;
				due = e.frames <= 0;
			} else {
				due = now >= e.time;
			}
			if (due) {
				entries.Remove (e);
				e.function ();
			}
		}
	}
}
