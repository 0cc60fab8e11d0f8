/*
 * Checks friend and invitation notices and the profile statistics view against the game server. A
 * second socket plays another device logged in as some account. That socket logs in with request
 * number 1, so later requests on it start at 2. What it receives arrives on its own callback and
 * is kept in a list guarded by a lock. Notifications are compared across calls by removing the
 * previous one and waiting for a different one to appear, and the last test checks the FPS text
 * built over a short interval.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Network.Packets;
using Servers;
using UnityEngine;
using Xunit;
using static NotificationTests;

public class InvitationTests
{
	/// <summary>
	/// Runs frames until the condition holds, for at most 1000.
	/// </summary>
	private static bool Wait(Func<bool> _Condition) { return EngineDriver.RunUntil(_Condition, 1000); }

	/// <summary>
	/// Another device logs in with the e-mail and the password "secret": a second connection to the game server,
	/// handing what it receives to _Received.
	/// </summary>
	internal static Core.Network.MessageSocket OtherDevice(string _Email, Action<XDocument> _Received = null)
	{
		// The default handler drops every message it receives.
		Core.Network.MessageSocket device = new Core.Network.MessageSocket("127.0.0.1", StandInServers.GameServer.Port, _Received ?? (m => { }), () => { });
		Login login = new Login("POKER", null);
		login.Params.SetAttributeValue("LOGIN", _Email);
		login.Params.SetAttributeValue("PASSWORD", "secret");
		// The login goes out as request 1, so any later request on this socket needs another
		// number.
		device.Send(login.ToRequest(1));
		return device;
	}

	/// <summary>Removes the notification shown before, then waits for the next one to slide in.</summary>
	internal static UINotificationModal Online(UINotificationModal _Before)
	{
		// Removing the old notification first lets the wait tell it apart from the next one.
		if (_Before != null)
			_Before.Remove();
		UINotificationModal note = null;
		// A notification found that is still _Before does not count, so the wait only ends on a
		// new one.
		Assert.True(Wait(() => (note = GameObject.Find("notification_modal")?.GetComponent<UINotificationModal>()) != null && note != _Before));
		// Forty more frames let it finish sliding in before its children are read.
		EngineDriver.Run(40);
		return note;
	}

	[Fact]
	public void AFriendsLoginShowsHisNotificationOfferingTheOtherGameOrAnInvitationToTheSeatedTable()
	{
		// The first login makes the friend's account; the second makes the account under test,
		// which is shown the notices.
		ulong friend = TableTests.StartAndLogin();
		string login = Account.instance.Login, nick = Account.instance.Info.Nick;
		ulong me = TableTests.StartAndLogin();
		StandInServers.GameServer.AddFriends(me, friend);
		System.Collections.Generic.List<XDocument> received = new System.Collections.Generic.List<XDocument>();
		// The socket hands messages over on its own side, so the list is only touched under its
		// lock.
		Action<XDocument> receive = m => { lock (received) received.Add(m); };
		Core.Network.MessageSocket device = OtherDevice(login, receive);
		// this game with no table played: no button
		UINotificationModal note = Online(null);
		Assert.Equal(nick + " is online", Child<UIText>(note, "title").Text);
		// With no table played there is nothing to offer, so no control container is built.
		Assert.Null(note.ControlContainer);

		// in another game: its app; in a game this client does not know: no button
		StandInServers.GameServer.Notify("buddystartedplaying", "<PLAYER ID='" + friend + "' NICK='Ann' GID='2'/>");
		note = Online(note);
		Assert.Equal("Ann is playing Blackjack", Child<UIText>(note, "title").Text);
		Tap(Child<UIButton>(note, "button"));
		// GID 2 is a known game, so the button opens its app by URL with the friends-playing
		// source.
		Assert.Equal("blackjack://open?from=FRIENDS_PLAYING", Application.OpenedURLs.Last());
		StandInServers.GameServer.Notify("buddystartedplaying", "<PLAYER ID='" + friend + "' NICK='Ann' GID='9'/>");
		// GID 9 is not a game the client knows, so again there is no button.
		Assert.Null((note = Online(note)).ControlContainer);

		// seated at a table, the friend's next login offers to invite him there
		TableInfo info = TableTests.Info(StandInServers.GameServer.AddTable(1, "Friends", 100, 1000));
		TableManager.instance.Play(info, null);
		Assert.True(Wait(() => TableManager.instance.HasTableView(info)));
		// A fresh login from the friend raises a new online notice, which now offers an invitation
		// to the table.
		Core.Network.MessageSocket again = OtherDevice(login, receive);
		Tap(Child<UIButton>(Online(note), "button"));
		// The friend's devices must receive an invitation naming this table and this account.
		Assert.True(Wait(() => { lock (received) return received.Any(m => (string)m.Root.Element("R").Attribute("NOTIFY") == "invitation"
			&& (ulong)m.Root.Element("P").Element("DESK").Attribute("ID") == info.ID && (ulong)m.Root.Element("P").Element("PLAYER").Attribute("ID") == me); }));
		device.Close();
		again.Close();
	}

	[Fact]
	public void AnInvitationOpensItsDialogWhoseAcceptObservesTheTableOnce()
	{
		ulong me = TableTests.StartAndLogin();
		Func<UIDialogModal> dialog = () => GameObject.Find(UIDialogInvitation.ID)?.GetComponent<UIDialogModal>();
		// With a TNID on the desk, the dialog is titled as a tournament invitation.
		StandInServers.GameServer.Notify("invitation", "<DESK ID='77' GID='1' TNID='3'/><PLAYER ID='5' NICK='Ann' AMOUNT='1'/>");
		Assert.True(Wait(() => dialog() != null));
		Assert.Equal("Invitation to a tournament", Child<UIText>(dialog(), "title").Text);
		Assert.StartsWith("Players: Ann\n", Child<UIText>(dialog(), "text").Text);
		Tap(Child<UIButton>(dialog(), "button_close"));
		Assert.True(Wait(() => dialog() == null));

		// another player logs in and invites the account to a table, twice
		TableInfo info = TableTests.Info(StandInServers.GameServer.AddTable(1, "Invited", 100, 1000));
		Core.Network.MessageSocket device = OtherDevice(Guid.NewGuid().ToString("N") + "@bob.test");
		for (int i = 0; i < 2; i++)
		{
			// Request numbers 2 and 3 follow the login's 1 on this socket.
			device.Send(new Invite(me, info.ID, null, null).ToRequest(2 + i));
			Assert.True(Wait(() => dialog() != null));
			Assert.Equal("Invitation to a game", Child<UIText>(dialog(), "title").Text);
			Tap(Child<UIButton>(dialog(), "button_0"));
			Assert.True(Wait(() => dialog() == null && TableManager.instance.HasTableView(info)));
		}
		device.Close();
		// Accepting twice still leaves a single view of the table, observed as a spectator.
		Assert.True(TableTests.View(info).Session.Spectate);
		Assert.Single(TableManager.instance.GetTableViews(t => true));
	}

	[Fact]
	public void StatisticsShowTheNumbersFromTheServerOrItsRefusal()
	{
		ulong me = TableTests.StartAndLogin();
		StandInServers.GameServer.RecordGame(me, true);
		StandInServers.GameServer.RecordGame(me, false);
		UINode screen = UINode.Create(null, "screen", UICamera.viewPort);
		UIPlayerProfileStatistics stats = UIPlayerProfileStatistics.Create(screen, "stats", new Rect(0, 0, 400, 300), Account.instance.Info, null, true, 60, 150, 20, 5, 0);
		Func<UINode, string> games = s => Child<UIText>(s, "games_value").Text;
		// Starts from the figures the login brought, then updates once the server's statistics
		// arrive: two games, one of them won.
		Assert.Equal("0", games(stats));				// as the login said
		Assert.True(Wait(() => games(stats) == "2"));
		Assert.Equal(1, Account.instance.Info.GetStatsByGameID(GameID.POKER).GamesWon);

		// this game first, lit for the account; the others dimmed, opening their app
		UIWebButton[] icons = stats.GetComponentsInChildren<UIWebButton>();
		// There are three game icons: this game first at full alpha, the other two at half.
		Assert.Equal(new[] { 1f, 0.5f, 0.5f }, icons.Select(i => i.Alpha));
		Tap(icons[2]);
		Assert.Equal("roulette://open?from=PROFILE", Application.OpenedURLs.Last());

		// the account's location: the device's country when tapped
		UIButton location = Child<UIButton>(stats, "button");
		Assert.Equal("UNKNOWN", location.Text);
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("nb-NO");
		Tap(location);
		// The culture is restored right after the tap so other tests are not affected.
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Assert.Equal("NORWAY", location.Text);

		UIPlayerProfileStatistics unknown = UIPlayerProfileStatistics.Create(screen, "unknown", new Rect(0, 300, 400, 300), new PlayerInfo() { ID = ulong.MaxValue }, null, false, 60, 150, 20, 5, 0);
		// An ID the server does not know shows this text in place of the counts.
		Assert.True(Wait(() => games(unknown) == "Unknown player"));

		// a reply with no CODE is refused as malformed
		GetPlayerStats noCode = new GetPlayerStats();
		// A reply with no CODE fails the request with the invalid-format message.
		noCode.Complete(XDocument.Parse("<R><R/></R>"));
		Assert.False(noCode.IsOK);
		Assert.Equal(Language.Get("ERROR_INVALID_RESPONSE_FORMAT"), noCode.ErrorMSG);
	}

	[Fact]
	public void FPSCounterWritesItsTextEveryInterval()
	{
		TestSetup.StartGame();
		GameObject go = new GameObject("fps");
		GUIText text = go.AddComponent<GUIText>();
		go.AddComponent<FPSCounter>().m_updateInterval = 0.05f;
		// Each frame sleeps 10 ms so real time passes, and at 0.05 s per update the text is
		// written within the 100 frames.
		Assert.True(EngineDriver.RunUntil(() => { System.Threading.Thread.Sleep(10); return text.text.Length > 0; }, 100));
		Assert.StartsWith("FPS: ", text.text);
		Assert.Contains("Total UI atlases: " + Utility.FormatMemSizeString(AtlasManager.instance.TotalAtlasSize / 1024) + "\n", text.text);
		Assert.Contains("Support stencil: True\n", text.text);
		Assert.EndsWith("Init time: " + MenuLogin.InitTime, text.text);
	}
}
