using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;
using System;
using System.Reflection;
using System.Linq;

namespace SaveDataType
{
	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class mInt
	{
		string _key = string.Empty;
		int _data = -1;
		int _defaultValue = -1;
		bool _isSave = true;
		
		/// <summary>
		/// The value stays -1 until load() runs. MD5Prefs hashes the key, so the same key string
		/// must be used on every launch to find the stored value.
		/// </summary>
		public mInt(string key)
		{
			_key = key;
			_data = -1;
		}
		
		public int data
		{
			get
			{
				return _data;
			}
			
			set
			{
				// Storage is written only when the value changes, so assigning the same number
				// again costs no encryption or PlayerPrefs write.
				if(_data != value)
				{
					_data = value;
					
					if(_isSave)
						save();
				}
			}
		}
		
		void setIsSave(bool isSave)
		{
			_isSave = isSave;
		}
		
		void save()
		{
			MD5Prefs.mSetInt(_key, _data);
		}
		
		/// <summary>
		/// Call this before reading data. The default is kept and becomes the value again after
		/// delete().
		/// </summary>
		public void load(int defaultValue = -1)
		{
			_defaultValue = defaultValue;
			
			if(MD5Prefs.mHasKey(_key))
			{
				_data = MD5Prefs.mGetInt(_key);
			}
			else
			{
				_data = _defaultValue;
			}
		}
		
		
		public void delete()
		{
			// Memory falls back to the default from the last load(), or -1 if load() never ran.
			// The stored entry is removed until the next change is assigned.
			_data = _defaultValue;
			MD5Prefs.mDeleteKey(_key);
			Debug.Log("key : " + _key + " / data : " + _data);
		}
	}

	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class mLong
	{
		string _key = string.Empty;
		long _data = -1;
		long _defaultValue = -1;
		bool _isSave = true;
		
		public mLong(string key)
		{
			_key = key;
			_data = -1;
		}
		
		public long data
		{
			get
			{
				return _data;
			}
			
			set
			{
				if(_data != value)
				{
					_data = value;
					
					if(_isSave)
						save();
				}
			}
		}
		
		void setIsSave(bool isSave)
		{
			_isSave = isSave;
		}
		
		void save()
		{
			// Stored as decimal text rather than through mSetInt, so values outside int range
			// survive. load() reads it back with long.Parse.
			MD5Prefs.mSetString(_key, _data.ToString());
		}
		
		/// <summary>
		/// The default parameter is an int widened to long, so the default itself can only lie
		/// within int range.
		/// </summary>
		public void load(int defaultValue = -1)
		{
			_defaultValue = defaultValue;
			
			if(MD5Prefs.mHasKey(_key))
			{
				_data = long.Parse(MD5Prefs.mGetString(_key));
			}
			else
			{
				_data = _defaultValue;
			}
		}
		
		
		public void delete()
		{
			_data = _defaultValue;
			MD5Prefs.mDeleteKey(_key);
			Debug.Log("key : " + _key + " / data : " + _data);
		}
	}
	

	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class mFloat
	{
		string _key = string.Empty;
		float _data = -1.0f;
		float _defaultValue = -1.0f;
	
		public mFloat(string key)
		{
			_key = key;
			_data = -1;
		}
		
		public float data
		{
			get
			{
				return _data;
			}
			
			set
			{
				if(_data != value)
				{
					_data = value;
					save();
				}
			}
		}
		
		void save()
		{
			MD5Prefs.mSetString(_key, _data.ToString());
		}
		
		public void load(float defaultValue = -1.0f)
		{
			_defaultValue = defaultValue;
			
			if(MD5Prefs.mHasKey(_key))
			{
				_data = float.Parse(MD5Prefs.mGetString(_key));
			}
			else
			{
				_data = _defaultValue;
			}
		}
		
		
		public void delete()
		{
			_data = _defaultValue;
			MD5Prefs.mDeleteKey(_key);
		}
	}

	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class mList<T>
	{
		string _key = string.Empty;
		List<T> _data = new List<T>();
		List<T> _defaultValue = new List<T>();
		
		public mList(string key)
		{
			_key = key;
			_data = new List<T>(_defaultValue);
		}
		
		public List<T> data
		{
			get
			{
				return _data;
			}
			
			// Assigning always saves, even when the same list is passed. Edits made directly to
			// the returned list are stored only by a later add, deleteData or assignment.
			set
			{
				_data = value;
				save();
			}
		}
		
		public void deleteData(T item)
		{
			if(_data.Contains(item))
			{
				_data.Remove(item);
				save();
			}
			
		}
		
		void save()
		{
			// Element text must not contain ',', because mSetList joins on it and mGetList splits
			// on it.
			MD5Prefs.mSetList<T>(_key, _data);
		}
		
		public void load()
		{
			
			if(MD5Prefs.mHasKey(_key))
			{
				_data = MD5Prefs.mGetList<T>(_key,_defaultValue);
			}
			else
			{
				_data = new List<T>(_defaultValue);
			}
			
		}
		
		
		public void delete()
		{
			_data = new List<T>(_defaultValue);
			MD5Prefs.mDeleteKey(_key);
		}
		
		//리스트에 아이템 추가
		public void add(T _value)
		{
			// Values already present are skipped, so items added here appear at most once.
			if(!data.Contains(_value))
			{
				_data.Add(_value);
				save();
			}
		}
		
		//리스트에 존재하는지 확인
		public bool hasItem(T item)
		{
			return _data.Contains(item);
		}
	}
	
	
	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class mDictionary<K,V>
	{
		string _key = string.Empty;
		Dictionary<K, V> _data = new Dictionary<K, V>();
		Dictionary<K, V> _defaultValue = new Dictionary<K, V>();
		
		public mDictionary(string key)
		{
			_key = key;
			_data = new Dictionary<K, V>(_defaultValue);
		}
		
		//딕셔너리에 데이터 파기
		public void SetData(K dataKey, V _value)
		{
			// This saves on every call, even when the value is unchanged.
			if(!_data.ContainsKey(dataKey))
				_data.Add(dataKey, _value);
			else
				_data[dataKey] = _value;
			
			save();
		}
		
		//딕셔너리 데이터 지우기
		public void DeleteData(K dataKey)
		{
			if(_data.ContainsKey(dataKey))
			{
				_data.Remove(dataKey);
				save();
			}
			
		}
		
		/// <summary>
		/// The getter is read-only. Edits made directly to the returned dictionary are stored only
		/// by the next SetData or DeleteData.
		/// </summary>
		public Dictionary<K, V> data
		{
			get{ return _data; }
		}
		
		void save()
		{
			// Pairs are written as "key:value" joined by ','. Keys and values must not contain ':'
			// or ',' or be empty, since loading splits on both, drops empty pieces and pairs what
			// is left by position.
			MD5Prefs.mSetDictionary<K, V>(_key, _data);
		}
		
		public void load()
		{
			
			if(MD5Prefs.mHasKey(_key))
			{
				_data = MD5Prefs.mGetDictionary<K, V>(_key, _defaultValue);
			}
			else
			{
				_data = new Dictionary<K, V>(_defaultValue);
			}
			
		}
		
		
		public void delete()
		{
			_data = new Dictionary<K, V>(_defaultValue);
			MD5Prefs.mDeleteKey(_key);
		}
		
		//딕셔너리에 값이 존재하는지 확인
		public bool hasItem(V _value)
		{
			return _data.ContainsValue(_value);
		}
	}
	

	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class boolArray
	{
		bool[] _data;
		bool[] _defaultValue;
		/// <summary>
		/// These are the indices that are true, in the order they were set. This list, not the bool
		/// array, is what gets saved.
		/// </summary>
		List<int> trueList;
		
		string _key = string.Empty;
		
		public boolArray(string key, int length)
		{
			_key = key;
			_data = new bool[length];
			trueList = new List<int>();
		}
		
		public bool this[int idx]
		{
			get
			{
				return _data[idx];
			}
			
			set
			{
				// trueList changes only on a real change, which keeps each true index in it once.
				if(_data[idx] != value)
				{
					_data[idx] = value;
					
					if(value)
						add(idx);
					else
						remove(idx);

					save();
				}
			}
		}
		
		void add(int idx)
		{
			trueList.Add(idx);
		}

		void remove(int idx)
		{
			trueList.Remove(idx);
		}
		
		/// <summary>
		/// For example, indices 2 and 5 true gives "2#s1#5". All false gives an empty string, which
		/// load() reads as no true entries.
		/// </summary>
		void save()
		{
			StringBuilder sb = new StringBuilder();
			
			// 값 넣어줌.
			for(int i = 0; i < trueList.Count;i ++)
			{
				if(i != 0)
				{
					sb.Append("#s1#");
				}
				sb.Append(trueList[i].ToString());
				
			}
			
			string s = sb.ToString();
			MD5Prefs.mSetString(_key, s);
		}
		
		/// <summary>
		/// The default is copied and used only when no stored entry exists, or after delete(). A
		/// stored entry, even an empty one, replaces it entirely.
		/// </summary>
		public void load(bool[] defaultValue = null)
		{
			if(defaultValue != null)
			{
				_defaultValue = new bool[defaultValue.Length];
				for(int i = 0; i < defaultValue.Length; i ++)
				{
					_defaultValue[i] = defaultValue[i];
				}
			}
				
			// 로드 실행
			if(MD5Prefs.mHasKey(_key))
			{
				clear();
				string s = MD5Prefs.mGetString(_key);
				
				if(s != string.Empty)
				{
					string[] ss = Regex.Split(s, "#s1#");
					
					for(int i = 0; i < ss.Length; i ++)
					{
						// Stored indices not below the array length are skipped, so an entry saved
						// with a longer array still loads.
						if(int.Parse(ss[i]) < _data.Length)
						{
							int index = int.Parse(ss[i]);
							add(index);
							_data[index] = true;
						}
					}
				}
				
			}
			else
			{
				reset();
			}
			
			
		}
		
		// 모든 데이터 false
		public void clear()
		{
			trueList.Clear();
			for(int i = 0; i < _data.Length; i ++)
			{
				_data[i] = false;
			}
		}
		
		// 초기화
		void reset()
		{
			clear();
			
			// null이 아닐때
			if(_defaultValue != null)
			{
				// The default must not be longer than the constructor length, or this indexing
				// throws.
				for(int i = 0; i < _defaultValue.Length; i ++)
				{
					_data[i] = _defaultValue[i];
					if(_defaultValue[i])
						add(i);
				}
			}
		}
		
		public void delete()
		{
			reset();
			MD5Prefs.mDeleteKey(_key);
		}
		
	}
	
	

	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class boolMatrix
	{
		bool[,] _data;
		string _key = string.Empty;
		
		/// <summary>
		/// True cells are kept as "row#s1#col" joined by "#s2#", and this string is saved as it is.
		/// </summary>
		string trueList = string.Empty;
		
		public boolMatrix(string key, int row, int col)
		{
			_key = key;
			_data = new bool[row, col];
		}
		
		public bool this[int row, int col]
		{
			get
			{
				return _data[row, col];
			}
			
			set
			{
				if(_data[row, col] != value)
				{
					_data[row, col] = value;
					
					if(value)
						add(row, col);
					else
						remove(row, col);
					
					save();
				}
			}
		}
		
		/// <summary>
		/// Setting (1,2) and then (3,4) gives "1#s1#2#s2#3#s1#4".
		/// </summary>
		void add(int row, int col)
		{
			
			StringBuilder sb = new StringBuilder();
			
			if(trueList != string.Empty)
			{
				sb.Append(trueList);
				sb.Append("#s2#");
			}
			
			sb.Append(row);
			sb.Append("#s1#");
			sb.Append(col);
			
			
			trueList = sb.ToString();
		}

		void remove(int row, int col)
		{
			Debug.Log("remove");
			StringBuilder sb = new StringBuilder();
			sb.Append(row);
			sb.Append("#s1#");
			sb.Append(col);
			Debug.Log(sb.ToString());
			
			
			// Only the entry equal to the pair is removed, with its separator; an entry that merely
			// contains the pair's text (row 21 for row 1) stays.
			List<string> entries = new List<string>(Regex.Split(trueList, "#s2#"));
			entries.Remove(sb.ToString());
			trueList = string.Join("#s2#", entries.ToArray());
		}
		
		void save()
		{
			string s = trueList;
			MD5Prefs.mSetString(_key, s);
		}
		
		public void load()
		{
			// Clearing first means a missing key leaves every cell false instead of keeping
			// earlier values.
			clear();
			
			if(MD5Prefs.mHasKey(_key))
			{
				// The stored string becomes trueList, so later edits continue from what was
				// loaded.
				string s = trueList = MD5Prefs.mGetString(_key);
				
				if(s != string.Empty)
				{
					string[] ss = Regex.Split(s, "#s2#");
					for(int i = 0; i < ss.Length; i ++)
					{
						string[] sss = Regex.Split(ss[i], "#s1#");
						_data[int.Parse(sss[0]), int.Parse(sss[1])] = true;
					}
					
				}
				
			}
		}
		
		public void clear()
		{
			for(int i = 0; i < _data.GetLength(0); i ++)
			{
				for(int j = 0; j < _data.GetLength(1); j ++)
				{
					_data[i, j] = false;
				}
			}
			
			trueList = string.Empty;
		}
		
		public void delete()
		{
			clear();
			MD5Prefs.mDeleteKey(_key);
		}
		
		
		public int getLength(int demension)
		{
			return _data.GetLength(demension);
		}
		
	}
	
	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class intArray
	{
		int[] _data;
		int[] _defaultValue;
		
		string _key = string.Empty;
		
		public intArray(string key, int length)
		{
			_key = key;
			_data = new int[length];
		}
		
		public int this[int idx]
		{
			get
			{
				return _data[idx];
			}
			
			set
			{
				if(_data[idx] != value)
				{
					_data[idx] = value;
					save();
				}
			}
		}
		
		void save()
		{
			StringBuilder sb = new StringBuilder();
			
			// 값 넣어줌.
			for(int i = 0; i < _data.Length;i ++)
			{
				if(i != 0)
				{
					sb.Append("#s1#");
				}
				// Every element is written. For example, {3,0,7} gives "3#s1#0#s1#7".
				sb.Append(_data[i]);
				
			}
			
			string s = sb.ToString();
			MD5Prefs.mSetString(_key, s);
		}
		
		public void load( int[] defaultValue = null)
		{
			if(defaultValue != null)
			{
				_defaultValue = new int[defaultValue.Length];
				for(int i = 0; i < defaultValue.Length; i ++)
				{
					_defaultValue[i] = defaultValue[i];
				}
				
			}
			
			// 로드 실행
			if(MD5Prefs.mHasKey(_key))
			{
				clear();
				string s = MD5Prefs.mGetString(_key);
				
				if(s != string.Empty)
				{
					string[] ss = Regex.Split(s, "#s1#");
					
					// The stored count must not exceed the array length. "#null#" reads back as 0.
					for(int i = 0; i < ss.Length; i ++)
					{
						if(ss[i] != "#null#")
							_data[i] = int.Parse(ss[i]);
						else
							_data[i] = 0;
					}
				}
				
			}
			else
			{
				reset();
			}
			
		}
		
		// 모든 데이터 0
		public void clear()
		{
			for(int i = 0; i < _data.Length; i ++)
			{
				_data[i] = 0;
			}
		}
		
		// 초기화
		void reset()
		{
			clear();
			
			// null이 아닐때
			if(_defaultValue != null)
			{
				for(int i = 0; i < _defaultValue.Length; i ++)
				{
					_data[i] = _defaultValue[i];
				}
			}
		}
		
		public void delete()
		{
			reset();
			MD5Prefs.mDeleteKey(_key);
		}
		
		
	}	

	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의 : 
	 *  	조건 : 배열 갯수가 한 종류인 배열일 경우 해당 
	 */
	public class stringArray
	{
		string[] _data;
		string[] _defaultValue;
		
