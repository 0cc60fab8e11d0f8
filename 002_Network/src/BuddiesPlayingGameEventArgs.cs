/// <summary>
/// Which friends play a game, and how many.
/// </summary>
public class BuddiesPlayingGameEventArgs : EventArgs
{
	public BuddiesPlayingGameEventArgs(System.Collections.Generic.List<ulong> _Players, int _Count, GameID _GameID)
	{
		Players = _Players;
		Count = _Count;
		GameID = _GameID;
	}

	public System.Collections.Generic.List<ulong> Players { get; private set; }
	public int Count { get; private set; }
	public GameID GameID { get; private set; }
}
