// Stands in for Unity's player loop (EngineLoop.Frame, not Unity API) and UnityEngine.Time on a fixed frame time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Frame() {
			MonoBehaviour[] live = MonoBehaviour.all.FindAll(Runs).ToArray();
			foreach (MonoBehaviour mb in live) {
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			CallStarted(live, "Update");
			StepCoroutines();
			CallStarted(live, "LateUpdate");
			PhysicsPass.Step();
			GUI.labels.Clear();
			// OnGUI runs once per frame here, while Unity calls it once for each GUI event, at
			// least for layout and for repaint.
			CallStarted(live, "OnGUI");
			Object.DestroyPending();
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			Time.Advance();
		}

		public static void SendToAll(string message, object arg) {
			foreach (MonoBehaviour mb in MonoBehaviour.all.FindAll(Runs).ToArray()) {
				if (Runs(mb)) Call(mb, message, arg);
			}
		}

		static bool Runs(MonoBehaviour mb) {
			return !mb.destroyed && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
		}

		static void CallStarted(MonoBehaviour[] live, string message) {
			foreach (MonoBehaviour mb in live) {
				if (mb.started && Runs(mb)) Call(mb, message, null);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				}
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message method by reflection, as Unity does; an exception is logged and the loop goes on.</summary>
		internal static void Call(MonoBehaviour mb, string message, object arg) {
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return;
			try {
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = methodName, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
			foreach (Coroutine c in coroutines) {
				if (ReferenceEquals(c.owner, owner) && c.methodName == methodName) c.done = true;
			}
		}

		internal static void StopInactiveCoroutines() {
			foreach (Coroutine c in coroutines) {
				if (!c.owner.gameObject.activeInHierarchy) c.done = true;
			}
		}

		static void StepCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					continue;
				}
				if (c.lastStepFrame < Time.frameCount && Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine c) {
			object y = c.waitFor;
			if (y is WaitForSeconds) return Time.scaledTime + 1e-6 >= c.resumeAt;
			if (y is AsyncOperation op) return op.isDone;
			return true;
		}

		static void Advance(Coroutine c) {
			c.lastStepFrame = Time.frameCount;
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				c.done = true;
				return;
			}
			if (!more) {
				c.done = true;
				return;
			}
			c.waitFor = c.routine.Current;
			if (c.waitFor is WaitForSeconds w) c.resumeAt = Time.scaledTime + w.seconds;
		}
		#endregion
	}

	public static class Time
	{
		/// <summary>
		/// Starts at 30 here, so time always moves in fixed steps, and 0 or less falls back to 30
		/// frames per second; Unity starts at 0, which means real time.
		/// </summary>
		static int captureFramerateValue = 30;
		static float timeScaleValue = 1f;
		internal static double scaledTime;
		static double unscaledTimeValue;

		public static int captureFramerate {
			get { return captureFramerateValue; }
			set { captureFramerateValue = value; }
		}

		static float frameTime { get { return 1f / (captureFramerateValue > 0 ? captureFramerateValue : 30); } }

		public static float timeScale {
			get { return timeScaleValue; }
			set { timeScaleValue = value; }
		}

		public static float deltaTime { get { return frameTime * timeScaleValue; } }
		public static float unscaledDeltaTime { get { return frameTime; } }
		public static float unscaledTime { get { return (float)unscaledTimeValue; } }
		/// <summary>
		/// Moves only by the fixed frame time at each Frame, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaledTimeValue; } }
		public static int frameCount { get; private set; }

		internal static void Advance() {
			unscaledTimeValue += frameTime;
			scaledTime += (double)frameTime * timeScaleValue;
			frameCount++;
		}
	}
}
