using System;
using UnityEngine;

/// <summary>
/// A dialog window: a frame with a close button (when a close action is given) around the content its builder
/// makes inside; the window's height follows the content, centred on the rect asked for.
/// </summary>
public class UIWindowFrame : UINode
{
	private const float PADDING = 20f;
	private const float CLOSE_SIZE = 50f;

	public static UIWindowFrame Create(UINode _Parent, string _ID, Rect _Rect, Func<UINode, Rect, Rect> _CreateContent, Action _Close)
	{
		UIWindowFrame frame = UITools.CreateObject<UIWindowFrame>(_Parent, _ID);
		frame.Create(_Rect);
		UIImage.Create(frame, "frame_background", frame.RectInLCS, UIRender.GetStyle("dialog_frame"));
		Rect inner = new Rect(PADDING, PADDING, _Rect.width - 2 * PADDING, _Rect.height - 2 * PADDING);
		Rect content = _CreateContent == null ? inner : _CreateContent(frame, inner);
		float height = content.yMax + PADDING;
		frame.Rect = new Rect(_Rect.x, _Rect.center.y - height * 0.5f, _Rect.width, height);
		foreach (UINode child in frame.GetChilds())
		{
			if (child.name == "frame_background")
				child.Rect = frame.RectInLCS;
		}
		if (_Close != null)
			UIButton.Create(frame, "button_close", new Rect(_Rect.width - CLOSE_SIZE, 0f, CLOSE_SIZE, CLOSE_SIZE), string.Empty, UIRender.GetStyle("dialog_button_close"), _Close);
		return frame;
	}
}
