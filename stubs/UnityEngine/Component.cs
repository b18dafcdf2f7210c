// Stand-in for the Unity engine: Component, Behaviour and the small built-in components (Camera, BoxCollider2D).
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go?.transform; }
		}

		public override string name {
			get { return go != null ? go.name : base.name; }
			set { if (go != null) go.name = value; else base.name = value; }
		}

		public T GetComponent<T>() {
			return go == null ? default(T) : go.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return go?.GetComponent(type);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return go == null ? default(T) : go.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return go == null ? new T[0] : go.GetComponentsInChildren<T>(includeInactive);
		}

		// A clone made by Instantiate starts with fresh engine state.
		internal virtual void ResetAfterClone(GameObject owner) {
			go = owner;
			destroyed = false;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && EngineLoop.suspend == 0) mb.Sync();
			}
		}
	}

	public sealed class BoxCollider2D : Behaviour {
	}

	public sealed class Camera : Behaviour {
		/// <summary>
		/// Here any camera in the scene is returned, and one is created when there is none; in
		/// Unity, main is the first enabled camera tagged MainCamera, or null.
		/// </summary>
		public static Camera main {
			get {
				var cam = (Camera)FindObjectOfType(typeof(Camera));
				if (cam == null) cam = new GameObject("Main Camera").AddComponent<Camera>();
				return cam;
			}
		}

		// Headless: screen and world coordinates are the same.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}
	}
}
