using System;
using UnityEngine;

/// <summary>
/// Description of a button of a dialog's content: text, kind, action, hot key.
/// </summary>
public class UIContentButton
{
	public enum ButtonType
	{
		Neutral,
		Positive,
		Negative,
		PositiveRadial,
		AttentionRadial,
	}

	public string		Text;
	public ButtonType	Type = ButtonType.Neutral;
	public Action		Delegate;
	/// <summary>The dialog stays open when the button is pressed.</summary>
	public bool			DontCloseOnPress;
	public KeyCode		HotKey = KeyCode.None;
}
