/// <summary>
/// A modal dialog with a title, a text and buttons, in a window frame.
/// </summary>
public static class UIDialogText
{
	private static readonly UISize SIZE = new UISize(640f, 320f);

	public static UIDialogModal Instantiate(string _ID, string _Title, string _Text, UIContentButton[] _Buttons, UIPriority _Priority = UIPriority.Dialog)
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
		}, false, null, _Priority, null, UIDialog.BehaviourType.Nothing);
		return dialog;
	}
}
