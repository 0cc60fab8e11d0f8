using UnityEngine;

/// <summary>
/// A text field for a password.
/// </summary>
public class UIPassField : UITextField
{
	public static UIPassField Create(UINode _Parent, string _ID, Rect _Rect, string _Text, string _Placeholder, UIStyle _Style, int _MaxLength, bool _SingleLine, UIKeyboardType _Keyboard)
	{
		return Create<UIPassField>(_Parent, _ID, _Rect, _Text, _Placeholder, _Style, _MaxLength, _SingleLine, _Keyboard, false);
	}
}