		string _key = string.Empty;
		
		public stringArray(string key, int length)
		{
			_key = key;
			_data = new string[length];
		}
		
		public string this[int idx]
		{
			get
			{
				return _data[idx];
			}
			
			set
			{
				if(_data[idx] != value)
				{
					_data[idx] = value;
					save();
				}
			}
		}
		
		void save()
		{
			StringBuilder sb = new StringBuilder();
			
			// 값 넣어줌.
			for(int i = 0; i < _data.Length;i ++)
			{
				if(i != 0)
				{
					sb.Append("#s1#");
				}
				// An empty string is written as "#null#" so every slot keeps text between
				// separators, and load() turns it back into an empty string. Values must not
				// contain "#s1#" or be "#null#" themselves.
				if(_data[i] != string.Empty)
				{
					sb.Append(_data[i]);
				}
				else
				{
					sb.Append("#null#");
				}
				
			}
			string s = sb.ToString();
			MD5Prefs.mSetString(_key, s);
		}
		
		public void load( string[] defaultValue = null)
		{
			if(defaultValue != null)
			{
				_defaultValue = new string[defaultValue.Length];
				for(int i = 0; i < defaultValue.Length; i ++)
				{
					_defaultValue[i] = defaultValue[i];
				}
			}
			
			// 로드 실행
			if(MD5Prefs.mHasKey(_key))
			{
				clear();
				string s = MD5Prefs.mGetString(_key);
				
				if(s != string.Empty)
				{
					string[] ss = Regex.Split(s, "#s1#");
					
					for(int i = 0; i < ss.Length; i ++)
					{
						if(ss[i] != "#null#")
							_data[i] = ss[i];
						else
							_data[i] = string.Empty;
					}
				}
				
			}
			else
			{
				reset();
			}
			
		}
		
