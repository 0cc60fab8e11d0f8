/*
 * Turns one server notification XML document into a deferred Action. ParseEvent reads the NOTIFY
 * attribute of the /R/R element and lowercases it. It then picks the matching case, reads that
 * case's payload element under /R/P and builds the event arguments at once. It returns a closure
 * that raises the matching EventSink event only when the caller runs it. TryGetContentNode throws
 * when a required element is absent; ParseEvent catches and logs every exception and returns null.
 * Null also comes back when /R/R or NOTIFY is missing or the type is not recognised.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Network
{
	#region Класс EventNotify

	/// <summary>
	/// Notify-таг.
	/// </summary>
	public class EventNotify : NetEvent
	{
		#region Переменные

		/// <summary>
		/// Обрабатываемый тип нотификации.
		/// </summary>
		private static Dictionary<string, int> mNotifyType;

		private static Action mNullAcceptableAction;

		private static Action mNullAcceptableActionForProfile;

		private static Action mNullAcceptableActionForBalance;

		#endregion

		#region Методы

		/// <summary>
		/// Тут мы парсим ноду и на основе нотифай атрибута делаем экшн.
		/// </summary>
		/// <param name="_Node">Нода.</param>
		public Action ParseEvent(long _Time, XContainer _Node)
		{
			// Any exception thrown while parsing is logged in the catch below and becomes a null
			// result, so a malformed notification yields no action instead of propagating. This
			// includes the exception TryGetContentNode raises for a missing required element.
			try
			{
                // Paths start with a slash, so they are resolved from the document root whatever
                // element _Node is.
                XElement nodeR = _Node.SelectSingleElement("/R/R");
				if (nodeR == null)
					return null;

				// Смотрим на тип нотификации.
				var notifyAttribute = nodeR.Attribute("NOTIFY");

				if (notifyAttribute == null)
					return null;

				// Invariant lowercasing makes matching case-insensitive: NOTIFY="Stats_Updated"
				// becomes "stats_updated" and hits the first case. The lowered value is also what
				// TryGetContentNode puts in its error message.
				var lowerNotifyType = notifyAttribute.Value.ToLowerInvariant();

				switch (lowerNotifyType)
				{
					case "stats_updated":
					{
                        var nodeGameStats = TryGetContentNode(_Node, lowerNotifyType, "/R/P/GAMESTATS");
                        var playerStats = PlayerStats.TryParseAll(nodeGameStats);
						var args = new StatsUpdatedEventArgs(playerStats);
						// The arguments are built before the closure is created, so parse failures
						// are caught in this method. The returned action only raises the event
						// with already-parsed data.
						return () =>
						{
							EventSink.InvokeStatsUpdated(args);
						};
					}

					case "balance":
					{
                        var node = TryGetContentNode(_Node, lowerNotifyType, "/R/P/BALANCE");
                        var amount = node.GetDoubleAttr("AMOUNT");
                        var freeAmount = node.GetDoubleAttr("FREEAMOUNT");
						return () =>
						{
							// Unlike the other cases, the args object is created when the action
							// runs, from the two doubles captured here.
							EventSink.InvokeBalanceUpdate(new BalanceUpdateEventsArgs(amount, freeAmount));
						};
					}
					case "profile":
					{
                        var node = TryGetContentNode(_Node, lowerNotifyType, "/R/P/PLAYER");
						var args = new ProfileUpdateEventsArgs(PlayerInfo.Parse(node, AppConfig.GAME_ID));
						return () =>
						{
							EventSink.InvokeProfileUpdate(args);
						};
					}

					case "reconnect":
					{
                        var node = TryGetContentNode(_Node, lowerNotifyType, "/R/P/SERVER");
						var args = new ReconnectEventArgs(NetUtils.ParseServer(node));
						return () =>
						{
							EventSink.InvokeReconnect(args);
						};
					}

					case "event":
						// The EVENT element is selected directly rather than through
						// TryGetContentNode, so when it is absent null is passed on and no
						// exception is raised here. The action comes from NetUtils.
						return NetUtils.ParseEvent(false, _Node.SelectSingleElement("/R/P/EVENT"));

					case "desk":
						// This is the only branch that uses _Time; the whole document goes to
						// NetUtils.
						return NetUtils.ProcessDesk(_Time, _Node);

					case "playnow":
                        XElement playNowNode = _Node.SelectSingleElement("/R/P/PLAYNOW");
                        // Failure is signalled only when STATUS exists and differs from "OK"; a
                        // missing STATUS takes the success branch. A missing PLAYNOW element makes
                        // the Attribute call throw, which the catch turns into a null result.
                        if (playNowNode.Attribute("STATUS") != null && playNowNode.Attribute("STATUS").Value != "OK")
						{
							return () => EventSink.InvokePlayNowFailed(new EventArgs());
						}
						else
						{
                            // DESK has no leading slash, so it is looked up as a child of PLAYNOW.
                            TableInfo tableInfo = TableInfo.Parse(playNowNode.SelectSingleElement("DESK"), false);
							PlayNowEventArgs args = new PlayNowEventArgs(tableInfo);
							return () =>
							{
								EventSink.InvokePlayNow(args);
							};
						}

					case "tn_playnow":
                        // Uses the same STATUS rule as "playnow" and raises the same failure
                        // event. On success it builds tournament table info instead.
                        XElement tnNode = _Node.SelectSingleElement("/R/P/PLAYNOW");
                        if (tnNode.Attribute("STATUS") != null && tnNode.Attribute("STATUS").Value != "OK")
                        {
                            return () => EventSink.InvokePlayNowFailed(new EventArgs());
                        }
                        else
                        {
                            PokerTournamentTableInfo tableInfo = new PokerTournamentTableInfo(tnNode.SelectSingleElement("DESK"));
							PlayNowTournamentEventArgs args = new PlayNowTournamentEventArgs(tableInfo);
							return () =>
							{
								EventSink.InvokePlayNowTournament(args);
							};
						}

					case "weeklytninvitation":
                        var playerNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/PLAYER");
						var inviteArgs = new WeeklyTournamentInviteEventArgs(PlayerInfo.Parse(playerNode, AppConfig.GAME_ID));
						return () =>
						{
							EventSink.InvokeWeeklyTournamentInvite(inviteArgs);
						};

					case "weeklytnlostrank":
						{
                            var rankNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/RANK");
							var rank = new WeeklyTournamentRank(rankNode);
							var lostRankArgs = new WeeklyTournamentLostRankEventArgs(rank);

							return () =>
							{
								EventSink.InvokeWeeklyTournamentLostRank(lostRankArgs);
							};
						}

					case "buddystatus":
						{
                            XElement node = TryGetContentNode(_Node, lowerNotifyType, "/R/P/ONLINE");
                            // When GID is absent the configured AppConfig.GAME_ID is used, then
                            // the value is cast to GameID.
                            var friendStatusArgs = new FriendStatusChangedEventArgs(node.GetULongAttr("PLAYER"), node.GetBoolAttr("VALUE"), (GameID)node.GetULongAttr("GID", (ulong)AppConfig.GAME_ID));
							return () => { EventSink.InvokeFriendStatusChanged(friendStatusArgs); };
						}
					case "crosslogin":
						// Carries no payload; only the NOTIFY value is read.
						return () => { EventSink.InvokeCrosslogin(); };

					case "invitation":
                        // Both lookups are silent: TABLE is tried first, then DESK. If neither
                        // exists, null is passed to TableInfo.Parse. Only PLAYER is required here.
                        var tableNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/TABLE", true);
                        if (tableNode == null)
                        {
                            tableNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/DESK", true);
						}
						var inviterNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/PLAYER");

						var gameInviteArgs = new GameInviteEventArgs(false, TableInfo.Parse(tableNode, true), PlayerInfo.Parse(inviterNode, AppConfig.GAME_ID));

						return () => { EventSink.InvokeGameInvite(gameInviteArgs); };
					case "broadcast":
						var messageNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/MESSAGE");
                        var broadcastNodeArgs = new BroadcastEventArgs(false, messageNode.GetStrAttr("VALUE", string.Empty));
						return () => { EventSink.InvokeBroadcast(broadcastNodeArgs); };
					case "level":
						var levelNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/LEVEL");
                        var levelNodeArgs = new LevelEarnedEventArgs(false, levelNode.GetIntAttr("LEVEL", 0));
						return () => { EventSink.InvokeLevelEarned(levelNodeArgs); };
					case "gift":
						var giftNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/GIFT");
						// AVATAR and BONUS have defaults, empty string and false; the other
						// attributes are read without defaults.
						var giftNodeArgs = new GiftReceivedEventArgs(false, giftNode.GetStrAttr("TYPEID"), giftNode.GetULongAttr("FROMID"), giftNode.GetStrAttr("FROM_NICK"), giftNode.GetStrAttr("AVATAR", string.Empty), giftNode.GetBoolAttr("BONUS", false));
						return () => { EventSink.InvokeGiftReceived(giftNodeArgs); };
					case "gift_offer":
						// Logged at error level on every gift_offer notification, before the
						// payload is read.
						Print.LogError("gift offer event received");
						var giftOfferNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/GIFT_OFFER");
						var giftOfferArgs = new GiftOfferEventArgs(false, giftOfferNode.GetULongAttr("OFFER_ID"), giftOfferNode.GetStrAttr("TYPE_ID"), giftOfferNode.GetULongAttr("FROM_ID"), giftOfferNode.GetStrAttr("FROM_NICK"), giftOfferNode.GetStrAttr("FROM_AVATAR"));
						return () => { EventSink.InvokeGiftOffer(giftOfferArgs); };
					case "servermessage":
						var serverMessageNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/MESSAGE");
						// The warning flag is true only when WARNING equals 1. A missing attribute
						// gives 0, and WARNING="2" also gives false.
						var serverMessageArgs = new ServerMessageEventArgs(false, serverMessageNode.GetStrAttr("TITLE", string.Empty), serverMessageNode.GetStrAttr("VALUE", string.Empty), serverMessageNode.GetIntAttr("WARNING", 0) == 1);
						return () => { EventSink.InvokeServerMessage(serverMessageArgs); };

					case "quest_updated":
                        var questNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/QUEST");

                        var questArgs = new QuestUpdatedEventArgs(false, QuestInfo.Parse(questNode));
						return () => { EventSink.InvokeQuestUpdated(questArgs); };

					case "buddystartedplaying":
						var buddyNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/PLAYER");

						// A missing ID becomes ulong.MaxValue; a missing NICK or AVATAR becomes an
						// empty string.
						var startedPlayingArgs = new BuddyStartedPlayingEventArgs(
							buddyNode.GetULongAttr("ID", ulong.MaxValue),
							buddyNode.GetStrAttr("NICK", string.Empty),
							buddyNode.GetStrAttr("AVATAR", string.Empty),
							(GameID)buddyNode.GetULongAttr("GID", (ulong)AppConfig.GAME_ID));

						return () => { EventSink.InvokeBuddyStartedPlaying(startedPlayingArgs); };

					case "buddiesplayinggame":
						var playersNode = TryGetContentNode(_Node, lowerNotifyType, "/R/P/PLAYERS");
						IEnumerable<XElement> playersNodes = playersNode.SelectElements("PLAYER");

						var players = new List<ulong>();

						// Each PLAYER child adds its ID, with ulong.MaxValue for a missing one.
						if (playersNodes != null)
							foreach (var n in playersNodes)
								players.Add(n.GetULongAttr("ID", ulong.MaxValue));

						// COUNT is read from its own attribute, not from the list length, so the
						// two can differ: three PLAYER children with COUNT="5" give a list of
						// three and a count of 5.
						var playingGameArgs = new BuddiesPlayingGameEventArgs(
							players,
							playersNode.GetIntAttr("COUNT", 0),
							(GameID)playersNode.GetULongAttr("GID", (ulong)AppConfig.GAME_ID));

						return () => { EventSink.InvokeBuddiesPlayingGame(playingGameArgs); };
				}
			}
			catch (Exception ex)
			{
                Print.LogError(ex.Message + "\n" + ex);
			}

			// Reached for an unrecognised NOTIFY value and after a caught exception.
			return null;
		}

		/// <summary>
		/// Используется для чтения контентных нодов, которые лежат в ноде R/P. Если ноды нет, то генерит исключение.
		/// </summary>
		/// <param name="_Node">Нода.</param>
		/// <param name="_NotifyType">Тип обрабатываемой нотификации.</param>
		/// <param name="_Path">Путь к ноде.</param>
		/// <returns>Нода.</returns>
		private XElement TryGetContentNode(XContainer _Node, string _NotifyType, string _Path, bool _Silent = false)
		{
            // _Silent decides whether a missing element returns null or throws. Without it, a
            // missing /R/P/BALANCE in a "balance" notification throws "Error in balance
            // notification format: Cant find '/R/P/BALANCE' node".
            XElement node = _Node.SelectSingleElement(_Path);
			if (node == null && !_Silent)
				throw new Exception(string.Format("Error in {0} notification format: Cant find '{1}' node", _NotifyType, _Path));

			return node;
		}

		#endregion
	}

	#endregion
}
