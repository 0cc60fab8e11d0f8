using System;
using UnityEngine;

/// <summary>
/// A button showing a picture (an icon fetched into the atlas) with a hover picture over it while it is pressed.
/// </summary>
public class UIWebButton : UIButton
{
	public static UIWebButton Create(UINode _Parent, string _ID, Rect _Rect, UIStyle _Style, UIStyle _HoverStyle, bool _Condition, Action _Action, UIButtonHoverModificator _Hover)
	{
		UIWebButton button = UITools.CreateObject<UIWebButton>(_Parent, _ID);
		button.Create(_Rect, null, _Style, _Action, _Hover);
		button.Condition = _Condition;
		UIImage hover = UIImage.Create(button, "hover", button.RectInLCS, _HoverStyle);
		hover.IgnoreEvents = true;
		hover.gameObject.SetActive(false);
		Action<UIEvent> release = button.TouchUp;
		button.TouchDown = _Event => hover.gameObject.SetActive(true);
		button.TouchUp = _Event =>
		{
			hover.gameObject.SetActive(false);
			release(_Event);
		};
		return button;
	}
}