		// 모든 데이터 빈 문자열
		public void clear()
		{
			for(int i = 0; i < _data.Length; i ++)
			{
				_data[i] = string.Empty;
			}
		}
		
		// 초기화
		void reset()
		{
			clear();
			
			// null이 아닐때
			if(_defaultValue != null)
			{
				for(int i = 0; i < _defaultValue.Length; i ++)
				{
					_data[i] = _defaultValue[i];
				}
			}
		}
		
		public void delete()
		{
			reset();
			MD5Prefs.mDeleteKey(_key);
		}
		
	}
	
	
	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의 : 
	 *  	조건 : 배열 갯수가 한 종류인 배열일 경우 해당 
	 */
	public class stringSingleList
	{
		List<string> _data;
		string[] _defaultValue;
		string _key = string.Empty;

		public stringSingleList(string key)
		{
			_key = key;
			_data = new List<string>();
		}

		/// <summary>
		/// Duplicates are skipped. Each new item rewrites the whole list.
		/// </summary>
		public void addItem(string item)
		{
			if(!ContainsItem(item))
			{
				_data.Add(item);
				saveList();
			}
		}

		public void RemoveItem(string item)
		{
			if(ContainsItem(item))
			{
				_data.Remove(item);
				saveList();
			}
		}
		
		public bool ContainsItem(string item)
		{
			return _data.Contains(item);
		}

