// Stand-in for the Unity engine: AssetBundle in the stand-in format (a text list of asset names, one a line; assets are blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class AssetBundle : Object {
		readonly List<string> names = new List<string>();
		readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		internal static AssetBundle FromBytes(byte[] data, string bundleName) {
			var b = new AssetBundle { name = bundleName ?? "" };
			foreach (string line in Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split('\n')) {
				string n = line.Trim();
				if (n.Length > 0) b.names.Add(n);
			}
			return b;
		}

		// The listed name that `name` means: the same text, or the same file name without its folder and extension.
		string Match(string name) {
			if (destroyed || string.IsNullOrEmpty(name)) return null;
			foreach (string n in names)
				if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase) ||
					string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase)) return n;
			return null;
		}

		public bool Contains(string name) {
			return Match(name) != null;
		}

		// A blank placeholder of that type named `name`, or null when the bundle does not list it.
		public Object LoadAsset(string name, Type type) {
			if (Match(name) == null) return null;
			if (loaded.TryGetValue((name, type), out Object o) && o) return o;
			o = Resources.Placeholder(type ?? typeof(Object), name);
			if (o != null) loaded[(name, type)] = o;
			return o;
		}
	}
}
