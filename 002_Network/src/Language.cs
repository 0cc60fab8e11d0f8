using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The strings table: texts by key in the device's language (Resources/Strings/&lt;code&gt;, one "KEY=text" a
/// line, "\n" for a line break), English where the device's language has no table.
/// </summary>
public static class Language
{
	#region Variables
	private const string FALLBACK_CODE = "en";
	private static Dictionary<string, string> s_Strings;
	#endregion

	/// <summary>
	/// The text of a key; the key itself when the table has none.
	/// </summary>
	public static string Get(string _Key)
	{
		return Get(_Key, false, _Key);
	}

	/// <summary>
	/// The text of a key; _Default when the table has none (logged unless _Silent).
	/// </summary>
	public static string Get(string _Key, bool _Silent, string _Default)
	{
		string text;
		if (_Key != null && Strings.TryGetValue(_Key, out text))
			return text;
		if (!_Silent)
			Print.LogWarning("Language: no text for key " + _Key);
		return _Default;
	}

	/// <summary>
	/// The text of a key with {0}, {1}... replaced by the arguments.
	/// </summary>
	public static string Format(string _Key, params object[] _Args)
	{
		return string.Format(Get(_Key), _Args);
	}

	private static Dictionary<string, string> Strings
	{
		get
		{
			if (s_Strings == null)
			{
				TextAsset asset = Resources.Load<TextAsset>("Strings/" + HWUtils.getCurrentLanguage()) ?? Resources.Load<TextAsset>("Strings/" + FALLBACK_CODE);
				s_Strings = new Dictionary<string, string>();
				foreach (string line in asset.text.Split('\n'))
				{
					int separator = line.IndexOf('=');
					if (separator > 0)
						s_Strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
			}
			return s_Strings;
		}
	}
}