		/// <summary>
		/// This refills memory with the defaults from the last load() and writes nothing to
		/// storage.
		/// </summary>
		public void clear()
		{
			_data.Clear();
			
			// null이 아닐때
			if(_defaultValue != null)
			{
				for(int i = 0; i < _defaultValue.Length; i ++)
				{
					_data.Add(_defaultValue[i]);
				}
			}
		}

		public void delete()
		{
			clear();
			MD5Prefs.mDeleteKey(_key);
		}

		/// <summary>
		/// A stored entry wins over the defaults, and an empty stored string gives an empty list.
		/// Defaults are used only when no key exists.
		/// </summary>
		public void load( string[] defaultValue = null)
		{

			_data.Clear();
			if(defaultValue != null)
			{
				_defaultValue = new string[defaultValue.Length];
				for(int i = 0; i < defaultValue.Length; i ++)
				{
					_defaultValue[i] = defaultValue[i];
				}
			}
			
			// 로드 실행
			if(MD5Prefs.mHasKey(_key))
			{
				string s = MD5Prefs.mGetString(_key);

				if(s != string.Empty)
				{
					string[] ss = Regex.Split(s, "#s1#");
					
					for(int i = 0; i < ss.Length; i ++)
					{
						_data.Add(ss[i]);
					}
				}
				
			}
			else if(_defaultValue != null)
			{
				for(int i = 0; i < _defaultValue.Length; i ++)
				{
					_data.Add(_defaultValue[i]);
				}
			}
			
		}

