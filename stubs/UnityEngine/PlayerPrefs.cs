// Stand-in for the Unity engine: PlayerPrefs, a key/value store kept in GAME_DATA_DIR/prefs.txt (written through on every change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
	// The folder where the stand-ins keep their files: GAME_DATA_DIR, else ./.gamedata.
	internal static class GameData {
		internal static string Dir {
			get {
				string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Directory.GetCurrentDirectory(), ".gamedata");
				Directory.CreateDirectory(d);
				return d;
			}
		}
	}

	public static class PlayerPrefs {
		static readonly object gate = new object();
		static Dictionary<string, string> store;

		static string FilePath {
			get { return Path.Combine(GameData.Dir, "prefs.txt"); }
		}

		static Dictionary<string, string> Store {
			get { return store ?? (store = Read()); }
		}

		public static bool HasKey(string key) {
			lock (gate) return Store.ContainsKey(key);
		}

		public static string GetString(string key, string defaultValue = "") {
			lock (gate) return Store.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) {
			lock (gate) {
				Store[key] = value ?? "";
				// Every change is written to the file at once, whereas Unity keeps changes in
				// memory until Save is called or the application quits.
				Save();
			}
		}

		public static void DeleteKey(string key) {
			lock (gate) {
				Store.Remove(key);
				Save();
			}
		}

		public static void DeleteAll() {
			lock (gate) {
				Store.Clear();
				Save();
			}
		}

		// Lines `key=value`, with \\, \n, \r and = escaped.
		public static void Save() {
			lock (gate) {
				var sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in Store.OrderBy(kv => kv.Key, StringComparer.Ordinal))
					sb.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
				string file = FilePath, tmp = file + ".tmp";
				File.WriteAllText(tmp, sb.ToString());
				File.Move(tmp, file, true);
			}
		}

		// Re-reads the file: the store as a restarted game would see it.
		public static void Reload() {
			lock (gate) store = Read();
		}

		static Dictionary<string, string> Read() {
			var d = new Dictionary<string, string>();
			string file = FilePath;
			if (!File.Exists(file)) return d;
			foreach (string line in File.ReadAllLines(file)) {
				int eq = line.IndexOf('=');
				if (eq < 0) continue;
				d[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
			}
			return d;
		}

		static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		}

		static string Unescape(string s) {
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c != '\\' || i + 1 == s.Length) {
					sb.Append(c);
					continue;
				}
				char n = s[++i];
				sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 'e' ? '=' : n);
			}
			return sb.ToString();
		}
	}
}
