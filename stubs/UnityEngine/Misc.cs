// Stands in for UnityEngine's Application, Debug, Input (touches), UnityException and RequireComponent.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {}

namespace UnityEngine
{
	public enum SystemLanguage { English = 10, Turkish = 37 }

	public static class Application
	{
		/// <summary>Set by Quit(); the example's loop ends on it (not Unity API).</summary>
		public static bool quitRequested { get; private set; }

		public static SystemLanguage systemLanguage {
			get {
				// Reads LANG: a value starting with "tr" gives Turkish, any other or none gives
				// English; Unity reports the device's language, which can be many others.
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return lang.StartsWith("tr", StringComparison.Ordinal) ? SystemLanguage.Turkish : SystemLanguage.English;
			}
		}

		public static void Quit() { quitRequested = true; }

		/// <summary>
		/// Only prints the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL: " + url); }
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + Text(message)); }

		/// <summary>One line on stdout; the stack trace goes to stderr.</summary>
		public static void LogException(Exception exception) {
			Console.WriteLine("ERROR: " + exception.GetType().Name + ": " + exception.Message);
			Console.Error.WriteLine(exception);
		}
	}

	public class UnityException : Exception
	{
		public UnityException() {}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
	}

	/// <summary>Touches come from SetTouch/RemoveTouch (not Unity API) and stay until removed.</summary>
	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();

		public static Touch[] touches { get { return current.ToArray(); } }

		public static void SetTouch(int fingerId, Vector2 position) {
			var touch = new Touch { fingerId = fingerId, position = position };
			int i = current.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) current.Add(touch);
			else current[i] = touch;
		}

		public static void RemoveTouch(int fingerId) {
			current.RemoveAll(t => t.fingerId == fingerId);
		}
	}
}
