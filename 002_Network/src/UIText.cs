using UnityEngine;

/// <summary>
/// A node showing a text in a style.
/// </summary>
public class UIText : UINode
{
	#region Properties
	public string		Text { get; set; }
	public UIStyle		Style { get; set; }
	#endregion

	public static UIText Create(UINode _Parent, string _ID, Rect _Rect, string _Text, UIStyle _Style, bool _Append = true, string _Tooltip = null)
	{
		UIText text = UITools.CreateObject<UIText>(_Parent, _ID, _Append);
		text.Create(_Rect);
		text.Text	= _Text;
		text.Style	= _Style;
		return text;
	}
}
