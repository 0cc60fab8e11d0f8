using UnityEngine;

/// <summary>
/// Common frames and backgrounds of screens and dialogs.
/// </summary>
public static class UIUtils
{
	public enum EBackroundType
	{
		Main,
	}

	/// <summary>
	/// The screen background of the given kind under all the node's content.
	/// </summary>
	public static UIImage CreateBackground(UINode _Node, EBackroundType _Type)
	{
		return UIImage.Create(_Node, "background", _Node.RectInLCS, UIRender.GetStyle("background_" + _Type.ToString().ToLowerInvariant()), false);
	}

	public static UIImage CreateInnerFrame(UINode _Group, Rect _Rect)
	{
		return UIImage.Create(_Group, "inner_frame", _Rect, UIRender.GetStyle("dialog_inner_frame"), false);
	}

	public static UIImage CreateDialogFrame(UINode _Parent, string _ID, Rect _Rect, UIStyle _Style)
	{
		return UIImage.Create(_Parent, _ID, _Rect, _Style, false);
	}
}
