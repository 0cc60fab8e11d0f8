using System;
using Servers;
using UnityEngine;
using Xunit;
using static NotificationTests;

/// <summary>
/// The main view after a login through the login form: Play Now, leaving a table into the marathon dialog, and
/// the account's profile card.
/// </summary>
public class MainViewTests
{
	#region Helpers
	private static GameServerStandIn Server { get { return StandInServers.GameServer; } }

	private static bool Wait(Func<bool> _Condition) { return EngineDriver.RunUntil(_Condition, 1000); }

	/// <summary>Starts the program and logs a new account in through the login form; gives its ID.</summary>
	private static ulong LogIn()
	{
		LoginTests.Start();
		LoginTests.LogIn(Guid.NewGuid().ToString("N") + "@main.test", "secret");
		Assert.True(LoginTests.WaitLogged());
		return Account.instance.ID;
	}

	private static UINode Shown(string _Name)
	{
		GameObject go = GameObject.Find(_Name);
		return go == null ? null : go.GetComponent<UINode>();
	}

	/// <summary>Taps Play Now in the main view and waits for the table with its buy-in dialog.</summary>
	private static Table PlayNow()
	{
		Tap(Child<UIButton>(Shown("MenuMain"), "button_play_now"));
		Assert.True(Wait(() => TableManager.instance.HasTableView() && Shown(UIDialogChipsBuyInGame.ID) != null));
		return TableManager.instance.GetTableView(t => true);
	}
	#endregion

	[Fact]
	public void PlayNowFromTheMainViewOpensATableWithItsBuyInDialog()
	{
		ulong me = LogIn();
		Table table = PlayNow();
		Assert.False(table.Session.Spectate);
		Assert.Equal(0, Server.SeatMoney(table.Session.Table.ID, me));
		Assert.Null(Shown("MenuMain"));
	}

	[Fact]
	public void TournamentButtonsShowTheDeskTypesOfTheLoginReply()
	{
		LogIn();
		Tap(Child<UIButton>(Shown("MenuMain"), "tournaments_sit_button"));
		Assert.Equal(Language.Get("TOURNAMENTS_SITNGO_DESCRIPTION") + "\nSit'n'Go", Child<UIText>(Shown(UIDialogSitnGo.ID), "text").Text);
	}

	[Fact]
	public void LeavingShowsTheLeaveDialogThenTheMarathonWhosePrizeIsTakenOnce()
	{
		ulong me = LogIn();
		Table table = PlayNow();
		Tap(Child<UIButton>(Shown(UIDialogChipsBuyInGame.ID), "button_0"));
		Assert.True(Wait(() => table.DidBuyInThisRound));

		Input.PressKey(KeyCode.Escape);
		EngineDriver.Step();
		UINode leave = Shown("LEAVE_TABLE_DIALOG");
		Assert.Equal(new[] { "Leave the table", "Do you want to leave the table?" }, new[] { Child<UIText>(leave, "title").Text, Child<UIText>(leave, "text").Text });
		Tap(Child<UIButton>(leave, "button_1"));
		Assert.True(Wait(() => Server.SeatMoney(table.Session.Table.ID, me) == null && Shown("MenuMain") != null));

		// Today's prize and the next day's with its time left; taking it credits the prize and moves to the next day
		UINode marathon = Shown(UIDialogMarathon.ID);
		Assert.Equal("Day 1: 1000 chips (today)\nDay 2: 2000 chips (in 23 h)", Child<UIText>(marathon, "text").Text);
		long balance = Server.Balance(me);
		Tap(Child<UIButton>(marathon, "button_1"));
		Assert.True(Wait(() => Account.instance.Info.RealAmount == balance + 1000));
		EngineDriver.Step();
		marathon = Shown(UIDialogMarathon.ID);
		Assert.Equal("Day 1: 1000 chips (taken)\nDay 2: 2000 chips (in 22 h)", Child<UIText>(marathon, "text").Text);
		Assert.Equal(2, Account.instance.DailyBonusInfo.CurrentLevel);

		// A second claim before the next day is refused
		Tap(Child<UIButton>(marathon, "button_1"));
		Assert.True(Wait(() => Shown(UIDialogModal.DEFAULT_ID) != null));
		Assert.Equal("The bonus is not available yet", Child<UIText>(Shown(UIDialogModal.DEFAULT_ID), "text").Text);
		Assert.Equal(balance + 1000, Server.Balance(me));
		Account.instance.MarathonDailyBonus.Shown = false;
	}

	[Fact]
	public void OwnProfileCardShowsTheServersNumbersAndOnline()
	{
		ulong me = LogIn();
		UINode menu = Shown("MenuMain");
		Assert.Equal("$10,000.00", Child<UIText>(Child<UINode>(menu, "profile"), "amount").Text);
		Assert.Equal("ID:" + me, Child<UIText>(menu, "id").Text);
		Assert.Equal("Online", Child<UIText>(menu, "state").Text);

		// A new main view asks the server for the numbers
		Server.RecordGame(me, true);
		Server.RecordGame(me, false);
		MenuMain.DestroyInstance();
		EngineDriver.Step();
		menu = MenuMain.Instantiate();
		Assert.Equal("0", Child<UIText>(menu, "games_value").Text);
		Assert.True(Wait(() => Child<UIText>(menu, "games_value").Text == "2"));
	}
}