		void saveList()
		{
			StringBuilder sb = new StringBuilder();
			string s = string.Empty;

			// 값 넣어줌.
			for(int i = 0; i < _data.Count;i ++)
			{
				// ["a","b"] is saved as "a#s1#b", and an empty list as an empty string.
				sb.Append(_data[i]);

				if(i < _data.Count - 1)
				{
					sb.Append("#s1#");
				}
				
			}
			
			s = sb.ToString();
			MD5Prefs.mSetString(_key, s);
		}
	}
	
	
	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class mClass <T> where T : class,new()
	{
		T _data;
		T _defaultValue;
		/// <summary>
		/// Only the public fields returned by reflection are persisted, in that order. Properties
		/// are not saved.
		/// </summary>
		FieldInfo[] _field;
		string _key = string.Empty;
		
		public mClass(string key)
		{
			//저장 설정
			_key = key;
			
			//데이터
			_data = new T();
			
			_field = typeof(T).GetFields();
		}
		
		//return data class
		public T getClass()
		{
			return _data;
		}
		
		/// <summary>
		/// This keeps the given reference. Later changes to its fields are stored only by another
		/// setClass call.
		/// </summary>
		public void setClass(T data)
		{
			_data = data;
			save();
		}
		
		void save()
		{

			StringBuilder sb = new StringBuilder();
			
			// 값 넣어줌.
			for(int i = 0; i < _field.Length;i ++)
			{
				if(i != 0)
				{
					sb.Append("#s2#");
				}
				// 필드이름
				sb.Append(_field[i].Name);
				sb.Append("#s1#");
				// A null field is written as an empty string. Fields hp=10 and name="a" give
				// "hp#s1#10#s2#name#s1#a".
				string sValue = _field[i].GetValue(_data) != null ? _field[i].GetValue(_data).ToString() : string.Empty;
				// 저장
				sb.Append(sValue);
			}
			
			string s = sb.ToString();
			MD5Prefs.mSetString(_key, s);
		}
		
		public void load(T defaultValue = null)
		{
			_defaultValue = defaultValue;
			
			if(MD5Prefs.mHasKey(_key))
			{
				string s = MD5Prefs.mGetString(_key);

				if(s != string.Empty)
				{
					string[] ss = Regex.Split(s, "#s2#");
					
					for(int i = 0; i < ss.Length; i ++)
					{
						string[] sss = Regex.Split(ss[i], "#s1#");
						
						for(int j = 0; j < _field.Length; j++)
						{
							if(sss[0] == _field[j].Name)
								standard.SetValue(_data,sss[1],null,_field[j]);
							
						}
						
					}
				}
				
			}
			else
			{
				// With no stored entry, the default object itself becomes the data, or null when
				// no default was given. With an entry, values are written into the existing
				// object.
				_data = _defaultValue;
			}
		}
		
		//delete etc..
		public void delete()
		{
			_data = _defaultValue;
			MD5Prefs.mDeleteKey(_key);
		}
		
	}
	
	
	
