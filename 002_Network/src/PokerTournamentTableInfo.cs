using System.Xml.Linq;

/// <summary>
/// A poker table of a tournament (TNID).
/// </summary>
public class PokerTournamentTableInfo : PokerTableInfo
{
	public ulong TournamentID;

	public PokerTournamentTableInfo(XElement _Node) : base(_Node)
	{
		TournamentID = _Node.GetULongAttr("TNID");
	}

	public override string ToString()
	{
		return base.ToString() + " tournament #" + TournamentID;
	}
}
