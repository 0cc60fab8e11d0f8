using UnityEngine;

/// <summary>
/// A modal dialog with a title, a text and a row of buttons; a button runs its delegate and closes the dialog
/// unless it says not to. A button's hot key presses it.
/// </summary>
public class UIDialogText : UINode
{
	#region Variables
	private static readonly UISize	SIZE = new UISize(640f, 320f);
	private const float				BUTTON_HEIGHT = 60f;
	private const float				MARGIN = 20f;
	private UIContentButton[]		m_Buttons;
	private UIDialogModal			m_Dialog;
	#endregion

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.Input; }
	}

	#region Creation
	public static UIDialogModal Instantiate(string _ID, string _Title, string _Text, UIContentButton[] _Buttons, UIPriority _Priority = UIPriority.Dialog)
	{
		UIDialogText content = null;
		UIDialogModal dialog = UIDialogModal.Instantiate(_ID, null, SIZE, _Rect =>
		{
			content = UITools.CreateObject<UIDialogText>(null, "dialog_text");
			content.Create(_Rect, _Title, _Text, _Buttons);
			return content;
		}, false, null, _Priority, null, UIDialog.BehaviourType.Nothing);
		content.m_Dialog = dialog;
		UIRender.FocusControl = content.UniqueID;
		return dialog;
	}

	private void Create(Rect _Rect, string _Title, string _Text, UIContentButton[] _Buttons)
	{
		Create(_Rect);
		m_Buttons = _Buttons ?? new UIContentButton[0];
		UIImage.Create(this, "frame", RectInLCS, UIRender.GetStyle("dialog_frame"));
		UIText.Create(this, "title", new Rect(MARGIN, MARGIN, _Rect.width - 2 * MARGIN, 40f), _Title, UIRender.GetStyle("dialog_title"));
		UIText.Create(this, "text", new Rect(MARGIN, 70f, _Rect.width - 2 * MARGIN, _Rect.height - 90f - BUTTON_HEIGHT), _Text, UIRender.GetStyle("dialog_text"));

		float width = (_Rect.width - MARGIN * (m_Buttons.Length + 1)) / Mathf.Max(1, m_Buttons.Length);
		for (int i = 0; i < m_Buttons.Length; i++)
		{
			UIContentButton button = m_Buttons[i];
			Rect rect = new Rect(MARGIN + i * (width + MARGIN), _Rect.height - MARGIN - BUTTON_HEIGHT, width, BUTTON_HEIGHT);
			UIButton.Create(this, "button_" + i, rect, true, false, false, button.Text, button.Type.ToStyle(), () => Press(button));
		}
	}
	#endregion

	#region Events
	private void Press(UIContentButton _Button)
	{
		if (!_Button.DontCloseOnPress && m_Dialog.IsNotNULL())
			m_Dialog.Remove(false);
		if (_Button.Delegate != null)
			_Button.Delegate();
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		foreach (UIContentButton button in m_Buttons)
		{
			if (button.HotKey != KeyCode.None && button.HotKey == _Event.KeyCode)
			{
				UseEvent(_Event);
				Press(button);
				break;
			}
		}
		base.OnProcessEvent(_Event);
	}
	#endregion
}
