// Stand-in for the Unity engine: scene files. SceneFile.Build makes a scene's root object and fills the inspector
// fields of its components the way a saved scene would, with what the player's SceneTable says.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
	// Marks a non-public field as one the scene file fills.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	// What the inspector would hold. Keys are "TypeName.fieldName" (the component's runtime type or a base type).
	public class SceneTable {
		public Dictionary<string, Type> components = new Dictionary<string, Type>();
		public Dictionary<string, Type[]> elementComponents = new Dictionary<string, Type[]>();
		public Dictionary<string, int> arrayLengths = new Dictionary<string, int>();
		public HashSet<string> prefabs = new HashSet<string>();
		public Dictionary<string, object> values = new Dictionary<string, object>();
		// Objects no field names: key "TypeName" → active children of the object carrying that component, one
		// per type listed (named after the type, "_i" for repeats), each carrying that component.
		public Dictionary<string, Type[]> children = new Dictionary<string, Type[]>();
		// Own field values: key "TypeName.field" of an array field → element i's, key "TypeName" → child i's
		// (of `children`); field name → value, winning over `values`. A null entry gives nothing own.
		public Dictionary<string, Dictionary<string, object>[]> elementValues = new Dictionary<string, Dictionary<string, object>[]>();
		// GameObject fields whose child starts active (holders of clones), and component fields that always
		// get their own child (a popup's own character) instead of the scene's existing component.
		public HashSet<string> active = new HashSet<string>();
		public HashSet<string> own = new HashSet<string>();
		// Handlers wired on the object a field gets, one per element (one for a plain field).
		public Dictionary<string, SceneHandler[]> handlers = new Dictionary<string, SceneHandler[]>();
		// Array fields whose elements sit under the scene's component of that type (the cards of a wrap content).
		public Dictionary<string, Type> parents = new Dictionary<string, Type>();
		// Fields whose new child sits under another object of the owner, by name (a label inside the button
		// that shows it).
		public Dictionary<string, string> under = new Dictionary<string, string>();
		// Components whose new object starts inactive (shown by their own code), by "Type.field" or by type name.
		public HashSet<string> inactive = new HashSet<string>();
	}

	// A handler the inspector wires: the owner's method (with fixed arguments) goes into the list field
	// `list` (onChange, onFinished...) of the field's component, or runs at the end of each clip an
	// Animation plays when `list` is "clipEnd" (an animation event).
	public class SceneHandler {
		public string list;
		public string method;
		public object[] args;

		public SceneHandler(string list, string method, params object[] args) {
			this.list = list;
			this.method = method;
			this.args = args ?? new object[0];
		}
	}

	public static class SceneFile {
		const int MaxDepth = 6;

		// An active root named sceneName carrying sceneComponent, every field wired; Awake/OnEnable run once
		// the whole tree is in place.
		public static GameObject Build(string sceneName, Type sceneComponent, SceneTable table) {
			var b = new Builder(table ?? new SceneTable());
			GameObject root;
			EngineLoop.suspend++;
			try {
				root = new GameObject(sceneName);
				Component c = sceneComponent == null ? null : root.AddComponent(sceneComponent);
				if (c != null) b.queue.Enqueue((c, root, 0));
				b.Run();
				b.Move();
			} finally {
				EngineLoop.suspend--;
			}
			EngineLoop.Refresh(root);
			return root;
		}

		sealed class Builder {
			readonly SceneTable table;
			internal readonly Queue<(Component comp, GameObject scope, int depth)> queue = new Queue<(Component, GameObject, int)>();

			internal Builder(SceneTable table) {
				this.table = table;
			}

			// Breadth first, so that a scene's own fields are made (and found again) before deeper ones.
			internal void Run() {
				while (queue.Count > 0) {
					var (comp, scope, depth) = queue.Dequeue();
					MakeChildren(comp, scope, depth);
					foreach (FieldInfo f in Fields(comp.GetType())) Wire(comp, f, scope, depth);
				}
			}

			readonly Dictionary<Component, Dictionary<string, object>> ownValues = new Dictionary<Component, Dictionary<string, object>>();

			void MakeChildren(Component c, GameObject scope, int depth) {
				Type[] types = null;
				Dictionary<string, object>[] values = null;
				foreach (string key in TypeKeys(c.GetType())) {
					if (types == null && table.children.TryGetValue(key, out types)) table.elementValues.TryGetValue(key, out values);
				}
				if (types == null || depth >= MaxDepth) return;
				for (int i = 0; i < types.Length; i++) {
					var g = new GameObject(types[i].Name + (i > 0 ? "_" + i : ""));
					g.transform.SetParentInternal(c.transform, false);
					Component child = g.AddComponent(types[i]);
					if (child == null) continue;
					SetOwn(child, values, i);
					queue.Enqueue((child, scope, depth + 1));
				}
			}

			void SetOwn(Component c, Dictionary<string, object>[] values, int i) {
				if (values != null && i < values.Length && values[i] != null) ownValues[c] = values[i];
			}

			// The made object's handlers: into its component's list field, or at the end of its Animation's clips.
			void AddHandler(Component owner, FieldInfo f, object made, int i) {
				if (!Lookup(table.handlers, owner, f, out SceneHandler[] hs) || i >= hs.Length || hs[i] == null || made == null) return;
				SceneHandler h = hs[i];
				foreach (Component comp in made is GameObject go ? go.components.ToArray() : new[] { (Component)made }) {
					if (h.list == "clipEnd" && comp is Animation ani) {
						ani.clipEnd += () => Call(owner, h.method, h.args);
						return;
					}
					FieldInfo lf = comp.GetType().GetField(h.list);
					if (lf != null && lf.GetValue(comp) is IList list) {
						Type et = lf.FieldType.GetGenericArguments()[0];
						list.Add(Activator.CreateInstance(et, owner, h.method, h.args));
						return;
					}
				}
			}

			// Moved once the whole tree is made: the object it goes under may come from a later field.
			readonly List<(GameObject g, Component owner, string name)> moves = new List<(GameObject, Component, string)>();

			void PutUnder(Component owner, FieldInfo f, GameObject g) {
				if (g != null && g.transform.parent == owner.transform && Lookup(table.under, owner, f, out string name)) moves.Add((g, owner, name));
			}

			internal void Move() {
				foreach (var (g, owner, name) in moves) {
					Transform t = Named(owner, name);
					if (t != null) g.transform.SetParentInternal(t, false);
				}
			}

			static Transform Named(Component owner, string name) {
				foreach (Transform t in owner.GetComponentsInChildren<Transform>(true))
					if (t.name == name) return t;
				return null;
			}

			static void Call(Component owner, string method, object[] args) {
				MethodInfo m = owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) Debug.LogError("SceneFile: no method " + method + " on " + owner.GetType().Name);
				else m.Invoke(owner, args);
			}

			void Wire(Component c, FieldInfo f, GameObject scope, int depth) {
				Type ft = f.FieldType;
				if (ownValues.TryGetValue(c, out var mine) && mine.TryGetValue(f.Name, out object myValue)) {
					f.SetValue(c, Convert(myValue, ft));
					return;
				}
				if (Lookup(table.values, c, f, out object value)) {
					try {
						f.SetValue(c, Convert(value, ft));
					} catch (Exception e) {
						Debug.LogError("SceneFile: " + c.GetType().Name + "." + f.Name + ": " + e.Message);
					}
					return;
				}
				Lookup(table.components, c, f, out Type tableType);
				bool prefab = IsPrefab(c, f);
				bool starts = Lookup(table.active, c, f);
				if (ft == typeof(GameObject)) {
					GameObject g = MakeObject(c, f.Name, tableType, prefab, scope, depth);
					if (g != null && starts) g.selfActive = true;
					PutUnder(c, f, g);
					f.SetValue(c, g);
					AddHandler(c, f, g, 0);
				} else if (typeof(Component).IsAssignableFrom(ft)) {
					Component made = MakeComponent(c, f.Name, ft, tableType, scope, depth, !Lookup(table.own, c, f));
					f.SetValue(c, made);
					if (made != null) PutUnder(c, f, made.gameObject);
					if (made != null && made.name == f.Name && (Lookup(table.inactive, c, f) || table.inactive.Contains(made.GetType().Name))) made.gameObject.selfActive = false;
					AddHandler(c, f, made, 0);
				} else if (ft.IsArray || IsList(ft)) {
					Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
					bool refs = et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et);
					bool perElement = Lookup(table.elementComponents, c, f, out Type[] types);
					int n = perElement ? types.Length : Lookup(table.arrayLengths, c, f, out int len) ? len : -1;
					if (n < 0) {
						if (f.GetValue(c) == null) f.SetValue(c, NewCollection(ft, et, 0));
						return;
					}
					IList items = NewCollection(ft, et, n);
					Lookup(table.elementValues, c, f, out Dictionary<string, object>[] values);
					Component under = Lookup(table.parents, c, f, out Type pt) ? scope.FindComponent(pt, true) : null;

					if (refs) {
						for (int i = 0; i < n; i++) {
							Type each = perElement ? types[i] : tableType;
							string name = f.Name + "_" + i;
							object made = et == typeof(GameObject)
								? MakeObject(c, name, each, prefab, scope, depth)
								: (object)MakeComponent(c, name, et, each, scope, depth, false);
							if (made is GameObject g && starts) g.selfActive = true;
							Component carried = made as Component ?? (made is GameObject go && go.components.Count > 1 ? go.components[1] : null);
							if (carried != null) SetOwn(carried, values, i);
							if (under != null && made is Component mc) mc.transform.SetParentInternal(under.transform, false);
							if (made != null) PutUnder(c, f, made as GameObject ?? ((Component)made).gameObject);
							items[i] = made;
							AddHandler(c, f, made, i);
						}
					}
					f.SetValue(c, items);
				} else if (ft == typeof(string) && f.GetValue(c) == null) {
					f.SetValue(c, "");
				}
			}

			// A new child named after the field, inactive; a prefab asset (outside the scene) when the table says so.
			GameObject MakeObject(Component owner, string name, Type compType, bool prefab, GameObject scope, int depth) {
				if (depth >= MaxDepth) return null;
				var g = new GameObject(name);
				if (prefab) {
					g.MarkAsset();
					scope = g;
				} else {
					g.transform.SetParentInternal(owner.transform, false);
					g.selfActive = false;
				}
				if (compType != null && typeof(Component).IsAssignableFrom(compType) && !compType.IsAbstract) {
					Component comp = g.AddComponent(compType);
					if (comp != null) queue.Enqueue((comp, scope, depth + 1));
				}
				return g;
			}

			// The scene's existing component of that type, else a new child carrying a new one.
			// Transform fields always get their own child: every object has a Transform.
			Component MakeComponent(Component owner, string name, Type fieldType, Type tableType, GameObject scope, int depth, bool reuse) {
				Type ct = tableType != null && fieldType.IsAssignableFrom(tableType) ? tableType : fieldType;
				if (ct.IsAbstract || ct.IsInterface) return null;
				if (reuse && Shared(ct)) {
					Component found = scope.FindComponent(ct, true);
					if (found != null && used.Add((owner, found))) return found;
				}
				if (depth >= MaxDepth) return null;
				var g = new GameObject(name);
				g.transform.SetParentInternal(owner.transform, false);
				if (ct == typeof(Transform)) return g.transform;
				Component comp = g.AddComponent(ct);
				if (comp != null) {
					used.Add((owner, comp));
					queue.Enqueue((comp, scope, depth + 1));
				}
				return comp;
			}

			// The game's own components are found again (managers are shared); engine parts and NGUI widgets
			// belong to their field, as each sits on its own object in a scene; one owner never gets one object twice.
			readonly HashSet<(Component, Component)> used = new HashSet<(Component, Component)>();

			static bool Shared(Type t) {
				return t.Namespace != "UnityEngine" && !t.Name.StartsWith("UI") && t != typeof(SpringPanel) && !typeof(UITweener).IsAssignableFrom(t);
			}

			bool IsPrefab(Component c, FieldInfo f) {
				foreach (string key in Keys(c, f))
					if (table.prefabs.Contains(key)) return true;
				return false;
			}

			static bool Lookup(HashSet<string> set, Component c, FieldInfo f) {
				foreach (string key in Keys(c, f))
					if (set.Contains(key)) return true;
				return false;
			}

			static IEnumerable<string> TypeKeys(Type type) {
				for (Type t = type; t != null && t.Namespace != "UnityEngine"; t = t.BaseType) {
					int tick = t.Name.IndexOf('`');
					yield return tick < 0 ? t.Name : t.Name.Substring(0, tick);
				}
			}

			static bool Lookup<T>(Dictionary<string, T> d, Component c, FieldInfo f, out T value) {
				foreach (string key in Keys(c, f))
					if (d.TryGetValue(key, out value)) return true;
				value = default(T);
				return false;
			}

			// "Type.field" for the runtime type and each base type, most derived first.
			static IEnumerable<string> Keys(Component c, FieldInfo f) {
				for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType) {
					string n = t.Name;
					int tick = n.IndexOf('`');
					yield return (tick < 0 ? n : n.Substring(0, tick)) + "." + f.Name;
				}
			}
		}

		// Instance fields a scene file holds (public or [SerializeField]; not static, const, readonly,
		// [NonSerialized] or delegates), base class first; fields declared on engine types are left alone.
		static IEnumerable<FieldInfo> Fields(Type type) {
			var chain = new List<Type>();
			for (Type t = type; t != null && t.Namespace != "UnityEngine"; t = t.BaseType) chain.Insert(0, t);
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
		}

		static bool IsList(Type t) {
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static IList NewCollection(Type ft, Type et, int n) {
			if (ft.IsArray) return Array.CreateInstance(et, n);
			var list = (IList)Activator.CreateInstance(ft);
			for (int i = 0; i < n; i++) list.Add(et.IsValueType ? Activator.CreateInstance(et) : null);
			return list;
		}

		static object Convert(object v, Type t) {
			if (v == null || t.IsInstanceOfType(v)) return v;
			Type u = Nullable.GetUnderlyingType(t) ?? t;
			if (u.IsEnum) return v is string s ? Enum.Parse(u, s) : Enum.ToObject(u, v);
			if ((t.IsArray || IsList(t)) && v is IEnumerable items && !(v is string)) {
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var all = new List<object>();
				foreach (object o in items) all.Add(Convert(o, et));
				IList result = NewCollection(t, et, all.Count);
				for (int i = 0; i < all.Count; i++) result[i] = all[i];
				return result;
			}
			return System.Convert.ChangeType(v, u, CultureInfo.InvariantCulture);
		}
	}
}
