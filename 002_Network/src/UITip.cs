using UnityEngine;

/// <summary>
/// A tip over the screen: a title and a text in a frame with a pointer at a spot; a touch anywhere closes it.
/// </summary>
public class UITip : UINode
{
	/// <summary>
	/// Which side of the tip the pointer is on.
	/// </summary>
	public enum TriangleAlign
	{
		Top,
		Bottom,
	}

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.TouchDown; }
	}

	/// <summary>
	/// Opens the tip in _Rect with its pointer at _PointerX on the aligned side; the texts and icons given null
	/// are left out. _Source is the area that opened it, _Holder the node it belongs to.
	/// </summary>
	public static UITip Instantiate(Rect _Rect, Rect _Source, string _Title, UIStyle _TitleIcon, string _Text, UIStyle _TextIcon, float _PointerX, TriangleAlign _Align, UINode _Holder)
	{
		UITip tip = UITools.CreateObject<UITip>(null, "tip");
		UIRender.RegisterGroup(tip, UICamera.viewPort, UIPriority.Splash);
		tip.Create(UICamera.viewPort);
		UINode frame = UIImage.Create(tip, "frame", _Rect, UIRender.GetStyle("tip_frame"));
		UIImage.Create(tip, "triangle", new Rect(_PointerX - 12, _Align == TriangleAlign.Bottom ? _Rect.yMax : _Rect.yMin - 16, 24, 16), UIRender.GetStyle("tip_triangle"));
		if (_Title != null)
			UIText.Create(frame, "title", new Rect(0, 0, _Rect.width, 40), _Title, UIRender.GetStyle("tip_title"));
		if (_Text != null)
			UIText.Create(frame, "text", new Rect(0, 40, _Rect.width, _Rect.height - 40), _Text, UIRender.GetStyle("tip_text"));
		return tip;
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		base.OnProcessEvent(_Event);
		Remove();
		UseEvent(_Event);
	}
}
