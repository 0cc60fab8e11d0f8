/// <summary>
/// The account dropped out of a weekly tournament rank.
/// </summary>
public class WeeklyTournamentLostRankEventArgs : EventArgs
{
	public WeeklyTournamentLostRankEventArgs(WeeklyTournamentRank _Rank)
	{
		Rank = _Rank;
	}

	public WeeklyTournamentRank Rank { get; private set; }
}
