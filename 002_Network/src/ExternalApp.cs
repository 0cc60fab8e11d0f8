using UnityEngine;

/// <summary>
/// Opens the casino's other apps (games this client does not play) at a place: a stand-in for the device's app
/// launch, which opens the app's link through the engine.
/// </summary>
public static class ExternalApp
{
	/// <summary>
	/// Where in this client the other app was asked for.
	/// </summary>
	public enum Location
	{
		TABLE,
		PROFILE,
		FRIENDS_PLAYING,
	}

	/// <summary>
	/// Opens the app of the table's game at that table.
	/// </summary>
	public static void OpenTable(TableInfo _Table, Location? _Location)
	{
		string url = string.Format("casino-{0}://table/{1}?from={2}", _Table.GameID.ToString().ToLowerInvariant(), _Table.ID, _Location.HasValue ? _Location.Value : Location.TABLE);
		Application.OpenURL(url);
	}
}
