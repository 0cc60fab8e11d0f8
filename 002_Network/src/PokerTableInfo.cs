using System.Xml.Linq;

/// <summary>
/// A poker table: blinds and seats besides the common table values.
/// </summary>
public class PokerTableInfo : TableInfo
{
	#region Variables
	public long SmallBlind;
	public long BigBlind;
	public int Places;
	/// <summary>The mean pot of the table's last hands.</summary>
	public double AveragePot;
	/// <summary>A fast table gives less time for a move.</summary>
	public bool Fast;
	#endregion

	public PokerTableInfo(XElement _Node) : base(_Node)
	{
		SmallBlind = _Node.GetLongAttr("SB", 0);
		BigBlind = _Node.GetLongAttr("BB", 0);
		Places = _Node.GetIntAttr("PLACES", 0);
		AveragePot = _Node.GetLongAttr("AVGPOT", 0);
		Fast = _Node.GetBoolAttr("FAST", false);
	}

	/// <summary>The IDs of the players seated.</summary>
	public ulong[] Players
	{
		get { return PlayerIDs; }
	}

	public string BlindsToString()
	{
		return SmallBlind + "/" + BigBlind;
	}

	public string SpeedToString()
	{
		return Language.Get(Fast ? "TABLE_SPEED_FAST" : "TABLE_SPEED_NORMAL");
	}

	public override string ToString()
	{
		return base.ToString() + " blinds " + BlindsToString() + ", " + Players.Length + "/" + Places;
	}
}