	/*[성능주의] : 세이브 타입 변수가 float, int, long, json 등등.. 
	 * 		편한김에  데이터 타입없이 만든 클래스
	 * 		프로그램에 따라 모두 해당 타입으로 가지고 있지 않는 현황에서
	 * 		사용시 유의
	 */
	public class mClassTable <T> where T : class,new()
	{
		Dictionary<string, T> _data;
		FieldInfo[] _field;
		string _key = string.Empty;
		
		public mClassTable(string key)
		{
			//저장 설정
			_key = key;
			
			//데이터
			_data = new Dictionary<string, T>();
			
			_field = typeof(T).GetFields();
		}
		
		//return data class
		//검색시 파일이 없다면 null이 나오도록
		public T this[string dataKey]
		{
			get{
				if(_data.ContainsKey(dataKey))
					return _data[dataKey];
				else
					return null;
			}
			
			set
			{
				// The entry is added or replaced, then the whole table is saved.
				if(_data.ContainsKey(dataKey))
					_data[dataKey] = value;
				else
					_data.Add(dataKey, value);
				save();
			}
		}
		
		//추가하기
		public void addItem(string dataKey, T item)
		{
			Debug.Log(dataKey);
			
			// Dictionary.Add throws for a key already present. Use the indexer to replace an
			// entry.
			_data.Add(dataKey, item);
			
			save();
		}
		
		//삭제하기
		public void removeItem(string dataKey)
		{
			_data.Remove(dataKey);
			save();
		}
		
		//아이템이 포함되어 있는지
		public bool containItem(string dataKey)
		{
			return _data.ContainsKey(dataKey);
		}

		void save()
		{
			// An empty table removes the stored entry instead of writing empty strings.
			if(_data.Count == 0)
			{
				delete();
				return;
			}
			
			// Two entries are written: item fields under the key, and the dictionary keys under
			// key + "key". Both come from one enumeration, so item i pairs with key i. For
			// example, keys a and b with one field x give "a#s1#b" and "x#s1#1#s3#x#s1#2".
			StringBuilder sKey = new StringBuilder();
			StringBuilder sItem = new StringBuilder();

			//key
			foreach(string mKey in _data.Keys)
			{
				sKey.Append("#s1#");
				sKey.Append(mKey);
				
				sItem.Append("#s3#");
			
				for(int i = 0; i < _field.Length;i ++)
				{
					if(i != 0)
					{
						sItem.Append("#s2#");
					}
					
					// 필드이름
					sItem.Append(_field[i].Name);
					sItem.Append("#s1#");
					
					// 저장 (a null field, or a null item, is written as an empty string)
					object value = _data[mKey] != null ? _field[i].GetValue(_data[mKey]) : null;
					sItem.Append(value != null ? value.ToString() : string.Empty);
				}
			}
			
			// This drops the separator written before the first key and the first item.
			if(sKey.Length > 0)
				sKey.Remove(0, "#s1#".Length);
			if(sItem.Length > 0)
				sItem.Remove(0, "#s3#".Length);


			string s = sItem.ToString();
			Debug.Log(s);
			MD5Prefs.mSetString(_key, s);
			MD5Prefs.mSetString(_key + "key", sKey.ToString());
		}
		
