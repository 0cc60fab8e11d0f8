/// <summary>
/// The server found a tournament table for the account.
/// </summary>
public class PlayNowTournamentEventArgs : GameEventArgs
{
	public PlayNowTournamentEventArgs(PokerTournamentTableInfo _TableInfo)
		: base(_TableInfo.ID)
	{
		TableInfo = _TableInfo;
	}

	public PokerTournamentTableInfo TableInfo { get; private set; }
}
