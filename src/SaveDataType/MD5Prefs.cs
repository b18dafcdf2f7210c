/*
 * Provides the typed storage wrappers SaveData is built from, plus a reflection helper. Each
 * wrapper keeps one value in memory under a fixed key. load reads it through MD5Prefs, or falls
 * back to a default it remembers. Each changed assignment writes it back, and delete reverts to
 * that default and removes the key. standard.SetValue converts a loosely typed value to the
 * declared type of a given property or field and assigns it.
 */
using System;
using UnityEngine;

namespace SaveDataType
{
	public class standard
	{
		public const string nullStr = "#null#";
		public const string splitStr1 = "#s1#";
		public const string splitStr2 = "#s2#";
		public const string splitStr3 = "#s3#";
		public const string splitStr4 = "#s4#";
		/// <summary>
		/// The property and the field are handled independently, so passing both sets both. Each
		/// listed primitive goes through the matching Convert call, which reads text such as "1.5"
		/// or dates in the current culture. Enums go through Enum.Parse, which accepts a name or
		/// numeric text. An unlisted type is only logged and the member is left unchanged, while a
		/// failed conversion throws out of this method. Example: the value "3" for an int field
		/// becomes 3.
		/// </summary>
		public static void SetValue<T>(T t,object value,System.Reflection.PropertyInfo pi,System.Reflection.FieldInfo fi) where T : class ,new (){
			if (pi != null) {
				if (pi.PropertyType == typeof(string)) {
					pi.SetValue (t, value, null);
				} else if (pi.PropertyType == typeof(int)) {
					pi.SetValue (t, Convert.ToInt32 (value), null);
				} else if (pi.PropertyType == typeof(bool)) {
					pi.SetValue (t, Convert.ToBoolean (value), null);
				} else if (pi.PropertyType == typeof(float)) {
					pi.SetValue (t, Convert.ToSingle (value), null);
				} else if (pi.PropertyType == typeof(short)) {
					pi.SetValue (t, Convert.ToInt16 (value), null);
				} else if (pi.PropertyType == typeof(long)) {
					pi.SetValue (t, Convert.ToInt64 (value), null);
				} else if (pi.PropertyType == typeof(ushort)) {
					pi.SetValue (t, Convert.ToUInt16 (value), null);
				} else if (pi.PropertyType == typeof(uint)) {
					pi.SetValue (t, Convert.ToUInt32 (value), null);
				} else if (pi.PropertyType == typeof(ulong)) {
					pi.SetValue (t, Convert.ToUInt64 (value), null);
				} else if (pi.PropertyType == typeof(byte)) {
					pi.SetValue (t, Convert.ToByte (value), null);
				} else if (pi.PropertyType == typeof(char)) {
					pi.SetValue (t, Convert.ToChar (value), null);
				} else if (pi.PropertyType == typeof(DateTime)) {
					pi.SetValue (t, Convert.ToDateTime (value), null);
				} else if (pi.PropertyType == typeof(decimal)) {
					pi.SetValue (t, Convert.ToDecimal (value), null);
				} else if (pi.PropertyType == typeof(double)) {
					pi.SetValue (t, Convert.ToDouble (value), null);
				} else if (pi.PropertyType == typeof(sbyte)) {
					pi.SetValue (t, Convert.ToSByte (value), null);
				} else if (pi.PropertyType.IsEnum == true) {
					Type enumType = pi.PropertyType;
					object enumValue = Enum.Parse (enumType, value.ToString ());
					pi.SetValue (t, enumValue, null);
				} else {
					Debug.LogError ("XmlParser: Property of type [" + pi.PropertyType + "] not supported");
				}
			}

			if (fi != null) {
				if (fi.FieldType == typeof(string)) {
					fi.SetValue (t, value);
				} else if (fi.FieldType == typeof(int)) {
					fi.SetValue (t, Convert.ToInt32 (value));
				} else if (fi.FieldType == typeof(bool)) {
					fi.SetValue (t, Convert.ToBoolean (value));
				} else if (fi.FieldType == typeof(float)) {
					fi.SetValue (t, Convert.ToSingle (value));
				} else if (fi.FieldType == typeof(short)) {
					fi.SetValue (t, Convert.ToInt16 (value));
				} else if (fi.FieldType == typeof(long)) {
					fi.SetValue (t, Convert.ToInt64 (value));
				} else if (fi.FieldType == typeof(ushort)) {
					fi.SetValue (t, Convert.ToUInt16 (value));
				} else if (fi.FieldType == typeof(uint)) {
					fi.SetValue (t, Convert.ToUInt32 (value));
				} else if (fi.FieldType == typeof(ulong)) {
					fi.SetValue (t, Convert.ToUInt64 (value));
				} else if (fi.FieldType == typeof(byte)) {
					fi.SetValue (t, Convert.ToByte (value));
				} else if (fi.FieldType == typeof(char)) {
					fi.SetValue (t, Convert.ToChar (value));
				} else if (fi.FieldType == typeof(DateTime)) {
					fi.SetValue (t, Convert.ToDateTime (value));
				} else if (fi.FieldType == typeof(decimal)) {
					fi.SetValue (t, Convert.ToDecimal (value));
				} else if (fi.FieldType == typeof(double)) {
					fi.SetValue (t, Convert.ToDouble (value));
				} else if (fi.FieldType == typeof(sbyte)) {
					fi.SetValue (t, Convert.ToSByte (value));
				} else if (fi.FieldType.IsEnum == true) {
					Type enumType = fi.FieldType;
					object enumValue = Enum.Parse (enumType, value.ToString ());
					fi.SetValue (t, enumValue);
				} else {
					Debug.LogError ("XmlParser: Field of type [" + fi.FieldType + "] not supported");
				}
			}
		}}

