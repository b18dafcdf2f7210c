// Stand-in for the Unity engine: Resources.Load and the asset types it hands out (text assets from files, blank images and clips).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public sealed class Sprite : Object {
	}

	public sealed class Texture2D : Object {
	}

	public sealed class AudioClip : Object {
	}

	public class TextAsset : Object {
		internal string content = "";

		public string text {
			get { return content; }
		}
	}

	public static class Resources {
		static readonly string[] textExtensions = { ".xml", ".txt", ".json" };
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		// Folder of the game's resources, copied next to the assembly.
		internal static string Folder {
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		// Text assets come from Resources/<path>.xml|.txt|.json (null when there is no such file);
		// images and sounds are blank placeholders named after the last part of the path.
		static Object Load(string path, Type type) {
			if (string.IsNullOrEmpty(path)) return null;
			if (loaded.TryGetValue((path, type), out Object cached) && cached) return cached;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object found = null;
			if (type == typeof(Object) || type == typeof(TextAsset)) {
				foreach (string ext in textExtensions) {
					string file = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar) + ext);
					if (!File.Exists(file)) continue;
					found = new TextAsset { name = name, content = ReadText(file) };
					break;
				}
			} else {
				found = Placeholder(type, name);
			}
			if (found != null) loaded[(path, type)] = found;
			return found;
		}

		static string ReadText(string file) {
			string s = File.ReadAllText(file);
			return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
		}

		// A blank asset of that type (null for types that are not plain assets).
		internal static Object Placeholder(Type type, string name) {
			Object o;
			if (type == typeof(Sprite)) o = new Sprite();
			else if (type == typeof(Texture2D) || type == typeof(Object)) o = new Texture2D();
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(TextAsset)) o = new TextAsset();
			else if (type == typeof(AnimationClip)) o = new AnimationClip();
			else return null;
			o.name = name;
			return o;
		}
	}
}
