using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps the language name a device reports to the language code the program uses.
/// </summary>
public static class LanguageCodes
{
	/// <summary>
	/// Language codes with the name of each language in itself, as Android reports it.
	/// </summary>
	private static readonly string[,] NATIVE_NAMES =
	{
		{ "en", "english" },
		{ "ru", "русский" },
		{ "uk", "українська" },
		{ "de", "deutsch" },
		{ "fr", "français" },
		{ "es", "español" },
		{ "it", "italiano" },
		{ "pt", "português" },
		{ "pl", "polski" },
		{ "tr", "türkçe" },
		{ "nl", "nederlands" },
		{ "zh", "中文" },
		{ "ja", "日本語" },
		{ "ko", "한국어" },
	};

	/// <summary>
	/// The table from the lower-case language name the platform reports to its code. Android reports the
	/// language's own name; the other platforms report the code itself.
	/// </summary>
	public static Dictionary<string, string> GetNativeToCode(RuntimePlatform _Platform)
	{
		Dictionary<string, string> _Table = new Dictionary<string, string>();
		for (int i = 0; i < NATIVE_NAMES.GetLength(0); ++i)
		{
			_Table[_Platform == RuntimePlatform.Android ? NATIVE_NAMES[i, 1] : NATIVE_NAMES[i, 0]] = NATIVE_NAMES[i, 0];
		}
		return _Table;
	}
}
