using System;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// A game table as the server describes it (a DESK or TABLE node).
/// </summary>
public class TableInfo
{
	#region Types
	/// <summary>
	/// The money a player may bring to the table.
	/// </summary>
	public class BuyinRange
	{
		public long MinBuyin;
		public long MaxBuyin;

		public override string ToString()
		{
			return MinBuyin + "-" + MaxBuyin;
		}
	}
	#endregion

	#region Variables
	public ulong ID;
	public GameID GameID;
	public string Name;
	public BuyinRange Buyin;
	/// <summary>
	/// The account's last buy-in at this table, 0 when none.
	/// </summary>
	public long YourBuyIn;
	/// <summary>
	/// A table played alone against the dealer.
	/// </summary>
	public bool IsSingle;
	public bool IsPro;
	/// <summary>
	/// IDs of the players seated.
	/// </summary>
	public ulong[] PlayerIDs;
	#endregion

	protected TableInfo(XElement _Node)
	{
		ID = _Node.GetULongAttr("ID");
		GameID = (GameID)_Node.GetIntAttr("GID");
		Name = _Node.GetStrAttr("NAME", string.Empty);
		Buyin = new BuyinRange() { MinBuyin = _Node.GetLongAttr("MINBUYIN", 0), MaxBuyin = _Node.GetLongAttr("MAXBUYIN", 0) };
		YourBuyIn = _Node.GetLongAttr("YOURBUYIN", 0);
		IsSingle = _Node.GetBoolAttr("SINGLE", false);
		IsPro = _Node.GetBoolAttr("PRO", false);
		PlayerIDs = _Node.Elements("PLAYER").Select(p => p.GetULongAttr("ID")).ToArray();
	}

	public bool HasPlayer(ulong _PlayerID)
	{
		return Array.IndexOf(PlayerIDs, _PlayerID) >= 0;
	}

	/// <summary>
	/// Parses a table node into the kind of its game (a poker node with TNID is a tournament table). A null node
	/// gives null when _Silent, else throws.
	/// </summary>
	public static TableInfo Parse(XElement _Node, bool _Silent)
	{
		if (_Node == null)
		{
			if (_Silent)
				return null;
			throw new Exception("Error in XML-response format: table node not found");
		}
		if ((GameID)_Node.GetIntAttr("GID") != GameID.POKER)
			return new TableInfo(_Node);
		return _Node.Attribute("TNID") != null ? new PokerTournamentTableInfo(_Node) : new PokerTableInfo(_Node);
	}

	public override string ToString()
	{
		return string.Format("Table #{0} {1} '{2}' buy-in {3}", ID, GameID, Name, Buyin);
	}
}
