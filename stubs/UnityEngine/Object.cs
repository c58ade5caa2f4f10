// Stands in for UnityEngine.Object: Unity's null rule, Destroy at the end of the frame, Instantiate as a deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId = 1;
		static readonly List<Object> pendingDestroy = new List<Object>();

		readonly int instanceId = nextInstanceId++;
		internal bool destroyed;
		string objectName = string.Empty;

		public string name {
			get {
				Component c = this as Component;
				return c is null ? objectName : c.gameObject.name;
			}
			set {
				Component c = this as Component;
				if (c is null) objectName = value; else c.gameObject.name = value;
			}
		}

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return o is null || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return this == (other as Object); }

		public override int GetHashCode() { return instanceId; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		#region Destroy
		public static void Destroy(Object obj) {
			// A Transform is ignored silently here. Unity also refuses to destroy it, but logs an
			// error.
			if (IsNull(obj) || obj is Transform) return;
			foreach (Object o in pendingDestroy) if (ReferenceEquals(o, obj)) return;
			pendingDestroy.Add(obj);
		}

		internal static void DestroyPending() {
			Object[] list = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in list) {
				if (o.destroyed) continue;
				if (o is GameObject go) go.DestroyNow();
				else if (o is Component c) c.gameObject.RemoveComponent(c);
				else o.destroyed = true;
			}
		}

		internal static void RemoveRef<T>(List<T> list, T item) where T : class {
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}
		#endregion

		#region Instantiate
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject source = comp is null ? original as GameObject : comp.gameObject;
			// Any other Object, such as a Material, throws here, while Unity's Instantiate clones
			// any Object.
			if (source is null) throw new ArgumentException("Instantiate supports GameObjects and Components only.");

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			foreach (var pair in map) {
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			clone.name = source.name + " (Clone)";
			clone.transform.position = source.transform.position;
			clone.transform.rotation = source.transform.rotation;
			clone.transform.localScale = source.transform.localScale;
			return comp is null ? clone : map[comp];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
			var dst = new GameObject(src.name, (Transform)Activator.CreateInstance(src.transform.GetType(), true));
			dst.tag = src.tag;
			dst.SetActive(src.activeSelf);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) {
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(dst.transform, false);
			}
			return dst;
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map) {
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Every field not marked NonSerialized is copied here, private ones included.
					// Unity copies only serialized fields, so in a Unity clone a private field
					// without SerializeField keeps its default.
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map) {
			if (v is null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			// A UnityEvent field comes back with no listeners here, while Unity copies its
			// persistent listeners.
			if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
			if (v is Array a && a.Rank == 1) {
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				var n = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}
		#endregion

		public static T[] FindObjectsOfType<T>() where T : Object {
			var result = new List<T>();
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (!go.inScene || !go.activeInHierarchy) continue;
				if (go is T g) result.Add(g);
				foreach (Component c in go.components) if (c is T t) result.Add(t);
			}
			return result.ToArray();
		}
	}
}
