using System;
using System.Xml.Linq;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// The chip dialogs through their own Create/Instantiate and taps on their nodes: buy-in at a table, sending chips,
/// adding chips in game.
/// </summary>
public class ChipsDialogTests
{
	#region Helpers
	private static GameServerStandIn Server { get { return StandInServers.GameServer; } }

	private static string Text(string _Name)
	{
		return GameObject.Find(_Name).GetComponent<UIText>().Text;
	}

	private static void Drag(string _Thumb, float _By)
	{
		Vector2 ui = GameObject.Find(_Thumb).GetComponent<UINode>().RectInWCS.center;
		Input.PointerDown(new Vector2(ui.x, UICamera.height - ui.y));
		EngineDriver.Step();
		Input.PointerMove(new Vector2(ui.x + _By, UICamera.height - ui.y));
		EngineDriver.Step();
		Input.PointerUp(new Vector2(ui.x + _By, UICamera.height - ui.y));
		EngineDriver.Step();
	}

	private static bool Login(string _Email)
	{
		bool done = false;
		LoginManager.Instance.PokerLogin(_Email, "secret").OnSuccess(r => done = true);
		return EngineDriver.RunUntil(() => done, 1000);
	}
	#endregion

	[Fact]
	public void BuyInSliderAutoRebuyRefusalAndClose()
	{
		ulong me = TableTests.StartAndLogin();
		string email = Account.instance.Login;
		Server.SetABTest(me, "LESS_PERCENT_50");
		Assert.True(Login(email));
		Assert.Equal(ABTest.AutoRebuyThreshold.LESS_PERCENT_50, Account.instance.ABTest.AutorebuyThreshold);
		TableInfo info = TableTests.Info(Server.AddTable(1, "BuyIn", 100, 2500));
		TableManager.instance.Play(info, null);
		Assert.True(EngineDriver.RunUntil(() => TableManager.instance.HasTableView(info), 1000));
		Table table = TableTests.View(info);

		// Starts at the middle of min and max; the value follows the slider in two significant digits, clamped
		table.ShowDialogChipsBuyInGame();
		Assert.Equal("1,300", Text("value"));
		TableTests.Tap("button_plus");
		Assert.Equal("1,500", Text("value"));
		for (int i = 0; i < 12; i++)
			TableTests.Tap("button_minus");
		Assert.Equal("100", Text("value"));
		for (int i = 0; i < 12; i++)
			TableTests.Tap("button_plus");
		Assert.Equal("2,500", Text("value"));

		// The auto-rebuy row is shown for the A/B threshold; OK sends the amount and the choice
		TableTests.Tap("toggle_button");
		TableTests.Tap("button_0");
		Assert.True(EngineDriver.RunUntil(() => Server.SeatMoney(info.ID, me) == 2500, 1000));
		Assert.True(table.Session.AutoRebuyEnabled);
		Assert.True(EngineDriver.RunUntil(() => Account.instance.Info.RealAmount == 10000 - 2500, 1000));

		// A buy-in the server refuses shows the error
		table.DidBuyInThisRound = false;
		table.ShowDialogChipsBuyInGame();
		Server.AddBalance(me, -Server.Balance(me));
		TableTests.Tap("button_0");
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find(UIDialogModal.DEFAULT_ID) != null, 1000));
		Assert.False(table.DidBuyInThisRound);
		Assert.Equal(2500, Server.SeatMoney(info.ID, me));
		GameObject.Find(UIDialogModal.DEFAULT_ID).GetComponent<UIDialogModal>().Remove(false);

		// Starting at the last buy-in, capped at the max the balance allows; closing without OK fails once
		Account.instance.Info.RealAmount = 2000;
		Account.instance.ABTest.AutorebuyThreshold = ABTest.AutoRebuyThreshold.HIDE;
		int success = 0, fail = 0;
		TableInfo again = TableInfo.Parse(XElement.Parse("<DESK ID='1' GID='1' MINBUYIN='100' MAXBUYIN='2500' YOURBUYIN='2200'/>"), false);
		UIDialogChipsBuyInGame.Instantiate(table, again, null, (a, r) => success++, () => fail++, false);
		Assert.Equal("2,000", Text("value"));
		Assert.Null(GameObject.Find("toggle_button"));
		TableTests.Tap("button_close");
		EngineDriver.Run(3);
		Assert.Equal(0, success);
		Assert.Equal(1, fail);
	}

	[Fact]
	public void SendChipsTransfersAndOpensTheStoreOverMax()
	{
		TableTests.StartAndLogin();
		PlayerInfo friend = new PlayerInfo() { ID = Account.instance.ID };
		TableTests.StartAndLogin();
		int success = 0, fail = 0;
		UINode screen = UINode.Create(null, "screen", UICamera.viewPort);
		UIRender.RegisterGroup(screen, UICamera.viewPort, UIPriority.Default);

		// No over-max section while gift purchases are not available
		UIChipsSend send = UIChipsSend.Create(screen, "send", new Rect(200, 50, 880, 600), null, () => success++, () => fail++, friend, 5000);
		Assert.Equal("3,000", Text("value"));
		Drag("slider_control", 2000);
		Assert.Equal("5,000", Text("value"));
		Assert.False(GameObject.Find("button_max_over") != null);

		// The balance text follows the balance
		Account.instance.Info.RealAmount = 7000;
		EngineDriver.Step();
		Assert.Equal(Language.Format("DIALOG_CHIPS_BALANCE", "7,000"), Text("balance"));
		Account.instance.Info.RealAmount = 10000;
		EngineDriver.Step();

		// The rounded amount is sent; the friend's amounts rise once the server confirms
		TableTests.Tap("button_confirm");
		Assert.True(EngineDriver.RunUntil(() => success == 1, 1000));
		Assert.Equal(15000, Server.Balance(friend.ID));
		Assert.Equal(5000, friend.RealAmount);
		Assert.Equal(5000, Account.instance.Info.RealAmount);

		// A refused transfer shows the error and raises nothing
		PlayerInfo nobody = new PlayerInfo() { ID = 1 };
		UIChipsSend.Create(screen, "send_refused", new Rect(200, 50, 880, 600), null, null, null, nobody, 5000);
		GameObject.Find("send").SetActive(false);
		TableTests.Tap("button_confirm");
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find(UIDialogModal.DEFAULT_ID) != null, 1000));
		Assert.Equal(0, nobody.RealAmount);
		TableTests.Tap("button_0");
		GameObject.Find("send_refused").SetActive(false);

		// With gift purchases and the send-and-buy mode, past max opens the store for the friend
		PaymentManager.instance.GiftPurchaseAvaible = true;
		lock (StandInServers.RemoteConfig.Settings) StandInServers.RemoteConfig.Settings[AppConfig.CLIENT_TYPE]["rc_send_chips_mode"] = "SendAndBuy";
		RemoteConfig.Load();
		Assert.True(EngineDriver.RunUntil(() => UIChipsSend.CanBuyChips, 1000));
		UIChipsSend.Create(screen, "send_buy", new Rect(200, 50, 880, 600), null, () => success++, null, friend, 5000);
		Drag("slider_control", 2000);
		TableTests.Tap("button_max_over");
		Assert.Equal(2, success);
		Assert.Same(friend, GameObject.Find("MenuStore").GetComponent<MenuStore>().GiftTo);
		PaymentManager.instance.GiftPurchaseAvaible = false;
		lock (StandInServers.RemoteConfig.Settings) StandInServers.RemoteConfig.Settings[AppConfig.CLIENT_TYPE]["rc_send_chips_mode"] = "SendOnly";
	}

	[Fact]
	public void AddInGameOpensOnlyWhenTheBalanceCoversTheMinimum()
	{
		TableTests.StartAndLogin();
		TableInfo info = TableTests.Info(Server.AddTable(1, "AddIn", 100, 1000));
		TableManager.instance.Play(info, null);
		Assert.True(EngineDriver.RunUntil(() => TableManager.instance.HasTableView(info), 1000));
		Table table = TableTests.View(info);

		UIDialogChipsAddInGame.Instantiate(table);
		Assert.Equal("550", Text("value"));
		TableTests.Tap("button_ok");
		Assert.Null(GameObject.Find(UIDialogChipsAddInGame.ID));
		Assert.NotNull(GameObject.Find(UIDialogModal.DEFAULT_ID));
		GameObject.Find(UIDialogModal.DEFAULT_ID).GetComponent<UIDialogModal>().Remove(false);

		// Below the table's max, past the balance the button buys chips
		Account.instance.Info.RealAmount = 500;
		UIDialogChipsAddInGame.Instantiate(table);
		Drag("slider_control", 2000);
		Assert.Equal(">500", Text("value"));
		TableTests.Tap("button_buy");
		Assert.Null(GameObject.Find(UIDialogChipsAddInGame.ID));
		Assert.Equal(UIStore.PageType.Chips, GameObject.Find("MenuStore").GetComponent<MenuStore>().Page);

		Account.instance.Info.RealAmount = 50;
		UIDialogChipsAddInGame.Instantiate(table);
		Assert.Null(GameObject.Find(UIDialogChipsAddInGame.ID));
		TableTests.Tap("button_1");
		Assert.Equal(UIStore.PageType.Chips, GameObject.Find("MenuStore").GetComponent<MenuStore>().Page);
	}
}
