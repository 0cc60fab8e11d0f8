/*
 * Parses each PLACE child of a top element into a place number and a player, and returns an empty
 * array when the element is null.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

public class WeeklyTournamentPlace
{
	public int PlaceNumber;
	public PlayerInfo Player;

	public WeeklyTournamentPlace()
	{
	}

	public static WeeklyTournamentPlace[] ParseAll(XElement _topElement)
	{
		var places = new List<WeeklyTournamentPlace>();

		if (_topElement != null)
		{
			var nodes = _topElement.Elements("PLACE");
			foreach (var node in nodes)
			{
				places.Add(new WeeklyTournamentPlace() {
					PlaceNumber = node.GetIntAttr("VALUE"), 
					Player = PlayerInfo.Parse(node.Element("PLAYER"))
				});
			}

		}

		return places.ToArray();
	}
}