		public void load()
		{
			_data.Clear();

			// Presence is checked only on the items entry. The keys entry is assumed to be written
			// with it.
			if(MD5Prefs.mHasKey(_key))
			{
				string s = MD5Prefs.mGetString(_key + "key");
				string[] arrKey = Regex.Split(s, "#s1#");
				s = MD5Prefs.mGetString(_key);
				Debug.Log(s);
				if(s != string.Empty)
				{
					//아이템별
					string[] arrItem = Regex.Split(s, "#s3#");
					
					for(int i = 0; i < arrItem.Length; i ++)
					{
						Debug.Log(arrItem[i]);
						string[] arrField = Regex.Split(arrItem[i], "#s2#");
						T tmpItem  = new T();
						
						for(int j = 0; j < arrField.Length; j ++)
						{
							Debug.Log(arrField[j]);
							string[] sss = Regex.Split(arrField[j], "#s1#");
							
							for(int k = 0; k < _field.Length; k++)
							{
								if(sss[0] == _field[k].Name)
									standard.SetValue(tmpItem, sss[1],null,_field[k]);							
							}
						}

						// Keys must not contain "#s1#", or they split apart and no longer line up
						// with the items.
						_data.Add(arrKey[i], tmpItem);						
					}
				}
				
			}
		}
		
		//delete etc..
		public void delete()
		{
			_data.Clear();
			MD5Prefs.mDeleteKey(_key);
		}		
	}
}

namespace SaveDataType
{
	/// <summary>
	/// Values go into PlayerPrefs under the MD5 hex of the key, and each one is AES-encrypted as a
	/// string, so every type shares one format and plain key names never appear in PlayerPrefs.
	/// </summary>
	public class MD5Prefs : MonoBehaviour
	{
		// MD5 함수를 사용하여 문자열을 해싱
		static string MD5HashFunc(string str)
		{
			// MD5 해시계산기 생성
			using( MD5 hasher = System.Security.Cryptography.MD5.Create() )
			{
				// The result is 32 uppercase hex characters. Encoding.ASCII turns non-ASCII
				// characters into '?', so keys that differ only in such characters hash the same.
				return string.Concat( hasher.ComputeHash( Encoding.ASCII.GetBytes(str) ).Select( item => item.ToString("X2") ).ToArray() );
			}
		}

		
		// 세이브 저장
		public static void mSetString(string key, string value)
		{
			string hashOfKey = MD5HashFunc(key);
			string encryptOfValue =  AES256Cipher.AES_encrypt(value);
			PlayerPrefs.SetString(hashOfKey, encryptOfValue);
		}
		
		
		
		// 세이브에서 불러오기
		public static string mGetString(string key, string defaultValue = "")
		{
			string hashOfKey = MD5HashFunc(key);
			string value = string.Empty;
			if(mHasKey(key))
			{
				string encryptOfValue = PlayerPrefs.GetString(hashOfKey);
				value = AES256Cipher.AES_decrypt(encryptOfValue);
				
			}
			else
			{
				value = defaultValue;
			}
			
			return value;
		}
		
		
		//int 세이브 저장
		public static void mSetInt(string key, int value)
		{
			string hashOfKey = MD5HashFunc(key);
			string encryptOfValue =  AES256Cipher.AES_encrypt(value.ToString());
			PlayerPrefs.SetString(hashOfKey, encryptOfValue);
		}
		
		
		//int 세이브에서 불러오기
		public static int mGetInt(string key, int defaultValue = 0)
		{
			string hashOfKey = MD5HashFunc(key);
			int value = 0;
			
			if(mHasKey(key))
			{
				string encryptOfValue = PlayerPrefs.GetString(hashOfKey);
				value = int.Parse(AES256Cipher.AES_decrypt(encryptOfValue));
				
			}
			else
			{
				value = defaultValue;
			}
			
			return value;
		}

		// float 세이브 저장
		public static void mSetFloat(string key, float value)
		{
			string hashOfKey = MD5HashFunc(key);
			string encryptOfValue =  AES256Cipher.AES_encrypt(value.ToString());
			PlayerPrefs.SetString(hashOfKey, encryptOfValue);
		}
		
		
		//float 세이브에서 불러오기
		public static float mGetFloat(string key, float defaultValue = 0)
		{
			string hashOfKey = MD5HashFunc(key);
			float value = 0;
			
			if(mHasKey(key))
			{
				string encryptOfValue = PlayerPrefs.GetString(hashOfKey);
				value = float.Parse(AES256Cipher.AES_decrypt(encryptOfValue));
				
			}
			else
			{
				value = defaultValue;
			}
			
			return value;
		}


