/*
 * Each table test logs a fresh account in against StandInServers.GameServer, then drives
 * TableManager through play, observe, leave, play-now, quit and multiview. It checks both the
 * views that are shown and the seat money the server records. Other tests build a GUICamera, a
 * poker grid row and SoundManager voices directly, then step frames to see their transitions,
 * labels and playback order. The helpers build a TableInfo from a bare DESK element, find a
 * table's view by ID, and tap a named node by pressing and then releasing at its centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// Tables after a login against the game-server stand-in: TableManager with the poker loader and view, the
/// table's players, chat and buy-in, the table camera, the grid row and the sounds.
/// </summary>
public class TableTests
{
	#region Helpers
	private static GameServerStandIn Server { get { return StandInServers.GameServer; } }

	/// <summary>Starts the game and logs a new account in; gives its ID.</summary>
	public static ulong StartAndLogin()
	{
		TestSetup.StartGame();
		bool done = false;
		// A random address gives a new account each time, so no tables or balance carry over from
		// earlier tests.
		LoginManager.Instance.PokerLogin(Guid.NewGuid().ToString("N") + "@table.test", "secret").OnSuccess(r => done = true);
		Assert.True(EngineDriver.RunUntil(() => done, 1000));
		return Account.instance.ID;
	}

	public static TableInfo Info(ulong _ID, GameID _Game = GameID.POKER)
	{
		// Only ID and GID are set; every other field is left to what TableInfo.Parse makes of its
		// absence.
		return TableInfo.Parse(new XElement("DESK", new XAttribute("ID", _ID), new XAttribute("GID", (int)_Game)), false);
	}

	public static Table View(TableInfo _Info)
	{
		// The match is by table ID only, so a TableInfo built with Info finds the view whose
		// session holds the server's own copy.
		return TableManager.instance.GetTableView(t => t.Session.Table.ID == _Info.ID);
	}

	public static void Tap(string _Name)
	{
		// The centre in UI coordinates becomes a screen point as UICamera.height minus y. With a
		// height of 720, a centre at y 100 is tapped at y 620.
		Vector2 ui = GameObject.Find(_Name).GetComponent<UINode>().RectInWCS.center, at = new Vector2(ui.x, UICamera.height - ui.y);
		Input.PointerDown(at);
		// A frame between press and release lets the UI see the press before the release.
		EngineDriver.Step();
		Input.PointerUp(at);
		EngineDriver.Step();
	}

	private static bool Wait(Func<bool> _Condition)
	{
		return EngineDriver.RunUntil(_Condition, 1000);
	}
	#endregion

	[Fact]
	public void PlayObserveLeaveAndGamesWithoutALoader()
	{
		ulong me = StartAndLogin();
		TableInfo first = Info(Server.AddTable(1, "First", 100, 1000)), second = Info(Server.AddTable(1, "Second", 100, 1000));
		// After this Sit the table has another occupant, which the two-player check below relies
		// on.
		Server.Sit(first.ID, 1);
		int returned = 0;

		// returned counts _Return calls. It stays 0 while plays succeed and becomes 1 only for the
		// missing table at the end.
		TableManager.instance.Play(first, () => returned++);
		Assert.True(Wait(() => TableManager.instance.HasTableView(first)));
		Table table = View(first);
		Assert.IsType<PokerTable>(table);
		Assert.False(table.Session.Spectate);
		Assert.Equal(2, table.Players.Length);
		// SeatMoney is 0 for a seat holding no chips and null once the account is no longer
		// seated, which the later waits rely on.
		Assert.Equal(0, Server.SeatMoney(first.ID, me));
		// With true, only tables the account plays count. After Observe the no-argument form is
		// still true while the true form is not.
		Assert.True(TableManager.instance.HasPlayingTables(true));

		// A second Play of the same table only switches to its view
		TableManager.instance.Play(first, null);
		Assert.Same(table, View(first));
		Assert.Single(MultiviewManager.instance.Views);

		// A game without a loader goes to the external app
		TableManager.instance.Play(Info(77, GameID.BLACKJACK), null);
		// Application.OpenedURLs records opened links; the game's scheme carries the table ID.
		Assert.Contains(Application.OpenedURLs, u => u.StartsWith("casino-blackjack://table/77"));

		// Observe asks the table's info first; the view replaces the first table's, which is left on the server
		TableManager.instance.Observe(second, null, null, true);
		Assert.True(Wait(() => TableManager.instance.HasTableView(second)));
		Assert.Equal("Second", View(second).Session.Table.Name);
		Assert.True(View(second).Session.Spectate);
		// The server leaves the first table asynchronously, so the test waits for the seat to
		// clear rather than checking at once.
		Assert.True(Wait(() => Server.SeatMoney(first.ID, me) == null));
		Assert.False(TableManager.instance.HasPlayingTables(true));
		Assert.True(TableManager.instance.HasPlayingTables());
		Assert.Single(TableManager.instance.GetPlayingTables());

		bool left = false;
		TableManager.instance.Leave(second, () => left = true);
		// The view goes at once; the callback arrives later, once the server has handled the
		// leave.
		Assert.False(TableManager.instance.HasTableView());
		Assert.True(Wait(() => left));
		Assert.Equal(0, returned);

		// A table the server does not have: its error is shown and _Return runs
		TableManager.instance.Play(Info(999999), () => returned++);
		Assert.True(Wait(() => returned == 1));
		Assert.NotNull(GameObject.Find(UIDialogModal.DEFAULT_ID));
		Assert.False(TableManager.instance.HasTableView());
	}

	[Fact]
	public void PlayNowQuitToMenuAndStopAllTables()
	{
		ulong me = StartAndLogin();
		TableInfo busy = Info(Server.AddTable(1, "Busy", 100, 1000));
		Server.Sit(busy.ID, 1);
		Server.Sit(busy.ID, 2);

		// PlayNow chooses the table itself, so the test reads the table ID from the view instead
		// of assuming Busy.
		TableManager.instance.PlayNow(null);
		Assert.True(Wait(() => TableManager.instance.HasTableView()));
		Table table = TableManager.instance.GetTableView(t => true);
		Assert.Equal(0, Server.SeatMoney(table.Session.Table.ID, me));
		Assert.NotNull(GameObject.Find(UIDialogChipsBuyInGame.ID));

		// With multiview, PlayNow switches to the open regular table
		Account.instance.EnableMultiview = true;
		TableManager.instance.PlayNow(null);
		EngineDriver.Run(5);
		// With multiview on, the second PlayNow adds no view.
		Assert.Single(MultiviewManager.instance.Views);
		Account.instance.EnableMultiview = false;

		// Quit with confirmation: the view stays until Yes
		table.QuitToMenu(false, true);
		Assert.True(TableManager.instance.HasTableView());
		// button_1 confirms the quit. After it, the current slot shows MenuMain and the server
		// unseats the account.
		Tap("button_1");
		Assert.False(TableManager.instance.HasTableView());
		Assert.IsType<MenuMain>(MultiviewManager.instance.GetViewInSlot(MultiviewManager.instance.CurrentSlot));
		Assert.True(Wait(() => Server.SeatMoney(table.Session.Table.ID, me) == null));

		// Quit without confirmation, and StopAllPlayingTables
		TableManager.instance.Play(busy, null);
		Assert.True(Wait(() => TableManager.instance.HasTableView(busy)));
		View(busy).QuitToMenu(false, false);
		Assert.False(TableManager.instance.HasTableView());
		TableManager.instance.Observe(busy, null);
		Assert.True(Wait(() => TableManager.instance.HasTableView(busy)));
		// StopAllPlayingTables also ends observed tables, since even the no-argument
		// HasPlayingTables is then false.
		TableManager.instance.StopAllPlayingTables();
		Assert.False(TableManager.instance.HasPlayingTables());
	}

	[Fact]
	public void PlayersJoinLeaveAndChat()
	{
		ulong me = StartAndLogin();
		TableInfo info = Info(Server.AddTable(1, "Chat", 100, 1000));
		TableManager.instance.Play(info, null);
		Assert.True(Wait(() => TableManager.instance.HasTableView(info)));
		Table table = View(info);
		List<PlayerBase> added = new List<PlayerBase>(), removed = new List<PlayerBase>();
		// The handlers are attached after the view exists, so only players added from here on are
		// counted.
		table.PlayerAdded += added.Add;
		table.PlayerRemoved += removed.Add;

		PlayerBase other = PlayerBase.Create(table, new PlayerInfo() { ID = 5, Nick = "Bob" }, 3);
		table.AddPlayer(other);
		table.AddPlayer(other);
		// Adding the same player twice raises PlayerAdded once; the player is found at place 3.
		Assert.Single(added);
		Assert.Same(other, table.GetPlayerByPlace<PlayerBase>(3));

		// A muted player's chat is dropped; an unmuted one's is queued, then shown while the camera stands still
		table.SetPlayerMute(5, true);
		Assert.True(other.Muted);
		EventSink.InvokeChatMessage(new ChatMessageEventArgs(info.ID, new ChatText() { PlayerID = 5, Nick = "Bob", Text = "muted" }));
		// A null from DequeueChatMessage means nothing was queued.
		Assert.Null(table.DequeueChatMessage());
		table.SetPlayerMute(5, false);
		EventSink.InvokeChatMessage(new ChatMessageEventArgs(info.ID, new ChatText() { PlayerID = 5, Nick = "Bob", Text = "hi" }));
		// This message carries another table's ID, so this table ignores it.
		EventSink.InvokeChatMessage(new ChatMessageEventArgs(info.ID + 1, new ChatText() { PlayerID = 5, Text = "other table" }));
		EngineDriver.Step();
		// The shown text takes the form "Nick: Text"; after this step the queue is empty again.
		Assert.Equal("Bob: hi", ((UIText)table.GUIFreeChatMsg.GetChilds()[0]).Text);
		Assert.Null(table.DequeueChatMessage());

		table.RemovePlayer(other);
		table.RemovePlayer(other);
		// Removing an absent player raises no second PlayerRemoved.
		Assert.Single(removed);
	}

	[Fact]
	public void AfterLeavingATableTheBalanceIsTheServers()
	{
		ulong me = StartAndLogin();
		TableInfo info = Info(Server.AddTable(1, "Leave", 100, 1000));
		TableManager.instance.Play(info, null);
		Assert.True(Wait(() => TableManager.instance.HasTableView(info)));
		View(info).ShowDialogChipsBuyInGame();
		Tap("button_0");
		// button_0 accepts the offered buy-in. The test expects 550, the midpoint of the 100 to
		// 1000 range the table was made with.
		Assert.True(Wait(() => Server.SeatMoney(info.ID, me) == 550));
		TableManager.instance.Leave(info, null);
		Assert.True(Wait(() => Server.SeatMoney(info.ID, me) == null && Account.instance.Info.RealAmount == 10000));
		// Once the seat is gone, Amount must equal the server's balance, so no local change
		// outlives the leave.
		Assert.Equal(Server.Balance(me), Account.instance.Info.Amount);
	}

	[Fact]
	public void CameraMovesThroughItsTransitionsOverFrames()
	{
		TestSetup.StartGame();
		GameObject go = new GameObject("camera");
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in new[] { "SitToTable0", "SitToTable1", "ViewToBet1", "BetToSpect1" })
			animation.AddClip(new AnimationClip() { length = 0.5f }, clip);
		GUICamera camera = go.AddComponent<GUICamera>();
		List<string> events = new List<string>();
		camera.StartChangeView += s => events.Add("start " + s);
		camera.FinishChangeView += s => events.Add("finish " + s);

		camera.GotoState(TableSetupAnimator.TableState.Place0);
		// GotoState starts the move synchronously, before any frame has run.
		Assert.True(camera.IsStartedMove);
		Assert.True(EngineDriver.RunUntil(() => !camera.IsStartedMove, 100));
		Assert.Equal(new[] { "start Place0", "finish Place0" }, events);
		Assert.Equal(1f, camera.AnimationPhase);

		// Place0 to BetPlace1 goes back through Spectate (the sitting clip backward) and Place1
		events.Clear();
		camera.GotoState(TableSetupAnimator.TableState.BetPlace1);
		// State is set to the target at once, while the move still runs over frames.
		Assert.Equal(TableSetupAnimator.TableState.BetPlace1, camera.State);
		Assert.True(EngineDriver.RunUntil(() => !camera.IsStartedMove, 100));
		Assert.Equal(new[] { "start BetPlace1", "finish BetPlace1" }, events);
		List<float> back = animation.GetClip("SitToTable0").Sampled.Select(s => s.Value).ToList();
		Assert.Equal(0f, back.Last());
		// SitToTable0 was sampled with falling values ending at 0, that is, played backward.
		Assert.True(back[back.Count - 2] > back.Last());
		Assert.Equal(TableSetupAnimator.TableState.Place1, camera.TableStateFrom);
		// ViewToBet1 ends at 0.5, its full length, so the last leg played forward from Place1.
		Assert.Equal(0.5f, animation.GetClip("ViewToBet1").Sampled.Last().Value);
	}

	[Fact]
	public void GridRowShowsAPokerTableAndDropsOthers()
	{
		TestSetup.StartGame();
		TableInfo poker = TableInfo.Parse(XElement.Parse("<DESK ID='1' GID='1' SB='5' BB='10' MINBUYIN='100' MAXBUYIN='1000' AVGPOT='1500' PLACES='6' FAST='1'><PLAYER ID='1'/><PLAYER ID='2'/><PLAYER ID='3'/></DESK>"), false);
		UIBaseTableGridRow selected = null;
		UIPokerTableGridRow row = UIPokerTableGridRow.Create(null, "row", new Rect(0, 0, 500, 40), poker, null, r => selected = r);
		string[] labels = Enumerable.Range(0, 5).Select(i => GameObject.Find("label_" + i).GetComponent<UIText>().Text).ToArray();
		// The labels show the blinds SB/BB, the buy-in range, AVGPOT 1500 as "$1.5K", the 3 PLAYER
		// elements over PLACES 6, and the FAST speed text.
		Assert.Equal(new[] { "5/10", "100-1000", "$1.5K", "3/6", Language.Get("TABLE_SPEED_FAST") }, labels);

		row.TableInfo = Info(2, GameID.ROULETTE);
		// A roulette TableInfo is refused: the property reads null and the labels keep the poker
		// values.
		Assert.Null(row.TableInfo);
		Assert.Equal("3/6", GameObject.Find("label_3").GetComponent<UIText>().Text);

		// The row was made without a parent; registering it with UIRender lets the tap reach it.
		UIRender.RegisterGroup(row, UICamera.viewPort, UIPriority.Dialog);
		Tap("row");
		Assert.Same(row, selected);
	}

	[Fact]
	public void SoundManagerPlaysQueuedVoicesInOrder()
	{
		TestSetup.StartGame();
		List<string> log = new List<string>();
		// Each clip is 0.1 s long: 4410 mono samples at 44100 Hz.
		AudioClip first = AudioClip.Create("first", 44100 / 10, 1, 44100, false), second = AudioClip.Create("second", 44100 / 10, 1, 44100, false);
		SoundManager.instance.PlayVoice(() => { log.Add("play first"); return first; }, c => log.Add("end " + c.name));
		SoundManager.instance.PlayVoice(() => { log.Add("play second"); return second; }, c => log.Add("end " + c.name));
		EngineDriver.Step();
		// After one step only the first voice has started; the second waits in the queue.
		Assert.Equal(new[] { "play first" }, log);
		Assert.True(EngineDriver.RunUntil(() => log.Count == 4, 100));
		// A voice's end callback runs before the next voice's factory is called.
		Assert.Equal(new[] { "play first", "end first", "play second", "end second" }, log);

		// stop-all ends the line playing and drops the queued one
		SoundManager.instance.PlayVoice(() => { log.Add("play first"); return first; }, c => log.Add("end " + c.name));
		SoundManager.instance.PlayVoice(() => { log.Add("play second"); return second; }, false);
		EngineDriver.Step();
		SoundManager.instance.PlayVoice(() => { log.Add("play third"); return second; }, null, true);
		EngineDriver.Step();
		// The third call stops everything: first ends, second is never played, and third starts.
		Assert.Equal(new[] { "play first", "end first", "play third" }, log.GetRange(4, log.Count - 4));
		Assert.Equal(0.5f, SoundManager.instance.VoiceVol);
	}

	[Fact]
	public void MultiviewTwoTablesInTwoSlotsSwitchAndLeaveOne()
	{
		StartAndLogin();
		Account.instance.EnableMultiview = true;
		TableInfo left = Info(Server.AddTable(1, "Left", 100, 1000)), right = Info(Server.AddTable(1, "Right", 100, 1000));
		TableManager.instance.Play(left, null);
		Assert.True(Wait(() => TableManager.instance.HasTableView(left)));
		TableManager.instance.Play(right, null);
		Assert.True(Wait(() => TableManager.instance.HasTableView(right)));
		// With multiview on, the two plays fill TopLeft and then TopRight.
		Assert.Equal(new[] { MultiviewSlot.TopLeft, MultiviewSlot.TopRight }, new[] { View(left).Slot, View(right).Slot });

		// Playing an open table switches to its view, which alone is shown
		foreach (TableInfo shown in new[] { left, right })
		{
			TableManager.instance.Play(shown, null);
			Assert.Equal(View(shown).Slot, MultiviewManager.instance.CurrentSlot);
			// Only the view in the current slot is active in the hierarchy.
			Assert.Equal(new[] { shown == left, shown == right }, new[] { View(left).gameObject.activeInHierarchy, View(right).gameObject.activeInHierarchy });
		}

		bool done = false;
		TableManager.instance.Leave(right, () => done = true);
		Assert.False(TableManager.instance.HasTableView(right));
		// Leaving removes that one view at once; the other table stays open.
		Assert.True(TableManager.instance.HasTableView(left));
		Assert.True(Wait(() => done));
		Account.instance.EnableMultiview = false;
	}
}
