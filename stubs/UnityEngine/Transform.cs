// Stands in for UnityEngine.Transform and RectTransform: hierarchy, path lookups, local and world placement.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

		protected internal Transform() {}

		#region Hierarchy
		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform is not null) t = t.parentTransform;
				return t;
			}
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == null) p = null;
			if (ReferenceEquals(p, parentTransform)) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform is not null) RemoveRef(parentTransform.children, this);
			parentTransform = p;
			if (p is not null) p.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScale = p is null ? scale : Divide(scale, p.lossyScale);
			}
			if (wasActive && !gameObject.activeInHierarchy) EngineLoop.StopInactiveCoroutines();
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (c.gameObject.name == part) { next = c; break; }
				}
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
		#endregion

		#region Placement
		public Vector3 localPosition {
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Quaternion localRotation {
			get { return localRotationValue; }
			set { localRotationValue = value.Normalized(); }
		}

		public Vector3 localScale {
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return parentTransform is null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
			set { localPositionValue = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Multiplies scales axis by axis and ignores rotation: a parent scaled (2, 1, 1) with a
		/// child turned 90° about z gives (2, 1, 1) here, while Unity gives about (1, 2, 1).
		/// </summary>
		public Vector3 lossyScale {
			get { return parentTransform is null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRotation = localRotationValue * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void LookAt(Transform target) {
			rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		}

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
			return parentTransform is null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRotationValue) * (p - localPositionValue), localScaleValue);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
		}
		#endregion
	}

	public sealed class RectTransform : Transform
	{
		Vector2 sizeDeltaValue;

		public Vector2 sizeDelta {
			get { return sizeDeltaValue; }
			set { sizeDeltaValue = value; }
		}

		/// <summary>With the anchors together and the pivot in the middle, as a plain UI element has them.</summary>
		public Rect rect { get { return new Rect(-sizeDeltaValue.x / 2f, -sizeDeltaValue.y / 2f, sizeDeltaValue.x, sizeDeltaValue.y); } }
	}
}
