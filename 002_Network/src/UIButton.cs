using System;
using UnityEngine;

/// <summary>
/// A styled node that runs its action when a touch that began on it ends on it (or its hot key is pressed),
/// while its Condition holds. TouchDown/TouchUp are the handlers of the press and the release; the release
/// handler is the click by default.
/// </summary>
public class UIButton : UIImage
{
	#region Variables
	private Action						m_Action;
	private UIButtonHoverModificator	m_Hover;
	private KeyCode						m_HotKey;
	private bool						m_Pressed;
	private Color						m_ColorBeforePress;
	#endregion

	#region Properties
	public string				Text { get; set; }
	/// <summary>The action runs only while the condition holds.</summary>
	public bool					Condition { get; set; } = true;
	public object				Tag { get; set; }
	public Action<UIEvent>		TouchDown { get; set; }
	public Action<UIEvent>		TouchUp { get; set; }

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.TouchDown | UIEventType.TouchUp | (m_HotKey != KeyCode.None ? UIEventType.Input : UIEventType.Invalid); }
	}
	#endregion

	#region Creation
	public static UIButton Create(UINode _Parent, string _ID, Rect _Rect, string _Text, UIStyle _Style, Action _Action, UIButtonHoverModificator _Hover = null)
	{
		return Create(_Parent, _ID, _Rect, true, false, false, _Text, null, _Style, _Action, KeyCode.None, _Hover);
	}

	public static UIButton Create(UINode _Parent, string _ID, Rect _Rect, bool _Condition, bool _ClipContent, bool _Active, string _Text, UIStyle _Style, Action _Action, UIButtonHoverModificator _Hover = null)
	{
		return Create(_Parent, _ID, _Rect, _Condition, _ClipContent, _Active, _Text, null, _Style, _Action, KeyCode.None, _Hover);
	}

	public static UIButton Create(UINode _Parent, string _ID, Rect _Rect, bool _Condition, bool _ClipContent, bool _Active, string _Text, UIStyle _Style, Action _Action, KeyCode _HotKey, UIButtonHoverModificator _Hover = null)
	{
		return Create(_Parent, _ID, _Rect, _Condition, _ClipContent, _Active, _Text, null, _Style, _Action, _HotKey, _Hover);
	}

	/// <summary>
	/// A button whose content is made by _CreateContent inside it.
	/// </summary>
	public static UIButton Create(UINode _Parent, string _ID, Rect _Rect, bool _Condition, bool _ClipContent, bool _Active, string _Text, Action<UINode> _CreateContent, UIStyle _Style, Action _Action, UIButtonHoverModificator _Hover = null)
	{
		return Create(_Parent, _ID, _Rect, _Condition, _ClipContent, _Active, _Text, _CreateContent, _Style, _Action, KeyCode.None, _Hover);
	}

	private static UIButton Create(UINode _Parent, string _ID, Rect _Rect, bool _Condition, bool _ClipContent, bool _Active, string _Text, Action<UINode> _CreateContent, UIStyle _Style, Action _Action, KeyCode _HotKey, UIButtonHoverModificator _Hover)
	{
		UIButton button = UITools.CreateObject<UIButton>(_Parent, _ID);
		button.Create(_Rect, _Text, _Style, _Action, _Hover);
		button.Condition	= _Condition;
		button.State		= _Active ? UIStyleStateType.Active : UIStyleStateType.Normal;
		button.m_HotKey		= _HotKey;
		button.EnableAttribute(UIAttributeClipping.ID, _ClipContent);
		if (_CreateContent != null)
			_CreateContent(button);
		return button;
	}

	protected void Create(Rect _Rect, string _Text, UIStyle _Style, Action _Action, UIButtonHoverModificator _Hover)
	{
		Create(_Rect);
		Text		= _Text;
		Style		= _Style;
		m_Action	= _Action;
		m_Hover		= _Hover;
		InvalidateSupportEvents();
	}
	#endregion

	#region Events
	protected override void DoAwake()
	{
		base.DoAwake();
		TouchUp		= OnClick;
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		switch (_Event.Type)
		{
			case UIEventType.TouchDown:
				if (RectInLCS.Contains(_Event.GetLocalPosition(transform)))
				{
					UseEvent(_Event);
					m_Pressed			= true;
					m_ColorBeforePress	= Color;
					if (m_Hover != null)
						Color			= Color * m_Hover.PressedColor;
					if (TouchDown != null)
						TouchDown(_Event);
				}
				break;
			case UIEventType.TouchUp:
				if (m_Pressed)
				{
					UseEvent(_Event);
					m_Pressed	= false;
					Color		= m_ColorBeforePress;
					if (TouchUp != null)
						TouchUp(_Event);
				}
				break;
			case UIEventType.Input:
				if (_Event.KeyCode == m_HotKey && Condition)
				{
					UseEvent(_Event);
					Click();
				}
				break;
		}
		base.OnProcessEvent(_Event);
	}

	private void OnClick(UIEvent _Event)
	{
		if (Condition && RectInLCS.Contains(_Event.GetLocalPosition(transform)))
			Click();
	}

	/// <summary>
	/// Runs the button's action.
	/// </summary>
	protected void Click()
	{
		if (m_Action != null)
			m_Action();
	}
	#endregion
}
