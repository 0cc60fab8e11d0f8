/*
 * Runs the client's login, promise and notification code against StandInServers.GameServer, with
 * EngineDriver stepping frames so callbacks run. Await hooks success, failure and cancel on a
 * login promise, records the outcome in the two static fields and steps until one fires; tests
 * then read m_Error for the reason. The notification test hooks handlers on EventSink and has the
 * server push messages. It checks the handlers run in sending order on the test's thread and that
 * malformed messages raise nothing. The last test calls the event parsers directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Linq;
using Network.Packets;
using Promises;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// The game-server connection against the stand-in over loopback: logging in, packets and pushed notifications.
/// </summary>
public class NetworkTests
{
	/// <summary>
	/// Static so Await's callbacks can set them and the test can read them after Await returns;
	/// each Await call resets both.
	/// </summary>
	private static Login.ResponseArgs m_Response;
	private static string m_Error;

	/// <summary>
	/// Runs frames until the login ends; true when it succeeded.
	/// </summary>
	private static bool Await(Promise<Login.ResponseArgs> _Login)
	{
		bool done = false;
		m_Response = null;
		m_Error = null;
		_Login.OnSuccess(r => { m_Response = r; done = true; });
		_Login.OnFail(e => { m_Error = e; done = true; });
		// A cancel is recorded with a "cancel: " prefix so tests can tell it from a failure.
		_Login.OnCancel(e => { m_Error = "cancel: " + e; done = true; });
		Assert.True(EngineDriver.RunUntil(() => done, 1000));
		// Success is judged by the response alone; a failure or cancel leaves it null.
		return m_Response != null;
	}

	[Fact]
	public void LoginKindsAsTheServerDecides()
	{
		TestSetup.StartGame();
		Account.AutoLogin = false;
		// With AutoLogin switched off, the promise is cancelled and not failed.
		Assert.False(Await(LoginManager.Instance.AutoLogin()));
		Assert.StartsWith("cancel", m_Error);
		Account.AutoLogin = true;

		// the same device is the same guest; a social login is an account of its own, found again by its user
		Assert.True(Await(LoginManager.Instance.GuestLogin()));
		ulong guest = Account.instance.ID;
		// A second guest login from the same device gets the same account ID.
		Assert.True(Await(LoginManager.Instance.GuestLogin()));
		Assert.Equal(guest, Account.instance.ID);
		Prime31.FacebookAndroid.SignedInUser = "fb-" + Guid.NewGuid().ToString("N");
		Assert.True(Await(LoginManager.Instance.SocialLogin()));
		ulong social = Account.instance.ID;
		Assert.NotEqual(guest, social);
		Prime31.FacebookAndroid.logout();
		// After a logout the same signed-in user logs in again to the account created for them.
		Assert.True(Await(LoginManager.Instance.SocialLogin()));
		Assert.Equal(social, Account.instance.ID);
		Prime31.FacebookAndroid.logout();
		Prime31.FacebookAndroid.SignedInUser = null;

		// after a logout and a lost connection the saved token logs in again, a token the server did not give is refused
		Account.instance.DoLogout(false);
		Assert.Equal((ulong)0, Account.instance.ID);
		GameClient.instance.Disconnect(false);
		Assert.False(GameClient.instance.IsConnected);
		Assert.True(Await(LoginManager.Instance.AutoLogin()));
		// A token the server never issued is refused with the expired-session text.
		PlayerPrefsController.SetString("AuthToken", "stolen");
		Assert.False(Await(LoginManager.Instance.AutoLogin()));
		Assert.Equal("The session has expired, please log in again", m_Error);
	}

	[Fact]
	public void PromisesRunCallbacksInOrderAndChain()
	{
		List<string> calls = new List<string>();
		Deferred<int> first = new Deferred<int>();
		first.OnSuccess(v => calls.Add("a" + v)).OnSuccess(v => calls.Add("b" + v));
		first.OnResolved(new Action[] { () => calls.Add("resolved") });
		first.OnFail(e => calls.Add("fail"));
		first.Success(1);
		// Once resolved, a later Fail is ignored, so "fail" is never added.
		first.Fail("late");
		// A callback added after success runs at once with the stored value, giving "c1" last.
		first.OnSuccess(v => calls.Add("c" + v));
		Assert.Equal(new[] { "a1", "b1", "resolved", "c1" }, calls);

		Deferred<int> source = new Deferred<int>();
		// A continuation returning a Deferred resolves the chained one with the inner value,
		// "x21". The two-argument form resolves its own Deferred, here with 21 * 2 = 42.
		Deferred<string> chained = source.Then(v => { Deferred<string> inner = new Deferred<string>(); inner.Success("x" + v); return inner; });
		Deferred resolved = source.Then((v, d) => d.Success(v * 2));
		source.Success(21);
		// The callbacks are added after source resolved, so they run immediately; their results
		// land at positions 4 and 5.
		chained.OnSuccess(s => calls.Add(s));
		resolved.OnSuccess(o => calls.Add(o.ToString()));
		Assert.Equal("x21", calls[4]);
		Assert.Equal("42", calls[5]);

		Deferred<int> failing = new Deferred<int>();
		// A failure passes through Then without calling the continuation, with its message
		// unchanged.
		failing.Then<string>(v => null).OnFail(e => calls.Add("failed " + e));
		failing.Fail("boom");
		Deferred<int> cancelled = new Deferred<int>();
		cancelled.Then((v, d) => d.Success(v)).OnCancel(e => calls.Add("cancelled " + e));
		cancelled.Cancel("stop");
		Deferred<int> throwing = new Deferred<int>();
		// An exception inside a continuation turns into a failure carrying the exception's
		// message.
		throwing.Then((v, d) => { throw new InvalidOperationException("bad"); }).OnFail(e => calls.Add("threw " + e));
		throwing.Success(1);
		Assert.Equal(new[] { "failed boom", "cancelled stop", "threw bad" }, calls.GetRange(6, 3));
	}

	[Fact]
	public void PushedNotificationsRaiseEventsOnTheMainThread()
	{
		TestSetup.StartGame();
		Assert.True(Await(LoginManager.Instance.GuestLogin()));
		GameServerStandIn server = StandInServers.GameServer;
		int mainThread = Thread.CurrentThread.ManagedThreadId;
		List<object> got = new List<object>();
		// Every handler checks it runs on the test's thread, the one driving the engine frames.
		Action<object> add = a => { Assert.Equal(mainThread, Thread.CurrentThread.ManagedThreadId); got.Add(a); };
		Action<BalanceUpdateEventsArgs> balance = a => add(a);
		Action<ProfileUpdateEventsArgs> profile = a => add(a);
		Action<GameInviteEventArgs> invite = a => add(a);
		Action<FriendStatusChangedEventArgs> buddy = a => add(a);
		Action crosslogin = () => add("crosslogin");
		Action<QuestUpdatedEventArgs> quest = a => add(a);
		Action<PlayNowEventArgs> playNow = a => add(a);
		Action<EventArgs> playNowFailed = a => add("playnow failed");
		Action<ChatMessageEventArgs> chat = a => add(a);
		Action<BroadcastEventArgs> broadcast = a => add(a);
		EventSink.ChatMessage += chat; EventSink.Broadcast += broadcast;
		EventSink.BalanceUpdate += balance; EventSink.ProfileUpdate += profile; EventSink.GameInvite += invite; EventSink.FriendStatusChanged += buddy;
		EventSink.Crosslogin += crosslogin; EventSink.QuestUpdated += quest; EventSink.PlayNow += playNow; EventSink.PlayNowFailed += playNowFailed;
		try
		{
			server.Notify("balance", "<BALANCE AMOUNT='500' FREEAMOUNT='20'/>");
			server.Notify("PROFILE", "<PLAYER ID='77' NICK='Bob' AMOUNT='3'/>");
			server.Notify("invitation", "<DESK ID='5' GID='1'/><PLAYER ID='78' NICK='Eve' AMOUNT='1'/>");
			server.Notify("buddystatus", "<ONLINE PLAYER='79' VALUE='1' GID='3'/>");
			server.Notify("crosslogin", string.Empty);
			server.Notify("quest_updated", "<QUEST ID='4' CURRENT='2' REQUIRED='3'/>");
			server.Notify("playnow", "<PLAYNOW STATUS='OK'><DESK ID='6' GID='1'/></PLAYNOW>");
			server.Notify("playnow", "<PLAYNOW STATUS='NO_TABLES'/>");
			server.Push("<R><R NOTIFY='desk' DESKID='6'/><P><CHAT PLAYER='78' NICK='Eve' TEXT='hi'/></P></R>");
			server.Notify("event", "<EVENT TYPE='broadcast' VALUE='Hello all'/>");
			// This message has the wrong payload, and the next push has no NOTIFY row; neither
			// raises an event, so 12 messages yield 10.
			server.Notify("balance", "<WRONG/>");
			server.Push("<R><P><BALANCE AMOUNT='1' FREEAMOUNT='1'/></P></R>");
			Assert.True(EngineDriver.RunUntil(() => got.Count >= 10, 1000));
			// Extra frames after the tenth event let any stray event show up before the count is
			// checked.
			EngineDriver.Run(10);
		}
		finally
		{
			EventSink.BalanceUpdate -= balance; EventSink.ProfileUpdate -= profile; EventSink.GameInvite -= invite; EventSink.FriendStatusChanged -= buddy;
			EventSink.Crosslogin -= crosslogin; EventSink.QuestUpdated -= quest; EventSink.PlayNow -= playNow; EventSink.PlayNowFailed -= playNowFailed;
			EventSink.ChatMessage -= chat; EventSink.Broadcast -= broadcast;
		}
		Assert.Equal(10, got.Count);
		BalanceUpdateEventsArgs b = (BalanceUpdateEventsArgs)got[0];
		Assert.Equal(new[] { 500.0, 20.0 }, new[] { b.Amount, b.FreeAmount });
		Assert.Equal("Bob", ((ProfileUpdateEventsArgs)got[1]).Player.Nick);
		GameInviteEventArgs i = (GameInviteEventArgs)got[2];
		Assert.Equal((ulong)5, i.Table.ID);
		Assert.Equal("Eve", i.Player.Nick);
		FriendStatusChangedEventArgs f = (FriendStatusChangedEventArgs)got[3];
		// GID 3 reads as ROULETTE.
		Assert.True(f.Online && f.PlayerID == 79 && f.GameID == GameID.ROULETTE);
		Assert.Equal("crosslogin", got[4]);
		Assert.Equal(2, ((QuestUpdatedEventArgs)got[5]).Quest.CurrentProgress);
		// Status OK carries the desk to PlayNow; NO_TABLES raises PlayNowFailed instead.
		Assert.Equal((ulong)6, ((PlayNowEventArgs)got[6]).TableInfo.ID);
		Assert.Equal("playnow failed", got[7]);
		ChatMessageEventArgs c = (ChatMessageEventArgs)got[8];
		// The chat's table ID comes from the DESKID of the push's header row.
		Assert.Equal((ulong)6, c.TableID);
		Assert.Equal("hi", c.Text.Text);
		Assert.Equal("Hello all", ((BroadcastEventArgs)got[9]).Message);
	}

	[Fact]
	public void ServerEventsAndMessagesWithoutAction()
	{
		TestSetup.StartGame();
		Assert.True(Await(LoginManager.Instance.GuestLogin()));
		GameClient.instance.ConnectedServerID = null;
		// The parser returns an action, not an applied change; the server ID is set only when the
		// action runs.
		Action action = new Network.EventServer().ParseEvent(0, XDocument.Parse("<R><R/><P><SERVER SERVERID='game-2'/></P></R>"));
		action();
		Assert.Equal("game-2", GameClient.instance.ConnectedServerID);
		// Without the header R row there is no action. The same holds for a notification without
		// NOTIFY, one with a non-numeric amount, and one with no payload.
		Assert.Null(new Network.EventServer().ParseEvent(0, XDocument.Parse("<R><P><SERVER SERVERID='game-3'/></P></R>")));
		Assert.Null(new Network.EventNotify().ParseEvent(0, XDocument.Parse("<R><P><BALANCE AMOUNT='1' FREEAMOUNT='1'/></P></R>")));
		Assert.Null(new Network.EventNotify().ParseEvent(0, XDocument.Parse("<R><R NOTIFY='balance'/><P><BALANCE AMOUNT='x'/></P></R>")));
		Assert.Null(new Network.EventNotify().ParseEvent(0, XDocument.Parse("<R><R NOTIFY='profile'/><P/></R>")));
	}
}
