/*
 * Reads and removes values in a named Android SharedPreferences store, whose Java object comes
 * from HWUtils.GetSharedPreferences. Each getter passes its default through to Java, which returns
 * that default when the key is absent.
 */
using UnityEngine;

public class AndroidSharedPreferences
{
    AndroidJavaObject m_Prefs;
    public AndroidSharedPreferences(string _Name) {
        m_Prefs = HWUtils.GetSharedPreferences(_Name);
    }

    public bool GetBoolean(string _Key, bool _DefaultValue) {
        return m_Prefs.Call<bool>("getBoolean", _Key, _DefaultValue);
    }

    public int GetInt(string _Key, int _DefaultValue) {
        return m_Prefs.Call<int>("getInt", _Key, _DefaultValue);
    }

    public float GetFloat(string _Key, float _DefaultValue) {
        return m_Prefs.Call<float>("getFloat", _Key, _DefaultValue);
    }

    public string GetString(string _Key, string _DefaultValue) {
        return m_Prefs.Call<string>("getString", _Key, _DefaultValue);
    }

    public long GetLong(string _Key, long _DefaultValue) {
        return m_Prefs.Call<long>("getLong", _Key, _DefaultValue);
    }

    public bool ContainsKey(string _Key) {
        return m_Prefs.Call<bool>("contains", _Key);
    }

    /// <summary>
    /// Removal goes through a preferences editor: remove stages the deletion and commit writes it
    /// synchronously. Both Java objects are disposed afterwards.
    /// </summary>
    public void RemoveKey(string _Key) {
        using (AndroidJavaObject editor = m_Prefs.Call<AndroidJavaObject>("edit"))
        using (AndroidJavaObject removed = editor.Call<AndroidJavaObject>("remove", _Key))
            removed.Call<bool>("commit");
    }
}
