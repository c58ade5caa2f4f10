// Stands in for UnityEngine.GameObject: components, active state, tags and scene lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		bool active = true;
		string tagName = "Untagged";

		public GameObject(string name) : this(name, new Transform()) {}

		internal GameObject(string name, Transform transform) {
			this.name = name;
			Attach(transform);
			all.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public string tag {
			get { return tagName; }
			// Any string is accepted here, while Unity throws for a tag that is not defined in the
			// tag manager.
			set { tagName = value; }
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				Transform p = transform.parentTransform;
				return active && (p is null || p.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Deactivation only stops coroutines here, while Unity also calls OnEnable or OnDisable on
		/// the behaviours it switches.
		/// </summary>
		public void SetActive(bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was && !activeInHierarchy) EngineLoop.StopInactiveCoroutines();
		}

		internal bool inScene { get { return !transform.root.gameObject.isPrefab; } }

		#region Components
		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour mb) MonoBehaviour.all.Add(mb);
		}

		internal void RemoveComponent(Component c) {
			RemoveRef(components, c);
			if (c is MonoBehaviour mb) RemoveRef(MonoBehaviour.all, mb);
			c.destroyed = true;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// No Awake or OnEnable is called here on the new component, unlike Unity, which calls them
		/// at once on an active object.
		/// </summary>
		public Component AddComponent(Type componentType) {
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			}
			if (typeof(Transform).IsAssignableFrom(componentType)) return ReplaceTransform(componentType);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			return c;
		}

		Transform ReplaceTransform(Type type) {
			Transform old = transform;
			if (type.IsInstanceOfType(old)) return old;
			var t = (Transform)Activator.CreateInstance(type, true);
			t.owner = this;
			t.localPosition = old.localPosition;
			t.localRotation = old.localRotation;
			t.localScale = old.localScale;
			t.parentTransform = old.parentTransform;
			if (t.parentTransform is not null) {
				List<Transform> siblings = t.parentTransform.children;
				siblings[siblings.FindIndex(x => ReferenceEquals(x, old))] = t;
			}
			foreach (Transform child in old.children) {
				child.parentTransform = t;
				t.children.Add(child);
			}
			components[0] = t;
			old.destroyed = true;
			return t;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() {
			var list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t) list.Add(t);
			foreach (Transform child in transform.children) child.gameObject.CollectInChildren(list, includeInactive);
		}
		#endregion

		#region Scene lookups
		public static GameObject Find(string name) {
			bool fromRoot = name.StartsWith("/");
			string[] parts = (fromRoot ? name.Substring(1) : name).Split('/', 2);
			foreach (GameObject go in all.ToArray()) {
				if (go.name != parts[0] || !go.inScene) continue;
				if (fromRoot && go.transform.parentTransform is not null) continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t is not null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			var list = new List<GameObject>();
			foreach (GameObject go in all) {
				if (go.tagName == tag && go.inScene && go.activeInHierarchy) list.Add(go);
			}
			return list.ToArray();
		}
		#endregion

		internal void DestroyNow() {
			Transform p = transform.parentTransform;
			if (p is not null) RemoveRef(p.children, transform);
			transform.parentTransform = null;
			MarkDestroyed();
		}

		void MarkDestroyed() {
			foreach (Transform child in transform.children.ToArray()) child.gameObject.MarkDestroyed();
			foreach (Component c in components) {
				if (c is MonoBehaviour mb) RemoveRef(MonoBehaviour.all, mb);
				c.destroyed = true;
			}
			RemoveRef(all, this);
			destroyed = true;
		}
	}
}
