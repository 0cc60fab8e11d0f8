using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// A player's statistics in one game (a STATS node of GAMESTATS).
/// </summary>
public class PlayerStats
{
	#region Variables
	public GameID GameID;
	public int Games;
	public int GamesWon;
	public long BestWin;
	#endregion

	/// <summary>
	/// Parses the STATS children of a GAMESTATS node; a missing node gives an empty array.
	/// </summary>
	public static PlayerStats[] TryParseAll(XElement _Node)
	{
		List<PlayerStats> result = new List<PlayerStats>();
		if (_Node != null)
		{
			foreach (XElement node in _Node.Elements("STATS"))
			{
				result.Add(new PlayerStats()
				{
					GameID = (GameID)node.GetIntAttr("GID"),
					Games = node.GetIntAttr("GAMES", 0),
					GamesWon = node.GetIntAttr("GAMESWON", 0),
					BestWin = node.GetLongAttr("BESTWIN", 0)
				});
			}
		}
		return result.ToArray();
	}
}
