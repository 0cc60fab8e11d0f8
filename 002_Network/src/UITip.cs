using UnityEngine;

/// <summary>
/// A tip over everything: a frame with a title and a text, its pointer at a point of its bottom or top edge. One tip
/// is shown at a time; a touch outside the rect it leaves free (the control that opened it) closes it, and so does
/// the loss of the node it belongs to.
/// </summary>
public class UITip : UINode
{
	public enum TriangleAlign
	{
		Top,
		Bottom
	}

	#region Variables
	private const float TRIANGLE_SIZE = 24f;
	private static UITip s_Instance;
	private Rect m_Free;
	private UINode m_Owner;
	#endregion

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.TouchDown; }
	}

	/// <summary>
	/// Shows the tip in _Rect (screen); _TriangleX is where its pointer points, on the edge _Align names. A style
	/// not given is the tip's own.
	/// </summary>
	public static UITip Instantiate(Rect _Rect, Rect _Free, string _Title, UIStyle _TitleStyle, string _Text, UIStyle _TextStyle, float _TriangleX, TriangleAlign _Align, UINode _Owner)
	{
		DestroyInstance();
		UITip tip = s_Instance = UITools.CreateObject<UITip>(null, "tip");
		UIRender.RegisterGroup(tip, UICamera.viewPort, UIPriority.Dialog);
		tip.m_Free = _Free;
		tip.m_Owner = _Owner;
		UINode frame = UIImage.Create(tip, "tip_frame", _Rect, UIRender.GetStyle("tip_background"));
		UIStyle titleStyle = _TitleStyle ?? UIRender.GetStyle("tip_title");
		float titleHeight = string.IsNullOrEmpty(_Title) ? 0f : titleStyle.CalcScreenHeight(_Title, _Rect.width);
		if (titleHeight > 0f)
			UIText.Create(frame, "tip_title", new Rect(0f, 0f, _Rect.width, titleHeight), _Title, titleStyle);
		UIText.Create(frame, "tip_text", new Rect(0f, titleHeight, _Rect.width, _Rect.height - titleHeight), _Text, _TextStyle ?? UIRender.GetStyle("tip_text"));
		float y = _Align == TriangleAlign.Bottom ? _Rect.height : -TRIANGLE_SIZE;
		UIImage.Create(frame, "tip_triangle", new Rect(_TriangleX - _Rect.x - TRIANGLE_SIZE / 2f, y, TRIANGLE_SIZE, TRIANGLE_SIZE), UIRender.GetStyle(_Align == TriangleAlign.Bottom ? "tip_triangle_bottom" : "tip_triangle_top"));
		return tip;
	}

	/// <summary>
	/// Removes the tip shown, if any.
	/// </summary>
	public static void DestroyInstance()
	{
		if (s_Instance != null)
			s_Instance.Remove();
		s_Instance = null;
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		// The touch is not used: it goes on to what lies under the tip.
		if (_Event.Type == UIEventType.TouchDown && !m_Free.Contains(_Event.Position))
			DestroyInstance();
		base.OnProcessEvent(_Event);
	}

	private void Update()
	{
		// A given owner that was destroyed (a destroyed object equals null, its reference does not).
		if (m_Owner == null && !ReferenceEquals(m_Owner, null))
			DestroyInstance();
	}
}
