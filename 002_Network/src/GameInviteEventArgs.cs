/// <summary>
/// A player invites the account to a table.
/// </summary>
public class GameInviteEventArgs : ServerEventArgs
{
	public GameInviteEventArgs(bool _Replay, TableInfo _Table, PlayerInfo _Player) : base(_Replay)
	{
		Table = _Table;
		Player = _Player;
	}

	public TableInfo Table { get; private set; }
	public PlayerInfo Player { get; private set; }
}
