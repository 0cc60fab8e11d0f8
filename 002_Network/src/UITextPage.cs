/*
 * Builds a dialog page top to bottom: a title, a text whose height is measured from its style,
 * then a row of equal-width buttons. The page's own rect is set last, so its height follows the
 * content. The public Create gives the page the focus, and OnProcessEvent maps hot keys to the
 * same Press path that button taps use.
 */
using System;
using UnityEngine;

/// <summary>
/// A dialog page: a title, a text and a row of buttons. A button runs its delegate and then the close action,
/// unless it stays open on press; a button's hot key presses it while the page has the focus.
/// </summary>
public class UITextPage : UINode
{
	#region Variables
	private const float			TITLE_HEIGHT = 50f;
	private const float			BUTTON_HEIGHT = 60f;
	private const float			GAP = 20f;
	private UIContentButton[]	m_Buttons;
	private Action				m_Close;
	#endregion

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.Input; }
	}

	#region Creation
	public static UITextPage Create(UINode _Parent, string _ID, Rect _Rect, UIContentStyle _Style, string _Title, string _Text, UIContentButton _Button, Action _Close)
	{
		return Create(_Parent, _ID, _Rect, _Style, _Title, _Text, new UIContentButton[] { _Button }, _Close);
	}

	public static UITextPage Create(UINode _Parent, string _ID, Rect _Rect, UIContentStyle _Style, string _Title, string _Text, UIContentButton[] _Buttons, Action _Close)
	{
		UITextPage page = UITools.CreateObject<UITextPage>(_Parent, _ID);
		page.Create(_Rect, _Style, _Title, _Text, _Buttons ?? new UIContentButton[0], _Close);
		UIRender.FocusControl = page.UniqueID;
		return page;
	}

	private void Create(Rect _Rect, UIContentStyle _Style, string _Title, string _Text, UIContentButton[] _Buttons, Action _Close)
	{
		// Style names come from the content style's enum name, lowercased, with "_title" and
		// "_text" added.
		string style = "dialog_" + _Style.ToString().ToLowerInvariant();
		m_Buttons	= _Buttons;
		m_Close		= _Close;
		UIText.Create(this, "title", new Rect(0f, 0f, _Rect.width, TITLE_HEIGHT), _Title, UIRender.GetStyle(style + "_title"));
		UIStyle textStyle = UIRender.GetStyle(style + "_text");
		float textHeight = textStyle.CalcSize(_Text, _Rect.width, true).y;
		UIText.Create(this, "text", new Rect(0f, TITLE_HEIGHT + GAP, _Rect.width, textHeight), _Text, textStyle);

		float y = TITLE_HEIGHT + textHeight + 2 * GAP;
		// The buttons share the width left after the gaps. For example, a width of 500 with 3
		// buttons gives (500 - 40) / 3 ≈ 153.3 each, at x = 0, 173.3 and 346.7. Max(1, …) keeps an
		// empty row from dividing by zero.
		float width = (_Rect.width - GAP * (m_Buttons.Length - 1)) / Mathf.Max(1, m_Buttons.Length);
		for (int i = 0; i < m_Buttons.Length; i++)
		{
			UIContentButton button = m_Buttons[i];
			// The lambda captures the loop's local copy, so each button presses its own entry.
			UIButton.Create(this, "button_" + i, new Rect(i * (width + GAP), y, width, BUTTON_HEIGHT), true, false, false, button.Text, button.Type.ToStyle(), () => Press(button));
		}
		Create(new Rect(_Rect.x, _Rect.y, _Rect.width, y + (m_Buttons.Length > 0 ? BUTTON_HEIGHT : 0f)));
	}
	#endregion

	#region Events
	private void Press(UIContentButton _Button)
	{
		if (_Button.Delegate != null)
			_Button.Delegate();
		if (!_Button.DontCloseOnPress && m_Close != null)
			m_Close();
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		foreach (UIContentButton button in m_Buttons)
		{
			// Keyless events are skipped, and break stops at the first match, so one event presses
			// at most one button.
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
