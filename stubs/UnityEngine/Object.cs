// Stand-in for the Unity engine: UnityEngine.Object (names, the engine's null check, Instantiate, Destroy, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string objName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objName; }
			set { objName = value ?? ""; }
		}

		// A destroyed object compares equal to null, as in the engine.
		internal static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode() {
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString() {
			return name + " (" + GetType().Name + ")";
		}

		internal Object ShallowCopy() {
			return (Object)MemberwiseClone();
		}

		// ---- Instantiate ----

		public static T Instantiate<T>(T original) where T : Object {
			return (T)CloneObject(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = CloneObject(original);
			Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		static Object CloneObject(Object original) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) {
				Object plain = original.ShallowCopy();
				plain.name = original.name + "(Clone)";
				return plain;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			GameObject copy;
			EngineLoop.suspend++;
			try {
				copy = CloneTree(srcGo, null, map, made);
				foreach (Component c in made) RemapFields(c, map);
			} finally {
				EngineLoop.suspend--;
			}
			copy.name = srcGo.name + "(Clone)";
			EngineLoop.Refresh(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made) {
			var dst = new GameObject(src.name);
			dst.selfActive = src.selfActive;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.CopyLocal(src.transform);
			if (parent != null) dst.transform.SetParentInternal(parent, false);
			for (int i = 1; i < src.components.Count; i++) {
				Component c = src.components[i];
				if (c.destroyed) continue;
				// MemberwiseClone copies every field, including private and non-serialized ones,
				// and RemapFields then walks them all; Unity's Instantiate copies only serialized
				// fields and leaves the others at their initial values.
				Component n = (Component)c.ShallowCopy();
				n.ResetAfterClone(dst);
				dst.components.Add(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (Transform child in src.transform.children.ToArray())
				if (!child.gameObject.destroyed) CloneTree(child.gameObject, dst.transform, map, made);
			return dst;
		}

		// References into the cloned tree move to the clones; arrays and lists get their own copies.
		static void RemapFields(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					object n = Remap(v, map, true);
					if (!ReferenceEquals(v, n)) f.SetValue(c, n);
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map, bool copyCollections) {
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (!copyCollections || v == null) return v;
			Type t = v.GetType();
			if (v is Array a) {
				Array copy = (Array)a.Clone();
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, false), i);
				return copy;
			}
			if (!t.IsGenericType) return v;
			Type g = t.GetGenericTypeDefinition();
			if (g == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(Remap(e, map, false));
				return list;
			}
			if (g == typeof(Dictionary<,>)) {
				var dict = (IDictionary)Activator.CreateInstance(t);
				// Dictionaries get their own copied contents here, whereas Unity does not
				// serialize dictionary fields, so its clones do not carry their contents.
				foreach (DictionaryEntry e in (IDictionary)v) dict[e.Key] = Remap(e.Value, map, false);
				return dict;
			}
			return v;
		}

		// ---- Destroy / Find ----

		public static void Destroy(Object obj) {
			if (IsNull(obj)) return;
			EngineLoop.QueueDestroy(obj);
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject root in EngineLoop.roots.ToArray()) {
				Component c = root.FindComponent(type, false);
				if (c != null) return c;
			}
			return null;
		}
	}
}
