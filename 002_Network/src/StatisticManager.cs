using System.Collections.Generic;

/// <summary>
/// Collects the statistic events of the session (button clicks, error messages shown).
/// </summary>
public static class StatisticManager
{
	/// <summary>The events logged, oldest first.</summary>
	public static readonly List<string> Events = new List<string>();

	public static void LogErrorMessage(string _Message)
	{
		Log("error_message", _Message);
	}

	/// <summary>
	/// A tap on a button, with a value that goes with it (none when null).
	/// </summary>
	public static void LogUIButtonClick(string _Button, string _Value = null)
	{
		Log("ui_button_click", _Value == null ? _Button : _Button + " " + _Value);
	}

	private static void Log(string _Event, string _Value)
	{
		Print.Log("Statistic: " + _Event + " " + _Value);
		Events.Add(_Event + ":" + _Value);
	}
}
