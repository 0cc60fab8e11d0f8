/// <summary>
/// The program's events: each notification is raised through its Invoke method and reaches every handler added
/// to its event.
/// </summary>
public static class EventSink
{
	/// <summary>
	/// Every Invoke method below follows one pattern: with no handler added the event field is null
	/// and the call does nothing; otherwise the multicast delegate runs each handler synchronously
	/// on the caller's thread, in the order they were added, and an exception thrown by one handler
	/// skips the rest and reaches the caller of Invoke.
	/// </summary>
	public static event System.Action<ChatMessageEventArgs> ChatMessage;
	public static void InvokeChatMessage(ChatMessageEventArgs _Args) { if (ChatMessage != null) ChatMessage(_Args); }

	public static event System.Action<CollectionUpdatedEventArgs> CollectionUpdated;
	public static void InvokeCollectionUpdated(CollectionUpdatedEventArgs _Args) { if (CollectionUpdated != null) CollectionUpdated(_Args); }

	public static event System.Action<GameGiftReceivedEventArgs> GameGiftReceived;
	public static void InvokeGameGiftReceived(GameGiftReceivedEventArgs _Args) { if (GameGiftReceived != null) GameGiftReceived(_Args); }

	public static event System.Action<StatsUpdatedEventArgs> StatsUpdated;
	public static void InvokeStatsUpdated(StatsUpdatedEventArgs _Args) { if (StatsUpdated != null) StatsUpdated(_Args); }

	/// <summary>
	/// Carries the new Amount and FreeAmount as doubles; nothing in EventSink keeps them, so a
	/// handler added after a raise never sees those values.
	/// </summary>
	public static event System.Action<BalanceUpdateEventsArgs> BalanceUpdate;
	public static void InvokeBalanceUpdate(BalanceUpdateEventsArgs _Args) { if (BalanceUpdate != null) BalanceUpdate(_Args); }

	public static event System.Action<ProfileUpdateEventsArgs> ProfileUpdate;
	public static void InvokeProfileUpdate(ProfileUpdateEventsArgs _Args) { if (ProfileUpdate != null) ProfileUpdate(_Args); }

	/// <summary>
	/// Handlers run on whatever thread calls InvokeReconnect; MessageSocket's closed callback, for
	/// one, runs on the socket's own reading thread, not the engine's.
	/// </summary>
	public static event System.Action<ReconnectEventArgs> Reconnect;
	public static void InvokeReconnect(ReconnectEventArgs _Args) { if (Reconnect != null) Reconnect(_Args); }

	public static event System.Action<PlayNowEventArgs> PlayNow;
	public static void InvokePlayNow(PlayNowEventArgs _Args) { if (PlayNow != null) PlayNow(_Args); }

	/// <summary>
	/// Raised with a plain EventArgs: the failure carries no details, unlike PlayNow with its
	/// PlayNowEventArgs.
	/// </summary>
	public static event System.Action<EventArgs> PlayNowFailed;
	public static void InvokePlayNowFailed(EventArgs _Args) { if (PlayNowFailed != null) PlayNowFailed(_Args); }

	public static event System.Action<PlayNowTournamentEventArgs> PlayNowTournament;
	public static void InvokePlayNowTournament(PlayNowTournamentEventArgs _Args) { if (PlayNowTournament != null) PlayNowTournament(_Args); }

	public static event System.Action<WeeklyTournamentInviteEventArgs> WeeklyTournamentInvite;
	public static void InvokeWeeklyTournamentInvite(WeeklyTournamentInviteEventArgs _Args) { if (WeeklyTournamentInvite != null) WeeklyTournamentInvite(_Args); }

	public static event System.Action<WeeklyTournamentLostRankEventArgs> WeeklyTournamentLostRank;
	public static void InvokeWeeklyTournamentLostRank(WeeklyTournamentLostRankEventArgs _Args) { if (WeeklyTournamentLostRank != null) WeeklyTournamentLostRank(_Args); }

