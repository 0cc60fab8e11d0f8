using UnityEngine;

/// <summary>
/// A modal dialog with a title, a text and buttons (an OK button when none are given), in a window frame.
/// </summary>
public static class UIDialogText
{
	private static readonly UISize SIZE = new UISize(640f, 320f);

	public static UIDialogModal Instantiate(string _ID, string _Title, string _Text, UIContentButton[] _Buttons, UIPriority _Priority = UIPriority.Dialog)
	{
		return Instantiate(_ID, _Title, _Text, _Buttons, false, _Priority, UIDialog.BehaviourType.Nothing, false);
	}

	public static UIDialogModal Instantiate(string _ID, string _Title, string _Text, bool _FullScreenModal, UIDialog.BehaviourType _Behaviour, bool _CloseButton = false)
	{
		UIContentButton ok = new UIContentButton() { Text = Language.Get("GENERAL_OK"), Type = UIContentButton.ButtonType.Positive, HotKey = KeyCode.Return };
		return Instantiate(_ID, _Title, _Text, new UIContentButton[] { ok }, _FullScreenModal, UIPriority.Dialog, _Behaviour, _CloseButton);
	}

	/// <summary>
	/// The dialog; a full-screen modal one closes on a touch outside it, and with _CloseButton its frame has a
	/// close button.
	/// </summary>
	public static UIDialogModal Instantiate(string _ID, string _Title, string _Text, UIContentButton[] _Buttons, bool _FullScreenModal, UIPriority _Priority, UIDialog.BehaviourType _Behaviour, bool _CloseButton)
	{
		Print.Log("Dialog " + _ID + ": " + _Title + " / " + _Text);
		UIDialogModal dialog = null;
		System.Action close = () =>
		{
			if (dialog.IsNotNULL())
				dialog.Remove(false);
		};
		dialog = UIDialogModal.Instantiate(_ID, null, SIZE, _Rect =>
		{
			return UIWindowFrame.Create(null, "window", _Rect, (_Frame, _FrameRect) => UITextPage.Create(_Frame, "content", _FrameRect, UIContentStyle.Modal, _Title, _Text, _Buttons, close).Rect, _CloseButton ? close : null);
		}, _FullScreenModal, null, _Priority, null, _Behaviour);
		return dialog;
	}
}
