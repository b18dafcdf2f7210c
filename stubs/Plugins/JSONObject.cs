// Stand-in for the JSONObject library (Defective Studios): a small JSON parser. An object or array keeps
// its members in `list` (object keys in `keys`); a string keeps its text in `str`, a number in `n`, a bool
// in `b`. maxDepth < 0 means no limit; deeper values are kept as their raw text in `str` when
// storeExcessLevels, else dropped (NULL). Bad input gives a NULL object; strict also rejects trailing text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public double n;
	public bool b;

	JSONObject() { }

	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false) {
		if (str == null) return;
		int i = 0;
		try {
			JSONObject v = Parse(str, ref i, maxDepth, storeExcessLevels);
			SkipSpace(str, ref i);
			if (strict && i < str.Length) return;
			type = v.type; list = v.list; keys = v.keys; this.str = v.str; n = v.n; b = v.b;
		} catch (System.FormatException) {
			type = Type.NULL;
		}
	}

	public JSONObject this[int index] {
		get { return index >= 0 && index < list.Count ? list[index] : null; }
	}

	public JSONObject this[string key] {
		get {
			int k = type == Type.OBJECT ? keys.IndexOf(key) : -1;
			return k >= 0 ? list[k] : null;
		}
	}

	static void SkipSpace(string s, ref int i) {
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	static void Expect(string s, ref int i, char c) {
		SkipSpace(s, ref i);
		if (i >= s.Length || s[i] != c) throw new System.FormatException("expected " + c);
		i++;
	}

	static JSONObject Parse(string s, ref int i, int depth, bool storeExcess) {
		SkipSpace(s, ref i);
		if (i >= s.Length) throw new System.FormatException("end of text");
		JSONObject o = new JSONObject();
		char c = s[i];
		if (c == '{' || c == '[') {
			if (depth == 0) {
				int start = i;
				SkipValue(s, ref i);
				if (storeExcess) { o.type = Type.STRING; o.str = s.Substring(start, i - start); }
				return o;
			}
			o.type = c == '{' ? Type.OBJECT : Type.ARRAY;
			char close = c == '{' ? '}' : ']';
			i++;
			SkipSpace(s, ref i);
			if (i < s.Length && s[i] == close) { i++; return o; }
			while (true) {
				if (o.type == Type.OBJECT) {
					SkipSpace(s, ref i);
					if (i >= s.Length || s[i] != '"') throw new System.FormatException("expected a key");
					o.keys.Add(ReadString(s, ref i));
					Expect(s, ref i, ':');
				}
				o.list.Add(Parse(s, ref i, depth - 1, storeExcess));
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ',') { i++; continue; }
				Expect(s, ref i, close);
				return o;
			}
		}
		if (c == '"') { o.type = Type.STRING; o.str = ReadString(s, ref i); return o; }
		if (Word(s, ref i, "true")) { o.type = Type.BOOL; o.b = true; return o; }
		if (Word(s, ref i, "false")) { o.type = Type.BOOL; return o; }
		if (Word(s, ref i, "null")) return o;
		int from = i;
		while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
		if (!double.TryParse(s.Substring(from, i - from), NumberStyles.Float, CultureInfo.InvariantCulture, out o.n))
			throw new System.FormatException("bad value");
		o.type = Type.NUMBER;
		return o;
	}

	static bool Word(string s, ref int i, string w) {
		if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
		i += w.Length;
		return true;
	}

	static void SkipValue(string s, ref int i) {
		int level = 0;
		do {
			if (s[i] == '"') { ReadString(s, ref i); continue; }
			if (s[i] == '{' || s[i] == '[') level++;
			else if (s[i] == '}' || s[i] == ']') level--;
			i++;
		} while (level > 0 && i < s.Length);
		if (level > 0) throw new System.FormatException("unclosed value");
	}

	static string ReadString(string s, ref int i) {
		StringBuilder sb = new StringBuilder();
		for (i++; i < s.Length; i++) {
			char c = s[i];
			if (c == '"') { i++; return sb.ToString(); }
			if (c != '\\') { sb.Append(c); continue; }
			if (++i >= s.Length) break;
			switch (s[i]) {
				case 'n': sb.Append('\n'); break;
				case 't': sb.Append('\t'); break;
				case 'r': sb.Append('\r'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u':
					if (i + 4 >= s.Length) throw new System.FormatException("bad escape");
					sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber));
					i += 4;
					break;
				default: sb.Append(s[i]); break;
			}
		}
		throw new System.FormatException("unclosed string");
	}
}
