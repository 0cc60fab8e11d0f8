using UnityEngine;

/// <summary>
/// The main menu view (the lobby the player returns to from a table): the account's profile card with its
/// statistics, the Play Now button and the tournament buttons.
/// </summary>
public class MenuMain : MultiviewNode
{
	/// <summary>
	/// Shows the main menu in the slot shown, attaching it there when the slot holds another view or none.
	/// </summary>
	public static MenuMain Instantiate()
	{
		MultiviewSlot slot = MultiviewManager.instance.CurrentSlot;
		MenuMain view = MultiviewManager.instance.GetViewInSlot(slot) as MenuMain;
		if (view == null)
			view = MultiviewManager.instance.AttachView<MenuMain>(slot);
		MultiviewManager.instance.SwitchToView(slot);
		return view;
	}

	/// <summary>
	/// Removes the main menu, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuMain>();
	}

	#region MultiviewNode functions
	public override void OnAttachView(MultiviewSlot _Slot, UINode _Group)
	{
		base.OnAttachView(_Slot, _Group);
		CreateView();
	}

	/// <summary>
	/// A detached main menu goes; the next Instantiate builds it anew with the account's numbers.
	/// </summary>
	public override void OnDetachView()
	{
		base.OnDetachView();
		Remove();
	}
	#endregion

	#region UINode functions
	protected override void DoAwake()
	{
		base.DoAwake();
		Create(UICamera.viewPort);
	}
	#endregion

	#region Interfaces
	private void CreateView()
	{
		UIUtils.CreateBackground(this, UIUtils.EBackroundType.Main);
		Print.Log("Main view: " + Account.instance.Info.Nick + " (ID " + Account.instance.Info.ID + "), balance " + Account.instance.Info.Amount);

		PlayerInfo.PropertyFlag flags = PlayerInfo.PropertyFlag.Nick | PlayerInfo.PropertyFlag.Amount | PlayerInfo.PropertyFlag.Level | PlayerInfo.PropertyFlag.Id | PlayerInfo.PropertyFlag.Status;
		UIPlayerProfileLite.Create(this, "profile", new Rect(40f, 40f, 500f, 120f), Account.instance.Info, flags, 5f);
		UIPlayerProfileStatistics.Create(this, "profile_statistics", new Rect(40f, 180f, 500f, 200f), Account.instance.Info, null, true, 60f, 200f, 30f, 5f, 0f);

		UIButton.Create(this, "button_play_now", new Rect(RectInLCS.width - 440f, 120f, 360f, 100f), true, false, false, Language.Get("MAIN_PLAY_NOW"),
			ExtensionButtonType.ToStyle(UIContentButton.ButtonType.Positive), delegate {
				TableManager.instance.PlayNow(() => MenuMain.Instantiate());
			});

		UITournamentButtons.Create(this, new Rect(0f, 400f, RectInLCS.width, 320f), null, true);
	}
	#endregion
}
