// Stands in for UnityEngine's Application, Debug, Input (touches), UnityException and RequireComponent.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {}

namespace UnityEngine
{
	public enum SystemLanguage { English = 10, Turkish = 37, Unknown = 42 }

	public static class Application
	{
		/// <summary>Set by Quit(); the example's loop ends on it (not Unity API).</summary>
		public static bool quitRequested { get; private set; }

		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return lang.StartsWith("tr", StringComparison.Ordinal) ? SystemLanguage.Turkish : SystemLanguage.English;
			}
		}

		public static void Quit() { quitRequested = true; }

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
		public UnityException(string message) : base(message) {}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Touches come from SetTouch/RemoveTouch (not Unity API); their phases follow the frames: Began, then Moved or Stationary, then Ended for one frame.</summary>
	public static class Input
	{
		sealed class Finger
		{
			public int id;
			public Vector2 position;
			public Vector2 framePosition;
			public bool seen;
			public bool lifted;
			public bool ended;
		}

		static readonly List<Finger> fingers = new List<Finger>();
		static Touch[] current = new Touch[0];

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		public static void SetTouch(int fingerId, Vector2 position) {
			Finger f = fingers.Find(x => x.id == fingerId && !x.lifted);
			if (f == null) {
				f = new Finger { id = fingerId, position = position, framePosition = position };
				fingers.Add(f);
			}
			f.position = position;
		}

		public static void RemoveTouch(int fingerId) {
			foreach (Finger f in fingers) if (f.id == fingerId) f.lifted = true;
		}

		internal static void BeginFrame() {
			fingers.RemoveAll(f => f.ended);
			var list = new List<Touch>();
			foreach (Finger f in fingers) {
				TouchPhase phase;
				if (!f.seen) {
					f.seen = true;
					phase = TouchPhase.Began;
				} else if (f.lifted) {
					f.ended = true;
					phase = TouchPhase.Ended;
				} else {
					phase = f.position == f.framePosition ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				list.Add(new Touch { fingerId = f.id, position = f.position, phase = phase });
				f.framePosition = f.position;
			}
			current = list.ToArray();
		}
	}
}
