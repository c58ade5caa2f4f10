using UnityEngine;

/// <summary>
/// Logs through Debug and keeps every line in developerLog for the developer menu's log view.
/// </summary>
public sealed class LogManager
{
	private LogManager ()
	{
	}

	public static string developerLog = string.Empty;

	public static void Log (object message)
	{
		Debug.Log (message);
		developerLog += message + "\n";
	}

	public static void LogError (object message)
	{
		Debug.LogError (message);
		developerLog += message + "\n";
	}
}
