/// <summary>
/// A game of the casino: its title, icon and the address that opens its app.
/// </summary>
public class GameInfo
{
	public GameInfo(GameID _ID)
	{
		ID = _ID;
	}

	#region Filters
	/// <summary>The games this client knows.</summary>
	public static readonly System.Predicate<GameInfo> OnlyEnabled = _Game => Account.instance.IsGameEnabled(_Game.ID);

	/// <summary>This client's game first, then the others by their number.</summary>
	public static readonly System.Comparison<GameInfo> ByPriorityAndCurrGameFirst = (_A, _B) =>
		_A.ID == _B.ID ? 0 : _A.ID == AppConfig.GAME_ID ? -1 : _B.ID == AppConfig.GAME_ID ? 1 : _A.ID.CompareTo(_B.ID);
	#endregion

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
