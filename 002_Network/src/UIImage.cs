/*
 * A node that shows a style in one of its states; the two shorter Create overloads fill in the
 * Normal state or appending and pass on to the full one, which makes the object, sets its rect,
 * then style and state.
 */
using UnityEngine;

/// <summary>
/// A node showing a style's sprite in one of its states.
/// </summary>
public class UIImage : UINode
{
	#region Properties
	public UIStyle				Style { get; set; }
	public UIStyleStateType		State { get; set; }
	#endregion

	#region Creation
	public static UIImage Create(UINode _Parent, string _ID, Rect _Rect, UIStyle _Style, bool _Append = true)
	{
		// The full overload takes the state before _Append and the style last, so the arguments
		// are reordered here.
		return Create(_Parent, _ID, _Rect, UIStyleStateType.Normal, _Append, _Style);
	}

	public static UIImage Create(UINode _Parent, string _ID, Rect _Rect, UIStyleStateType _State, UIStyle _Style)
	{
		return Create(_Parent, _ID, _Rect, _State, true, _Style);
	}

	public static UIImage Create(UINode _Parent, string _ID, Rect _Rect, UIStyleStateType _State, bool _Append, UIStyle _Style)
	{
		UIImage image = UITools.CreateObject<UIImage>(_Parent, _ID, _Append);
		image.Create(_Rect);
		image.Style = _Style;
		image.State = _State;
		return image;
	}
	#endregion
}
