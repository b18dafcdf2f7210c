// Stand-in for the Unity engine: GameObject (components, active state, lookup by name).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool asset;   // a prefab asset: outside the scene, never gets messages
		readonly Transform tr;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			EngineLoop.roots.Add(this);
		}

		public Transform transform {
			get { return tr; }
		}

		public bool activeSelf {
			get { return selfActive; }
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = tr; t != null; t = t.parentT)
					if (!t.go.selfActive) return false;
				return true;
			}
		}

		// In the scene (not a prefab asset), alive and active: the state in which messages are sent.
		internal bool IsLive {
			get {
				Transform t = tr;
				while (true) {
					if (!t.go.selfActive || t.go.destroyed) return false;
					if (t.parentT == null) return !t.go.asset;
					t = t.parentT;
				}
			}
		}

		internal void MarkAsset() {
			asset = true;
			EngineLoop.roots.Remove(this);
		}

		public void SetActive(bool value) {
			if (selfActive == value || destroyed) return;
			selfActive = value;
			EngineLoop.Refresh(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			if (type == typeof(Transform)) return tr;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) {
				Debug.LogError("AddComponent: cannot add " + type.Name + " to " + name);
				return null;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb && EngineLoop.suspend == 0) mb.Sync();
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			if (!includeInactive && !activeInHierarchy) return default(T);
			Component c = FindComponent(typeof(T), includeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) {
			if (!includeInactive && !selfActive) return;
			foreach (Component c in components)
				if (c is T t && !c.destroyed) found.Add(t);
			foreach (Transform child in tr.children)
				child.go.Collect(found, includeInactive);
		}

		// Depth-first search of this object and its children (active ones only unless asked).
		internal Component FindComponent(Type type, bool includeInactive) {
			if (destroyed || (!includeInactive && !selfActive)) return null;
			Component own = GetComponent(type);
			if (own != null) return own;
			foreach (Transform child in tr.children) {
				Component c = child.go.FindComponent(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		// Active objects only; a name with '/' is a path from a root object.
		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject root in EngineLoop.roots.ToArray()) {
				GameObject g = parts.Length == 1 ? root.FindActiveNamed(name) : root.FindPath(parts, 0);
				if (g != null) return g;
			}
			return null;
		}

		GameObject FindActiveNamed(string n) {
			if (!selfActive || destroyed) return null;
			if (name == n) return this;
			foreach (Transform child in tr.children) {
				GameObject g = child.go.FindActiveNamed(n);
				if (g != null) return g;
			}
			return null;
		}

		GameObject FindPath(string[] parts, int i) {
			if (!selfActive || destroyed || name != parts[i]) return null;
			if (i == parts.Length - 1) return this;
			foreach (Transform child in tr.children) {
				GameObject g = child.go.FindPath(parts, i + 1);
				if (g != null) return g;
			}
			return null;
		}
	}
}
