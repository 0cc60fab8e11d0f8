using System.Collections.Generic;

/// <summary>
/// Logs the session's statistic events (screens loaded, buttons clicked, error messages shown) to the
/// statistics server.
/// </summary>
public static class StatisticManager
{
	/// <summary>
	/// The application reached a stage of loading ("login", "main_menu").
	/// </summary>
	public static void LogApplicationLoaded(string _Stage)
	{
		Log("application_loaded", "stage", _Stage);
	}

	/// <summary>
	/// An error message (its strings-table key) was shown.
	/// </summary>
	public static void LogErrorMessage(string _Message)
	{
		Log("error_message", "text", _Message);
	}

	/// <summary>
	/// A button was clicked; the details (a player, a game...) go with it.
	/// </summary>
	public static void LogUIButtonClick(string _Button, params object[] _Details)
	{
		Log("ui_button_click", "button", _Button, _Details);
	}

	private static void Log(string _Event, string _Key, string _Value, params object[] _Details)
	{
		Dictionary<string, string> values = new Dictionary<string, string>() { { _Key, _Value } };
		for (int i = 0; _Details != null && i < _Details.Length; i++)
			values["detail" + i] = _Details[i] == null ? string.Empty : _Details[i].ToString();
		MetricsManager.instance.Post("statistic", _Event, values);
	}
}
