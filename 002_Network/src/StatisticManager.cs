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

	public static void LogUIButtonClick(string _Button)
	{
		Log("ui_button_click", _Button);
	}

	private static void Log(string _Event, string _Value)
	{
		Print.Log("Statistic: " + _Event + " " + _Value);
		Events.Add(_Event + ":" + _Value);
	}
}
