// Stand-in for the Google Analytics V4 plugin: prints one line per event.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession()
	{
		Console.WriteLine("[GoogleAnalyticsV4] session start");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Console.WriteLine("[GoogleAnalyticsV4] event " + eventCategory + "/" + eventAction + " label=" + eventLabel + " value=" + value);
	}
}
