// Stand-in for the Unity engine: Transform (the object tree and local/world placement).
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Keeps a parent link, a child list and local position, rotation and scale, and derives world
	/// placement by walking the parent chain upward.
	/// </summary>
	public class Transform : Component {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation {
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale {
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position {
			get {
				Vector3 p = localPos;
				for (Transform t = parentT; t != null; t = t.parentT)
					p = t.localRot * Vector3.Scale(p, t.localScl) + t.localPos;
				return p;
			}
			set {
				if (parentT == null) { localPos = value; return; }
				Vector3 d = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
				localPos = Vector3.Unscale(d, parentT.lossyScale);
			}
		}

		public Quaternion rotation {
			get {
				Quaternion r = localRot;
				for (Transform t = parentT; t != null; t = t.parentT) r = t.localRot * r;
				return r;
			}
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		/// <summary>
		/// Unlike Unity, where lossyScale is public, it is internal here, so only code in this
		/// assembly can read it.
		/// </summary>
		internal Vector3 lossyScale {
			get {
				Vector3 s = localScl;
				for (Transform t = parentT; t != null; t = t.parentT) s = Vector3.Scale(s, t.localScl);
				return s;
			}
		}

		// Setting the parent keeps the world placement, as the engine does.
		public Transform parent {
			get { return parentT; }
			set { SetParentInternal(value, true); }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		internal void CopyLocal(Transform from) {
			localPos = from.localPos;
			localRot = from.localRot;
			localScl = from.localScl;
		}

		internal void SetParentInternal(Transform p, bool keepWorld) {
			if (p == parentT) return;
			for (Transform a = p; a != null; a = a.parentT)
				if (a == this) { Debug.LogError("Cannot make " + name + " a child of itself."); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (parentT != null) parentT.children.Remove(this);
			else EngineLoop.roots.Remove(go);
			parentT = p;
			if (p != null) p.children.Add(this);
			else if (!go.asset && !go.destroyed) EngineLoop.roots.Add(go);
			if (keepWorld) {
				position = wp;
				rotation = wr;
				localScl = p == null ? ws : Vector3.Unscale(ws, p.lossyScale);
			}
			EngineLoop.Refresh(go);
		}
	}
}
