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
	#endregion

	public PokerTableInfo(XElement _Node) : base(_Node)
	{
		SmallBlind = _Node.GetLongAttr("SB", 0);
		BigBlind = _Node.GetLongAttr("BB", 0);
		Places = _Node.GetIntAttr("PLACES", 0);
	}

	public int Players
	{
		get { return PlayerIDs.Length; }
	}

	public string BlindsToString()
	{
		return SmallBlind + "/" + BigBlind;
	}

	public override string ToString()
	{
		return base.ToString() + " blinds " + BlindsToString() + ", " + Players + "/" + Places;
	}
}
