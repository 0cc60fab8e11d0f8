/// <summary>
/// The account's game statistics changed.
/// </summary>
public class StatsUpdatedEventArgs : EventArgs
{
	public StatsUpdatedEventArgs(PlayerStats[] _Stats)
	{
		Stats = _Stats;
	}

	public PlayerStats[] Stats { get; private set; }
}
