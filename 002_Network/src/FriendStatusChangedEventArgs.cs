/// <summary>
/// A friend came online or went offline, in the given game.
/// </summary>
public class FriendStatusChangedEventArgs : EventArgs
{
	public FriendStatusChangedEventArgs(ulong _PlayerID, bool _Online, GameID _GameID)
	{
		PlayerID = _PlayerID;
		Online = _Online;
		GameID = _GameID;
	}

	public ulong PlayerID { get; private set; }
	public bool Online { get; private set; }
	public GameID GameID { get; private set; }
}
