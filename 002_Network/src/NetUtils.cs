using System;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// Parsing shared by the server messages: server addresses, history events and table (desk) messages.
/// </summary>
public static class NetUtils
{
	/// <summary>
	/// A SERVER node's address (HOST, PORT).
	/// </summary>
	public static DnsEndPoint ParseServer(XElement _Node)
	{
		return new DnsEndPoint(_Node.GetStrAttr("HOST"), _Node.GetIntAttr("PORT"));
	}

	/// <summary>
	/// An EVENT node (TYPE broadcast, message, level or weeklytnfinished with the tournament ID) as the action raising its event; null for another type.
	/// </summary>
	public static Action ParseEvent(bool _Replay, XElement _Event)
	{
		switch (_Event.GetStrAttr("TYPE").ToLowerInvariant())
		{
			case "broadcast":
				BroadcastEventArgs broadcast = new BroadcastEventArgs(_Replay, _Event.GetStrAttr("VALUE", string.Empty));
				return () => EventSink.InvokeBroadcast(broadcast);
			case "message":
				ServerMessageEventArgs message = new ServerMessageEventArgs(_Replay, _Event.GetStrAttr("TITLE", string.Empty), _Event.GetStrAttr("VALUE", string.Empty), _Event.GetIntAttr("WARNING", 0) == 1);
				return () => EventSink.InvokeServerMessage(message);
			case "level":
				LevelEarnedEventArgs level = new LevelEarnedEventArgs(_Replay, _Event.GetIntAttr("LEVEL"));
				return () => EventSink.InvokeLevelEarned(level);
			case "weeklytnfinished":
				WeeklyTournamentFinishedEventArgs finished = new WeeklyTournamentFinishedEventArgs(_Replay, _Event.GetIntAttr("ID"));
				return () => EventSink.InvokeWeeklyTournamentFinished(finished);
		}
		Print.LogWarning("Unknown server event " + _Event);
		return null;
	}

	/// <summary>
	/// A message for one table (DESKID on the inner R): a chat line (CHAT), the cards shown (COLLECTION with CARD
	/// nodes) or a gift given at the table (GIFT), as the action raising its game event.
	/// </summary>
	public static Action ProcessDesk(long _Time, XContainer _Node)
	{
		ulong tableID = _Node.SelectSingleElement("/R/R").GetULongAttr("DESKID");
		XElement chat = _Node.SelectSingleElement("/R/P/CHAT");
		XElement collection = _Node.SelectSingleElement("/R/P/COLLECTION");
		XElement gift = _Node.SelectSingleElement("/R/P/GIFT");
		GameEventArgs args = null;
		if (chat != null)
			args = new ChatMessageEventArgs(tableID, new ChatText() { PlayerID = chat.GetULongAttr("PLAYER"), Nick = chat.GetStrAttr("NICK", string.Empty), Text = chat.GetStrAttr("TEXT") });
		else if (collection != null)
			args = new CollectionUpdatedEventArgs(tableID, collection.Elements("CARD").Select(c => new CardInfo() { Rank = c.GetIntAttr("RANK"), Suit = c.GetIntAttr("SUIT") }).ToArray());
		else if (gift != null)
			args = new GameGiftReceivedEventArgs(tableID, gift.GetStrAttr("TYPEID"), gift.GetULongAttr("FROMID"), gift.GetULongAttr("PLAYERID"));
		if (args == null)
		{
			Print.LogWarning("Unknown desk message for table " + tableID);
			return null;
		}
		return args.Invoke;
	}
}
