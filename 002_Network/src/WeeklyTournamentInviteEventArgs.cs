/// <summary>
/// A player invites the account to the weekly tournament.
/// </summary>
public class WeeklyTournamentInviteEventArgs : EventArgs
{
	public WeeklyTournamentInviteEventArgs(PlayerInfo _Player)
	{
		Player = _Player;
	}

	public PlayerInfo Player { get; private set; }
}
