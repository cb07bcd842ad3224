// Stand-in for Unity's Transform: the parent/child hierarchy and local position, rotation and
// scale, from which the world values follow.
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// World position and rotation are composed from parentTr links on each read; SetParent
	/// captures the world values, relinks both children lists, then derives new local values from
	/// them.
	/// </summary>
	public class Transform : Component {
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() {
		}

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale {
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position {
			get { return parentTr != null ? parentTr.TransformPoint(localPos) : localPos; }
			set { localPos = parentTr != null ? parentTr.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation {
			get { return parentTr != null ? parentTr.rotation * localRot : localRot; }
			set { localRot = parentTr != null ? Quaternion.Inverse(parentTr.rotation) * value : value; }
		}

		// World scale, ignoring any rotation between the levels.
		public Vector3 lossyScale {
			get { return parentTr != null ? Vector3.Scale(parentTr.lossyScale, localScl) : localScl; }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Transform parent {
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			// An index out of range throws the list's ArgumentOutOfRangeException, where Unity
			// throws a UnityException.
			return children[index];
		}

		// A child by name, or a path of names such as "Arm/Hand"; inactive children are found too.
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in t.children) {
					if (child.go.objName == part) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				t = next;
			}
			return t;
		}

		// Keeps the world position, rotation and scale, like Unity's default.
		public void SetParent(Transform newParent) {
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentTr != null) {
				parentTr.children.Remove(this);
			}
			parentTr = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
				localScl = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
			World.Refresh(go);
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTr != null ? parentTr.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = parentTr != null ? parentTr.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(Divide(v.x, localScl.x), Divide(v.y, localScl.y), Divide(v.z, localScl.z));
		}

		static float Divide(float a, float b) {
			return b == 0 ? 0 : a / b;
		}
	}
}
