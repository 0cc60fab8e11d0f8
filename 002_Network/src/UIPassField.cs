/*
 * A text field that hides what is typed behind asterisks; it is made through the generic
 * UITextField Create.
 */
using UnityEngine;

/// <summary>
/// A text field that shows its text masked.
/// </summary>
public class UIPassField : UITextField
{
	public override string DisplayText
	{
		// Only the length of the text shows: "abc" displays "***", and an empty text shows the
		// placeholder instead.
		get { return Text.Length == 0 ? Placeholder : new string('*', Text.Length); }
	}

	public static UIPassField Create(UINode _Parent, string _ID, Rect _Rect, string _Text, string _Placeholder, UIStyle _Style, int _MaxLength, bool _SingleLine, UIKeyboardType _Keyboard)
	{
		return Create<UIPassField>(_Parent, _ID, _Rect, _Text, _Placeholder, _Style, _MaxLength, _SingleLine, _Keyboard, false);
	}
}
