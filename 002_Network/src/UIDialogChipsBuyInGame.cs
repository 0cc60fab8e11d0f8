using System;
using UnityEngine;

/// <summary>
/// The buy-in dialog of a table: UIChipsBuyInGame in a modal window over the table.
/// </summary>
public static class UIDialogChipsBuyInGame
{
	public const string ID = "UIDialogChipsBuyInGame";

	/// <summary>
	/// Opens the dialog over the table, held by the seated player's view (or the account's holder), with the
	/// account's balance. _Success
	/// gets the amount and the auto-rebuy choice; _Close runs when the dialog is closed without OK.
	/// </summary>
	public static UIDialogModal Instantiate(Table _Table, TableInfo _Info, UINode _Holder, Action<long, bool> _Success, Action _Close, bool _AutoRebuyEnabled)
	{
		UIDialogModal dialog = null;
		Action close = delegate
		{
			if (dialog.IsNotNULL())
				dialog.Remove();
		};
		dialog = UIDialogModal.Instantiate(ID, _Holder.IsNotNULL() ? _Holder : _Table, delegate(Rect _Rect)
		{
			return UIWindowFrame.Create(null, "window_chips", _Rect, delegate(UINode _Frame, Rect _FrameRect)
			{
				return UIChipsBuyInGame.Create(_Frame, "frame_chips", _FrameRect, close, _Success, _Close, _Info, Account.instance.Info.RealAmount, _AutoRebuyEnabled).Rect;
			}, close);
		}, true, null, UIDialog.BehaviourType.HideIfHidden);
		return dialog;
	}
}
