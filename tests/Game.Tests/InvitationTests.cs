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
	private static bool Wait(Func<bool> _Condition) { return EngineDriver.RunUntil(_Condition, 1000); }

	private static UINotificationModal Online(PlayerInfo _Friend, GameID _Game)
	{
		FriendOnlineEventArgs args = new FriendOnlineEventArgs(_Friend, _Game);
		Assert.True(args.HasValidView(UIContentStyle.Modal));
		UINotificationModal note = (UINotificationModal)args.CreateView(null, UICamera.viewPort, UIContentStyle.Modal);
		Assert.True(args.IsDeleted);				// shown once
		EngineDriver.Run(40);
		return note;
	}

	[Fact]
	public void FriendOnlineOffersTheOtherGameOrAnInvitationToTheSeatedTable()
	{
		ulong me = TableTests.StartAndLogin();
		// the friend is this account: the server hands the invitation back to this connection
		PlayerInfo friend = new PlayerInfo() { ID = me, Nick = "Ann" };
		UINotificationModal note = Online(friend, GameID.BLACKJACK);
		Assert.Equal("Ann is playing Blackjack", Child<UIText>(note, "title").Text);
		Tap(Child<UIButton>(note, "button"));
		Assert.Equal("blackjack://open?from=FRIENDS_PLAYING", Application.OpenedURLs.Last());

		// a game this client does not know, or this game with no table played: no button
		Assert.Null(Online(friend, (GameID)9).ControlContainer);
		note = Online(friend, AppConfig.GAME_ID);
		Assert.Equal("Ann is online", Child<UIText>(note, "title").Text);
		Assert.Null(note.ControlContainer);

		TableInfo info = TableTests.Info(StandInServers.GameServer.AddTable(1, "Friends", 100, 1000));
		TableManager.instance.Play(info, null);
		Assert.True(Wait(() => TableManager.instance.HasTableView(info)));
		GameInviteEventArgs invitation = null;
		Action<GameInviteEventArgs> invited = a => invitation = a;
		EventSink.GameInvite += invited;
		note = Online(friend, AppConfig.GAME_ID);
		Tap(Child<UIButton>(note, "button"));
		Assert.True(Wait(() => invitation != null));
		EventSink.GameInvite -= invited;
		Assert.Equal(info.ID, invitation.Table.ID);
		Assert.Equal(me, invitation.Player.ID);
	}

	[Fact]
	public void InvitationNamesPlayerAndTableAndAcceptObservesTheTableOnce()
	{
		TableTests.StartAndLogin();
		PlayerInfo ann = new PlayerInfo() { ID = 5, Nick = "Ann" };
		TableInfo tournament = TableInfo.Parse(new XElement("DESK", new XAttribute("ID", 77), new XAttribute("GID", 1), new XAttribute("TNID", 3)), false);
		UIDialogModal dialog = UIDialogInvitation.Instantiate(ann, tournament);
		Assert.Equal("Invitation to a tournament", Child<UIText>(dialog, "title").Text);
		Assert.Equal("Players: Ann\n" + tournament, Child<UIText>(dialog, "text").Text);
		Tap(Child<UIButton>(dialog, "button_close"));
		Assert.True(Wait(() => dialog == null));

		TableInfo info = TableTests.Info(StandInServers.GameServer.AddTable(1, "Invited", 100, 1000));
		for (int i = 0; i < 2; i++)
		{
			dialog = UIDialogInvitation.Instantiate(ann, info);
			Assert.Equal("Invitation to a game", Child<UIText>(dialog, "title").Text);
			Tap(Child<UIButton>(dialog, "button_0"));
			Assert.True(Wait(() => dialog == null && TableManager.instance.HasTableView(info)));
		}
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
		Assert.Equal("0", games(stats));				// as the login said
		Assert.True(Wait(() => games(stats) == "2"));
		Assert.Equal(1, Account.instance.Info.GetStatsByGameID(GameID.POKER).GamesWon);

		// this game first, lit for the account; the others dimmed, opening their app
		UIWebButton[] icons = stats.GetComponentsInChildren<UIWebButton>();
		Assert.Equal(new[] { 1f, 0.5f, 0.5f }, icons.Select(i => i.Alpha));
		Tap(icons[2]);
		Assert.Equal("roulette://open?from=PROFILE", Application.OpenedURLs.Last());

		// the account's location: the device's country when tapped
		UIButton location = Child<UIButton>(stats, "button");
		Assert.Equal("UNKNOWN", location.Text);
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("nb-NO");
		Tap(location);
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Assert.Equal("NORWAY", location.Text);

		UIPlayerProfileStatistics unknown = UIPlayerProfileStatistics.Create(screen, "unknown", new Rect(0, 300, 400, 300), new PlayerInfo() { ID = ulong.MaxValue }, null, false, 60, 150, 20, 5, 0);
		Assert.True(Wait(() => games(unknown) == "Unknown player"));

		// a reply with no CODE is refused as malformed
		GetPlayerStats noCode = new GetPlayerStats();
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
		Assert.True(EngineDriver.RunUntil(() => { System.Threading.Thread.Sleep(10); return text.text.Length > 0; }, 100));
		Assert.StartsWith("FPS: ", text.text);
		Assert.Contains("Total UI atlases: " + Utility.FormatMemSizeString(AtlasManager.instance.TotalAtlasSize / 1024) + "\n", text.text);
		Assert.Contains("Support stencil: True\n", text.text);
		Assert.EndsWith("Init time: " + MenuLogin.InitTime, text.text);
	}
}