	/// <summary>
	/// The value is stored as the int 1 or 0, and load treats any stored value above 0 as true.
	/// </summary>
	public class mBool{
		private string _key = string.Empty;
		private bool _data;
		private bool _defaultValue;
		public mBool(string key){
			_key = key;
		}
		public bool data{
			get{
				return _data ;
			}
			set{
				// Storage is written only on change, so assigning the current value does nothing.
				// Before load runs, _data is false, so assigning false then writes nothing.
				if (_data != value) {
					_data = value;
					save ();
				}
			}
		}

		private void save(){
			MD5Prefs.mSetInt (_key,_data?1:0);
		}
		public void load(bool defaultValue = false){
			_defaultValue = defaultValue;
			if(MD5Prefs.mHasKey(_key)){
				_data = MD5Prefs.mGetInt (_key,0)>0;
			}
			else{
				_data = _defaultValue;
			}
		}
		/// <summary>
		/// Reverts to the default given to the last load call, which is not always false.
		/// </summary>
		public void delete(){
			_data = _defaultValue;
			MD5Prefs.mDeleteKey(_key);
		}
	}

	/// <summary>
	/// Holds text, which is the empty string until load runs.
	/// </summary>
	public class mString{
		private string _key = string.Empty;
		private string _data = string.Empty;
		private string _defaultValue = string.Empty;
		public mString(string key){
			_key = key;
			_data = string.Empty;
		}
		public string data{
			get{
				return _data ;
			}
			set{
				// Strings are compared by value, so an unchanged assignment causes no write.
				if (_data != value) {
					_data = value;
					save ();
				}
			}
		}

		private void save(){
			MD5Prefs.mSetString (_key,_data);
		}
		/// <summary>
		/// A stored empty string stays empty. The default applies only when the key is absent.
		/// </summary>
		public void load(string defaultValue = ""){
			_defaultValue = defaultValue;
			if(MD5Prefs.mHasKey(_key)){
				_data = MD5Prefs.mGetString (_key,string.Empty);
			}
			else{
				_data = _defaultValue;
			}
		}
		/// <summary>
		/// Like mBool, reverts to the last load default and then removes the key from storage.
		/// </summary>
		public void delete(){
			_data = _defaultValue;
			MD5Prefs.mDeleteKey(_key);
		}
	}
}