		//bool 세이브 저장
		public static void mSetBool(string key, bool value)
		{
			string hashOfKey = MD5HashFunc(key);
			string encryptOfValue =  AES256Cipher.AES_encrypt(value.ToString());
			PlayerPrefs.SetString(hashOfKey, encryptOfValue);
		}
		
		
		//bool 세이브에서 불러오기
		public static bool mGetBool(string key, bool defaultValue = false)
		{
			string hashOfKey = MD5HashFunc(key);
			bool value = false;
			
			if(mHasKey(key))
			{
				string encryptOfValue = PlayerPrefs.GetString(hashOfKey);
				value = bool.Parse(AES256Cipher.AES_decrypt(encryptOfValue));
			}
			else
			{
				value = defaultValue;
			}
			
			return value;
		}
		//리스트 세이브 저장
		public static void mSetList<T>(string key, List<T> value)
		{
			string hashOfKey = MD5HashFunc(key);
			StringBuilder sb = new StringBuilder();
			foreach(T element in value){
				// Every element is followed by ',', so two elements give "a,b," and an empty list
				// gives an empty string.
				sb.Append(element).Append(',');
			}
			
			string encryptOfValue =  AES256Cipher.AES_encrypt(sb.ToString());
			PlayerPrefs.SetString(hashOfKey, encryptOfValue);
		}
		
		//리스트 세이브에서 불러오기
		public static List<T> mGetList<T>(string key, List<T> defaultValue)
		{
			string hashOfKey = MD5HashFunc(key);
			List<T> value = new List<T>();
			
			
			if(mHasKey(key))
			{
				string encryptOfValue = PlayerPrefs.GetString(hashOfKey);
				encryptOfValue = AES256Cipher.AES_decrypt(encryptOfValue);
				string[] values = encryptOfValue.Split(new[] { ',' });
				// Length - 1 skips the empty piece after the trailing comma. An empty stored
				// string gives an empty list. T must be convertible from string by
				// Convert.ChangeType.
				for(int i = 0; i < values.Length - 1; i ++)
				{
					value.Add((T)Convert.ChangeType(values[i], typeof(T)));
				}
			}
			else
			{
				value = defaultValue;
			}
			return value;
		}
		
		
		///딕셔너리 세이브 저장
		public static void mSetDictionary<T, G>(string key, Dictionary<T, G> value)
		{
			string hashOfKey = MD5HashFunc(key);
			StringBuilder sb = new StringBuilder();
			
			foreach(KeyValuePair<T,G> element in value){
				sb.Append(element.Key).Append(':').Append(element.Value).Append(',');
			}
			
			//stringbuilder
			string encryptOfValue =  AES256Cipher.AES_encrypt(sb.ToString().TrimEnd(new[] { ',' }));
			PlayerPrefs.SetString(hashOfKey, encryptOfValue);
		}
		
		
		
		//딕셔너리 세이브에서 불러오기
		public static Dictionary<T, G> mGetDictionary<T, G>(string key, Dictionary<T, G> defaultValue)
		{
			string hashOfKey = MD5HashFunc(key);
			Dictionary<T, G> value = new Dictionary<T, G>();
			
			
			if(mHasKey(key))
			{
				string encryptOfValue = PlayerPrefs.GetString(hashOfKey);
				string decryptOfValue = AES256Cipher.AES_decrypt(encryptOfValue);
				
				// Splitting on both separators gives key, value, key, value, read by position. A
				// repeated key keeps the last value.
				string[] values = decryptOfValue.Split(new[] {':', ','}, StringSplitOptions.RemoveEmptyEntries );
				
				for (int i = 0; i < values.Length; i += 2)
				{
					T mKey = (T)Convert.ChangeType(values[i], typeof(T)); 
					G mValue = (G)Convert.ChangeType(values[i+1], typeof(G));
					value[mKey] = mValue;
				}
				
			}
			else
			{
				value = defaultValue;
			}
			
			return value;
		}
		
		// 키가 있는지 조사
		public static bool mHasKey(string key)
		{
			string hashOfKey = MD5HashFunc(key);
			// 로드
			return PlayerPrefs.HasKey(hashOfKey);
		}
		
		//해당 키 삭제 하기
		public static void mDeleteKey(string key)
		{
			string hashOfKey = MD5HashFunc(key);
			
			PlayerPrefs.DeleteKey(hashOfKey);
		}
		
		// 모두 삭제
		public static void mDeleteAll()
		{
			// This clears every PlayerPrefs entry, including ones not written through this class.
			PlayerPrefs.DeleteAll();
		}
	}	
	
	
}
