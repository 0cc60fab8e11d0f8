/// <summary>
/// A game of the casino: its title, icon and the address that opens its app.
/// </summary>
public class GameInfo
{
	public GameInfo(GameID _ID)
	{
		ID = _ID;
	}

	#region Properties
	public GameID ID { get; private set; }

	public string Name
	{
		get { return Language.Get("GAME_NAME_" + ID); }
	}

	/// <summary>Number of the game's icon (Icons/Games/&lt;IconID&gt;).</summary>
	public int IconID
	{
		get { return (int)ID; }
	}

	/// <summary>The link that opens the game's app on the device.</summary>
	public string AppUrl
	{
		get { return ID.ToString().ToLowerInvariant() + "://open"; }
	}
	#endregion
}
