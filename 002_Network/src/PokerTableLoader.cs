using System;
using Network.Packets;

/// <summary>
/// Opens poker tables: each request goes to the game server and its answer opens the table view in a multiview
/// slot (the slot shown, or with multiview the first without a table). A failed request shows the server's
/// error and runs _Return.
/// </summary>
public class PokerTableLoader : TableLoader
{
	public override GameID SupportGameID
	{
		get { return GameID.POKER; }
	}

	#region TableLoader
	public override void Play(TableInfo _Join, Action _Return, bool _ChipsDialog = false, bool _IsPlayNow = false)
	{
		Play(_Join, -1, _Return, _ChipsDialog, _IsPlayNow);
	}

	public override void Play(TableInfo _Join, int _Place, Action _Return, bool _ChipsDialog = false, bool _IsPlayNow = false)
	{
		Send(new Join(_Join.ID, _Place, _Desk => Open(_Desk, false, _Return, _ChipsDialog), _Error => Fail(_Error, _Return)));
	}

	public override void Create(TableInfo _Join, Action _Return)
	{
		Send(new CreateDesk(_Join, _Desk => Open(_Desk, false, _Return, true), delegate(string _Error)
		{
			UIProcessing.DestroyInstance();
			InstantiateCreateTableError();
			if (_Return != null)
				_Return();
		}));
	}

	public override void Observe(TableInfo _Join, Action _Return)
	{
		Send(new Network.Packets.Observe(_Join.ID, _Desk => Open(_Desk, true, _Return, false), _Error => Fail(_Error, _Return)));
	}

	public override void PlayNow(Action _Return)
	{
		Send(new Network.Packets.PlayNow(SupportGameID, delegate(DeskPacket _Desk)
		{
			EventSink.InvokePlayNow(new PlayNowEventArgs(_Desk.Table));
			Open(_Desk, false, _Return, true);
		}, delegate(string _Error)
		{
			EventSink.InvokePlayNowFailed(new EventArgs());
			Fail(_Error, _Return);
		}));
	}

	public override void RequestInfo(TableInfo _Table, Action<TableInfo> _Success, Action<string> _Failed)
	{
		GameClient.instance.Send(new GetDeskInfo(_Table.ID, _Desk => _Success(_Desk.Table), _Failed));
	}

	/// <summary>
	/// Closes the table's view, if one is open, and leaves the table on the server; _Success runs when the server
	/// has let the account go.
	/// </summary>
	public override void Leave(TableInfo _Table, Action _Success)
	{
		PokerTable view = TableManager.instance.GetTableView(t => t.Session != null && t.Session.Table.ID == _Table.ID) as PokerTable;
		if (view != null)
		{
			view.Left = true;
			MultiviewManager.instance.DetachViewFromSlot(view.Slot);
		}
		GameClient.instance.Send(new Network.Packets.Leave(_Table.ID, _Success, _Error => Print.LogWarning("Leave table " + _Table.ID + ": " + _Error)));
	}
	#endregion

	#region Methods
	private void Send(Packet _Packet)
	{
		UIProcessing.Instantiate();
		GameClient.instance.Send(_Packet);
	}

	private void Open(DeskPacket _Desk, bool _Spectate, Action _Return, bool _ChipsDialog)
	{
		UIProcessing.DestroyInstance();
		MultiviewSlot slot = MultiviewManager.instance.CurrentSlot;
		if (Account.instance.EnableMultiview)
		{
			foreach (MultiviewSlot free in Enum.GetValues(typeof(MultiviewSlot)))
			{
				if (free != MultiviewSlot.INVALID && !(MultiviewManager.instance.GetViewInSlot(free) is Table))
				{
					slot = free;
					break;
				}
			}
		}
		PokerTable table = MultiviewManager.instance.AttachView<PokerTable>(slot);
		table.Init(new Session(_Desk.Table, _Spectate, _Return), _Desk.Seats);
		TableManager.LastTable = _Desk.Table;
		Print.Log("Table " + _Desk.Table.ID + " opened in slot " + slot + (_ChipsDialog ? " with its buy-in dialog" : string.Empty));
		MultiviewManager.instance.SwitchToView(slot);
		if (_ChipsDialog)
			table.ShowDialogChipsBuyInGame();
	}

	private void Fail(string _Error, Action _Return)
	{
		UIProcessing.DestroyInstance();
		UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, Language.Get("ERROR"), _Error, true, UIDialog.BehaviourType.Nothing);
		if (_Return != null)
			_Return();
	}
	#endregion
}
