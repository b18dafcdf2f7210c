using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads a Resources XML table into rows: the root element holds one element per row, and each
/// child element of a row sets the public field or property of that name. Unknown elements are
/// ignored and missing ones keep the row's initial value.
/// </summary>
public static class XmlParser {

	/// <summary>
	/// path is a Resources path without extension. A missing or unreadable file gives an empty list
	/// and an error line.
	/// </summary>
	public static List<T> Read<T>(string path) where T : new() {
		List<T> list = new List<T>();

		TextAsset textAsset = Resources.Load<TextAsset>(path);
		if (textAsset == null) {
			Debug.LogError("XmlParser: no file " + path);
			return list;
		}

		XmlDocument doc = new XmlDocument();
		try {
			doc.LoadXml(textAsset.text);
		} catch (XmlException e) {
			Debug.LogError("XmlParser: " + path + ": " + e.Message);
			return list;
		}

		foreach (XmlNode rowNode in doc.DocumentElement.ChildNodes) {
			if (rowNode.NodeType != XmlNodeType.Element) {
				continue;
			}
			// new T() also for MonoBehaviour rows such as SnsMentData: they are plain data here.
			T row = new T();
			foreach (XmlNode valueNode in rowNode.ChildNodes) {
				if (valueNode.NodeType == XmlNodeType.Element) {
					SetValue(row, valueNode.Name, valueNode.InnerText, path);
				}
			}
			list.Add(row);
		}
		return list;
	}

	static void SetValue(object _row, string _name, string _text, string _path) {
		Type type = _row.GetType();
		FieldInfo fi = type.GetField(_name, BindingFlags.Public | BindingFlags.Instance);
		PropertyInfo pi = fi == null ? type.GetProperty(_name, BindingFlags.Public | BindingFlags.Instance) : null;
		Type valueType = fi != null ? fi.FieldType : (pi != null && pi.CanWrite ? pi.PropertyType : null);
		if (valueType == null) {
			return;
		}
		// An empty element of a non-text member keeps the initial value.
		if (valueType != typeof(string) && _text.Trim() == string.Empty) {
			return;
		}

		object value;
		try {
			value = ConvertValue(_text, valueType);
		} catch (SystemException) {
			// Format, cast, overflow and unknown enum names: the value is skipped, the row kept.
			Debug.LogError(string.Format("XmlParser: {0}: [{1}] \"{2}\" is not a {3}", _path, _name, _text, valueType));
			return;
		}

		if (fi != null) {
			fi.SetValue(_row, value);
		} else {
			pi.SetValue(_row, value, null);
		}
	}

	/// <summary>
	/// Same kinds as SaveDataType.standard.SetValue: text, the primitive types, decimal, DateTime,
	/// and enums by member name. Numbers use the invariant culture.
	/// </summary>
	static object ConvertValue(string _text, Type _type) {
		if (_type == typeof(string)) {
			return _text;
		}
		if (_type.IsEnum) {
			return Enum.Parse(_type, _text.Trim());
		}
		if (_type.IsPrimitive || _type == typeof(decimal) || _type == typeof(DateTime)) {
			return Convert.ChangeType(_text.Trim(), _type, CultureInfo.InvariantCulture);
		}
		throw new InvalidCastException("not supported");
	}
}
