// Stand-in for Android's SharedPreferences on the device (android.content.SharedPreferences and its Editor): named
// preference files of typed values kept in memory, opened by name as Context.getSharedPreferences does. A test or
// the device's settings fill Values; the program reads them through the Java bridge.
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
	[JavaClass("android.content.SharedPreferences")]
	public class SharedPreferences
	{
		private static readonly Dictionary<string, SharedPreferences> s_Files = new Dictionary<string, SharedPreferences>();

		/// <summary>The stored values by key (bool, int, long, float or string, as Java stores them).</summary>
		public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		/// <summary>The preference file of that name, created empty the first time.</summary>
		public static SharedPreferences Open(string _Name)
		{
			lock (s_Files)
			{
				if (!s_Files.TryGetValue(_Name, out SharedPreferences _File)) s_Files[_Name] = _File = new SharedPreferences();
				return _File;
			}
		}

		private T Get<T>(string _Key, T _Default)
		{
			if (!Values.TryGetValue(_Key, out object _Value)) return _Default;
			if (!(_Value is T)) throw new AndroidJavaException("java.lang.ClassCastException: " + _Key + " is " + _Value.GetType().Name);
			return (T)_Value;
		}

		public bool getBoolean(string _Key, bool _Default) { return Get(_Key, _Default); }
		public int getInt(string _Key, int _Default) { return Get(_Key, _Default); }
		public long getLong(string _Key, long _Default) { return Get(_Key, _Default); }
		public float getFloat(string _Key, float _Default) { return Get(_Key, _Default); }
		public string getString(string _Key, string _Default) { return Get(_Key, _Default); }
		public bool contains(string _Key) { return Values.ContainsKey(_Key); }
		public Editor edit() { return new Editor(this); }

		/// <summary>Changes collected and written to the file by commit.</summary>
		public class Editor
		{
			private readonly SharedPreferences m_File;
			private readonly List<string> m_Removed = new List<string>();

			public Editor(SharedPreferences _File) { m_File = _File; }

			public Editor remove(string _Key) { m_Removed.Add(_Key); return this; }

			public bool commit()
			{
				foreach (string _Key in m_Removed) m_File.Values.Remove(_Key);
				m_Removed.Clear();
				return true;
			}
		}
	}
}
