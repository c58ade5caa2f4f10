// Stands in for Unity's physics, plainly: box colliders as world-space boxes, enter/exit messages, no forces.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>
		/// Any collider but BoxCollider is a zero-size box at the object's position here, while
		/// Unity gives the collider's real extent.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t is not null; t = t.parentTransform) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb is not null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The axis-aligned box around the rotated, scaled box.</summary>
		public override Bounds bounds {
			get {
				Vector3 e = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				Quaternion r = transform.rotation;
				Vector3 ax = r * new Vector3(e.x, 0f, 0f), ay = r * new Vector3(0f, e.y, 0f), az = r * new Vector3(0f, 0f, e.z);
				Vector3 extents = new Vector3(
					Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.TransformPoint(center), extents * 2f);
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool freezeRotation;
	}

	public class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }

		public Collider collider { get; private set; }
	}

	/// <summary>Run by EngineLoop after LateUpdate: pairs of colliders on different bodies (at least one with a Rigidbody) that start to overlap get enter messages; trigger pairs that part get OnTriggerExit.</summary>
	internal static class PhysicsPass
	{
		sealed class Contact
		{
			public Collider a;
			public Collider b;
			public bool trigger;
		}

		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		internal static void Step() {
			var colliders = new List<Collider>();
			foreach (GameObject go in GameObject.all) {
				if (!go.inScene || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is Collider col) colliders.Add(col);
			}

			var now = new Dictionary<long, Contact>();
			var entered = new List<Contact>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// isKinematic is never read, so a kinematic body meeting another kinematic
					// body or a body-less collider still gets OnCollisionEnter here. Unity sends
					// collision messages only when a non-kinematic Rigidbody takes part.
					if (ReferenceEquals(ra, rb)) continue;
					if (!Overlap(a.bounds, b.bounds)) continue;
					int ia = a.GetInstanceID(), ib = b.GetInstanceID();
					long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
					Contact contact;
					if (!contacts.TryGetValue(key, out contact)) {
						contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
						entered.Add(contact);
					}
					now[key] = contact;
				}
			}

			var left = new List<Contact>();
			foreach (var pair in contacts) {
				Contact c = pair.Value;
				// Only trigger pairs are kept for exits. OnCollisionExit and the Stay messages are
				// never sent here, unlike Unity.
				if (!now.ContainsKey(pair.Key) && c.trigger && colliders.Contains(c.a) && colliders.Contains(c.b)) left.Add(c);
			}
			contacts = now;

			foreach (Contact c in entered) {
				if (c.trigger) {
					Send(c.a, "OnTriggerEnter", c.b);
					Send(c.b, "OnTriggerEnter", c.a);
				} else {
					Send(c.a, "OnCollisionEnter", new Collision(c.b));
					Send(c.b, "OnCollisionEnter", new Collision(c.a));
				}
			}
			foreach (Contact c in left) {
				Send(c.a, "OnTriggerExit", c.b);
				Send(c.b, "OnTriggerExit", c.a);
			}
		}

		static bool Overlap(Bounds p, Bounds q) {
			Vector3 pl = p.min, ph = p.max, ql = q.min, qh = q.max;
			return pl.x < qh.x && ph.x > ql.x && pl.y < qh.y && ph.y > ql.y && pl.z < qh.z && ph.z > ql.z;
		}

		/// <summary>To every MonoBehaviour on the collider's object and on its rigidbody's object, enabled or not, as Unity does.</summary>
		static void Send(Collider self, string message, object arg) {
			if (self.destroyed || !self.gameObject.activeInHierarchy) return;
			var targets = new List<GameObject> { self.gameObject };
			Rigidbody rb = self.attachedRigidbody;
			if (rb is not null && !ReferenceEquals(rb.gameObject, self.gameObject)) targets.Add(rb.gameObject);
			foreach (GameObject go in targets) {
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
					if (!mb.destroyed) EngineLoop.Call(mb, message, arg);
				}
			}
		}
	}
}
