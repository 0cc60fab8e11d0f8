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

	/// <summary>Height of a content button.</summary>
	public const float	HEIGHT = 70f;

	/// <summary>
	/// The rect of a button of the standard height, centred in the rect given.
	/// </summary>
	public static Rect GetButtonRect(Rect _Rect)
	{
		return new Rect(_Rect.x, _Rect.center.y - HEIGHT * 0.5f, _Rect.width, HEIGHT);
	}
}
