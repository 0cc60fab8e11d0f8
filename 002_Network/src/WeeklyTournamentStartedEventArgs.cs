using System.Xml.Serialization;

/// <summary>
/// A weekly tournament has started; kept in the events history under Tournaments until the account reads it.
/// </summary>
public class WeeklyTournamentStartedEventArgs : ServerEventArgs
{
	public WeeklyTournamentStartedEventArgs()
	{
	}

	public WeeklyTournamentStartedEventArgs(WeeklyTournamentInfo _Info)
	{
		Info = _Info;
	}

	[XmlIgnore]
	public override ServerEventType Type
	{
		get { return ServerEventType.Tournaments; }
	}

	public WeeklyTournamentInfo Info { get; set; }

	/// <summary>
	/// True once the account has seen the start notice.
	/// </summary>
	public bool IsRead { get; set; }
}
