/*
 * Forwards each call unchanged to Unity's PlayerPrefs, so callers read and write persisted
 * key-value settings through one static class.
 */
using UnityEngine;

public static class PlayerPrefsController {

	/// <summary>
	/// Flushes changed values to disk; the setters only change the stored values in memory until
	/// Unity saves them.
	/// </summary>
	public static void Save() { PlayerPrefs.Save(); }

	public static void SetInt(string _Key, int _Value) { PlayerPrefs.SetInt(_Key, _Value); }
	public static void SetFloat(string _Key, float _Value) { PlayerPrefs.SetFloat(_Key, _Value); }
	public static void SetString(string _Key, string _Value) { PlayerPrefs.SetString(_Key, _Value); }

	/// <summary>
	/// Each getter returns its default when the key is absent, so GetInt on a missing key returns
	/// 0.
	/// </summary>
	public static int GetInt(string _Key, int _DefaultValue = 0) { return PlayerPrefs.GetInt(_Key, _DefaultValue); }
	public static float GetFloat(string _Key, float _DefaultValue = 0) { return PlayerPrefs.GetFloat(_Key, _DefaultValue); }
	public static string GetString(string _Key, string _DefaultValue = "") { return PlayerPrefs.GetString(_Key, _DefaultValue); }

	public static void DeleteKey(string _Key) { PlayerPrefs.DeleteKey(_Key); }
	public static bool HasKey(string _Key) { return PlayerPrefs.HasKey(_Key); }

	public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
}
