/// <summary>
/// A modal dialog with a title, a text and buttons, in a window frame.
/// </summary>
public static class UIDialogText
{
	private static readonly UISize SIZE = new UISize(640f, 320f);

	public static UIDialogModal Instantiate(string _ID, string _Title, string _Text, UIContentButton[] _Buttons, UIPriority _Priority = UIPriority.Dialog)
	{
		return Instantiate(_ID, _Title, _Text, _Buttons, _Priority, false, UIDialog.BehaviourType.Nothing);
	}

	/// <summary>
	/// A text dialog with an OK button that closes it (none unless _OkButton), behaving as _Behaviour says while its
	/// holder is hidden.
	/// </summary>
	public static UIDialogModal Instantiate(string _ID, string _Title, string _Text, bool _OkButton, UIDialog.BehaviourType _Behaviour, bool _FullScreenModal = false)
	{
		UIContentButton[] buttons = _OkButton ? new[] { new UIContentButton() { Text = Language.Get("GENERAL_OK") } } : null;
		return Instantiate(_ID, _Title, _Text, buttons, UIPriority.Dialog, _FullScreenModal, _Behaviour);
	}

	private static UIDialogModal Instantiate(string _ID, string _Title, string _Text, UIContentButton[] _Buttons, UIPriority _Priority, bool _FullScreenModal, UIDialog.BehaviourType _Behaviour)
	{
		UIDialogModal dialog = null;
		System.Action close = () =>
		{
			if (dialog.IsNotNULL())
				dialog.Remove(false);
		};
		dialog = UIDialogModal.Instantiate(_ID, null, SIZE, _Rect =>
		{
			return UIWindowFrame.Create(null, "window", _Rect, (_Frame, _FrameRect) => UITextPage.Create(_Frame, "content", _FrameRect, UIContentStyle.Modal, _Title, _Text, _Buttons, close).Rect, null);
		}, _FullScreenModal, null, _Priority, null, _Behaviour);
		return dialog;
	}
}
