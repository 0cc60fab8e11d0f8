/// <summary>
/// The server ended a weekly tournament.
/// </summary>
public class WeeklyTournamentFinishedEventArgs : ServerEventArgs
{
	public WeeklyTournamentFinishedEventArgs(bool _Replay, int _TournamentId) : base(_Replay)
	{
		TournamentId = _TournamentId;
	}

	public int TournamentId { get; private set; }
}