	/// <summary>
	/// EventManager.Awake adds its Log here, so each raise appends the args to the account's
	/// history unless its Type is NotLoggable, and the list is written to the preferences in the
	/// next LateUpdate; the serializer there names WeeklyTournamentStartedEventArgs as an extra
	/// type so these entries can be saved and read back.
	/// </summary>
	public static event System.Action<WeeklyTournamentStartedEventArgs> WeeklyTournamentStarted;
	public static void InvokeWeeklyTournamentStarted(WeeklyTournamentStartedEventArgs _Args) { if (WeeklyTournamentStarted != null) WeeklyTournamentStarted(_Args); }

	public static event System.Action<WeeklyTournamentFinishedEventArgs> WeeklyTournamentFinished;
	public static void InvokeWeeklyTournamentFinished(WeeklyTournamentFinishedEventArgs _Args) { if (WeeklyTournamentFinished != null) WeeklyTournamentFinished(_Args); }

	public static event System.Action<FriendStatusChangedEventArgs> FriendStatusChanged;
	public static void InvokeFriendStatusChanged(FriendStatusChangedEventArgs _Args) { if (FriendStatusChanged != null) FriendStatusChanged(_Args); }

	public static event System.Action<GameInviteEventArgs> GameInvite;
	public static void InvokeGameInvite(GameInviteEventArgs _Args) { if (GameInvite != null) GameInvite(_Args); }

	/// <summary>
	/// BroadcastEventArgs is a ServerEventArgs that hands its replay flag to the base constructor;
	/// EventManager adds no handler here, so broadcasts are not kept in the history.
	/// </summary>
	public static event System.Action<BroadcastEventArgs> Broadcast;
	public static void InvokeBroadcast(BroadcastEventArgs _Args) { if (Broadcast != null) Broadcast(_Args); }

	public static event System.Action<LevelEarnedEventArgs> LevelEarned;
	public static void InvokeLevelEarned(LevelEarnedEventArgs _Args) { if (LevelEarned != null) LevelEarned(_Args); }

	public static event System.Action<GiftReceivedEventArgs> GiftReceived;
	public static void InvokeGiftReceived(GiftReceivedEventArgs _Args) { if (GiftReceived != null) GiftReceived(_Args); }

	public static event System.Action<GiftOfferEventArgs> GiftOffer;
	public static void InvokeGiftOffer(GiftOfferEventArgs _Args) { if (GiftOffer != null) GiftOffer(_Args); }

	public static event System.Action<ServerMessageEventArgs> ServerMessage;
	public static void InvokeServerMessage(ServerMessageEventArgs _Args) { if (ServerMessage != null) ServerMessage(_Args); }

	public static event System.Action<QuestUpdatedEventArgs> QuestUpdated;
	public static void InvokeQuestUpdated(QuestUpdatedEventArgs _Args) { if (QuestUpdated != null) QuestUpdated(_Args); }

	/// <summary>
	/// GameID may be a game this client does not know; Account.IsGameEnabled returns false for such
	/// an id, and GotoExternalApp then opens nothing.
	/// </summary>
	public static event System.Action<BuddyStartedPlayingEventArgs> BuddyStartedPlaying;
	public static void InvokeBuddyStartedPlaying(BuddyStartedPlayingEventArgs _Args) { if (BuddyStartedPlaying != null) BuddyStartedPlaying(_Args); }

	public static event System.Action<BuddiesPlayingGameEventArgs> BuddiesPlayingGame;
	public static void InvokeBuddiesPlayingGame(BuddiesPlayingGameEventArgs _Args) { if (BuddiesPlayingGame != null) BuddiesPlayingGame(_Args); }

	public static event System.Action<EverydayLotteryEventArgs> EverydayLottery;
	public static void InvokeEverydayLottery(EverydayLotteryEventArgs _Args) { if (EverydayLottery != null) EverydayLottery(_Args); }

	/// <summary>
	/// The only event with no arguments: a plain Action, so InvokeCrosslogin takes none and
	/// handlers get no details about the other login.
	/// </summary>
	public static event System.Action Crosslogin;
	public static void InvokeCrosslogin() { if (Crosslogin != null) Crosslogin(); }
}
