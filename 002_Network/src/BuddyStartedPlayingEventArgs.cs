/// <summary>
/// A friend started playing a game.
/// </summary>
public class BuddyStartedPlayingEventArgs : EventArgs
{
	/// <summary>
	/// Stores the values as given, unchecked; GameID may be a game this client does not know, whose
	/// title Account.GetTitleByGameID gives as the id.
	/// </summary>
	public BuddyStartedPlayingEventArgs(ulong _PlayerID, string _Nick, string _Avatar, GameID _GameID)
	{
		PlayerID = _PlayerID;
		Nick = _Nick;
		Avatar = _Avatar;
		GameID = _GameID;
	}

	public ulong PlayerID { get; private set; }
	public string Nick { get; private set; }
	public string Avatar { get; private set; }
	public GameID GameID { get; private set; }
}
