using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An editable text: a tap starts editing (it takes the keys and the device keyboard shows over the lower part of
/// the screen), typed text and Backspace change it, Return ends editing confirming it, Tab asks to switch to the
/// next control, Escape ends editing. Of the fields of one focus group only one edits at a time.
/// </summary>
public class UITextField : UINode
{
	#region Variables
	private const float								KEYBOARD_HEIGHT = 0.4f;
	private static readonly List<UITextField>		s_Fields = new List<UITextField>();
	private string									m_Text = string.Empty;
	private int										m_MaxLength;
	private bool									m_SingleLine;
	private int										m_FocusGroup;
	#endregion

	#region Events
	public event Action<string>		TextChanged;
	public event Action<string>		EditingEndedChangesConfirmed;
	public event Action				ControlSwitchRequested;
	/// <summary>The rect of the device keyboard on the screen (height 0 when hidden).</summary>
	public event Action<Rect>		KeyboardRectChanged;
	#endregion

	#region Properties
	public string					Placeholder { get; set; }
	public UIStyle					Style { get; set; }
	public UIKeyboardType			KeyboardType { get; private set; }
	public bool						Autocorrection { get; private set; }
	public bool						IsEditing { get; private set; }

	public string Text
	{
		get { return m_Text; }
		set { m_Text = value ?? string.Empty; }
	}

	/// <summary>What the field shows: the text, or the placeholder while empty.</summary>
	public virtual string DisplayText
	{
		get { return m_Text.Length == 0 ? Placeholder : m_Text; }
	}

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.TouchDown | UIEventType.Input; }
	}
	#endregion

	#region Creation
	public static UITextField Create(UINode _Parent, string _ID, Rect _Rect, string _Text, string _Placeholder, UIStyle _Style, int _MaxLength, bool _SingleLine, UIKeyboardType _Keyboard, bool _Autocorrection)
	{
		return Create<UITextField>(_Parent, _ID, _Rect, _Text, _Placeholder, _Style, _MaxLength, _SingleLine, _Keyboard, _Autocorrection);
	}

	protected static T Create<T>(UINode _Parent, string _ID, Rect _Rect, string _Text, string _Placeholder, UIStyle _Style, int _MaxLength, bool _SingleLine, UIKeyboardType _Keyboard, bool _Autocorrection) where T : UITextField
	{
		T field = UITools.CreateObject<T>(_Parent, _ID);
		field.Create(_Rect);
		field.Text				= _Text;
		field.Placeholder		= _Placeholder;
		field.Style				= _Style;
		field.m_MaxLength		= _MaxLength;
		field.m_SingleLine		= _SingleLine;
		field.KeyboardType		= _Keyboard;
		field.Autocorrection	= _Autocorrection;
		s_Fields.Add(field);
		return field;
	}

	protected override void DoDestroy()
	{
		base.DoDestroy();
		s_Fields.Remove(this);
		if (UIRender.FocusControl == UniqueID)
			UIRender.FocusControl = 0;
	}
	#endregion

	#region Editing
	/// <summary>
	/// Puts the field in the focus group of the given node: starting to edit it ends the editing of the others.
	/// </summary>
	public void BecomeFocusController(int _GroupID)
	{
		m_FocusGroup = _GroupID;
	}

	public void StartEditing()
	{
		foreach (UITextField other in s_Fields.ToArray())
		{
			if (other != this && other != null && other.IsEditing && (other.m_FocusGroup == m_FocusGroup || m_FocusGroup == 0))
				other.EndEditing(false);
		}
		IsEditing				= true;
		UIRender.FocusControl	= UniqueID;
		Rect view				= UICamera.viewPort;
		if (KeyboardRectChanged != null)
			KeyboardRectChanged(new Rect(view.x, view.yMax - view.height * KEYBOARD_HEIGHT, view.width, view.height * KEYBOARD_HEIGHT));
	}

	private void EndEditing(bool _Confirmed)
	{
		IsEditing = false;
		if (UIRender.FocusControl == UniqueID)
			UIRender.FocusControl = 0;
		if (KeyboardRectChanged != null)
			KeyboardRectChanged(new Rect(0f, UICamera.viewPort.yMax, UICamera.viewPort.width, 0f));
		if (_Confirmed && EditingEndedChangesConfirmed != null)
			EditingEndedChangesConfirmed(m_Text);
	}

	private void SetText(string _Text)
	{
		if (m_MaxLength > 0 && _Text.Length > m_MaxLength)
			_Text = _Text.Substring(0, m_MaxLength);
		if (_Text == m_Text)
			return;
		m_Text = _Text;
		if (TextChanged != null)
			TextChanged(m_Text);
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		if (_Event.Type == UIEventType.TouchDown)
		{
			if (RectInLCS.Contains(_Event.GetLocalPosition(transform)))
			{
				UseEvent(_Event);
				StartEditing();
			}
		}
		else if (IsEditing && _Event.Type == UIEventType.Input)
		{
			UseEvent(_Event);
			switch (_Event.KeyCode)
			{
				case KeyCode.None:			SetText(m_Text + _Event.Text); break;
				case KeyCode.Backspace:		if (m_Text.Length > 0) SetText(m_Text.Substring(0, m_Text.Length - 1)); break;
				case KeyCode.Tab:			if (ControlSwitchRequested != null) ControlSwitchRequested(); break;
				case KeyCode.Escape:		EndEditing(false); break;
				case KeyCode.Return:
				case KeyCode.KeypadEnter:	if (m_SingleLine) EndEditing(true); else SetText(m_Text + "\n"); break;
				default:					_Event.Used = false; break;
			}
		}
		base.OnProcessEvent(_Event);
	}
	#endregion
}
