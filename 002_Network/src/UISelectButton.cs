using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the choice buttons: a button showing one of its states, with a node for its main look and a node for
/// the buttons of all states. Setting CurrentState rebuilds the look and reports the change.
/// </summary>
public abstract class UISelectButton : UIButton
{
	#region Variables
	private int				m_CurrentState;
	private Action<int>		m_StateChanged;
	#endregion

	#region Properties
	protected string						Caption { get; private set; }
	protected List<string>					States { get; private set; }
	protected List<object>					Tags { get; private set; }
	protected UINode						MainButtonNode { get; private set; }
	protected UINode						StateButtonsNode { get; private set; }
	protected Dictionary<int, UIButton>		StatesButtons { get; set; }

	public int CurrentState
	{
		get { return m_CurrentState; }
		set
		{
			m_CurrentState = value;
			CreateMainButton();
			UpdateSize();
			if (m_StateChanged != null)
				m_StateChanged(value);
		}
	}
	#endregion

	#region Creation
	protected void Create(Rect _Rect, string _Caption, List<string> _States, int _CurrentState, UIStyle _Style, Action<int> _StateChanged, UIButtonHoverModificator _HoverModificator, List<object> _Tags)
	{
		Create(_Rect, string.Empty, _Style, OnClick, _HoverModificator);
		Caption				= _Caption;
		States				= _States;
		Tags				= _Tags;
		m_CurrentState		= _CurrentState;
		MainButtonNode		= UINode.Create(this, "main_button", RectInLCS);
		StateButtonsNode	= UINode.Create(this, "state_buttons", RectInLCS);
		CreateMainButton();
		m_StateChanged		= _StateChanged;
	}

	private void OnClick()
	{
		UsedEvent();
		ButtonAction();
	}
	#endregion

	#region Overridable
	protected abstract void CreateMainButton();
	protected abstract void ShowSelectButtons();
	protected abstract void ButtonAction();

	protected virtual void UpdateSize()
	{
	}

	/// <summary>
	/// Called when a tap on the button was used, before its action.
	/// </summary>
	protected virtual void UsedEvent()
	{
	}
	#endregion
}
