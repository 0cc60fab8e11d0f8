using UnityEngine;

/// <summary>
/// An image of a notification on a gradient background: as the notification appears the image fades between its two
/// colours and slides into place from a shift (a part of its size) over the given time.
/// </summary>
public class UINotificationImage : UINode
{
	#region Variables
	private UIImage m_Image;
	private Rect m_ImageRect;
	private Color m_ImageFrom;
	private Color m_ImageTo;
	private Vector2 m_Shift;
	private float m_Duration;
	private bool m_AnimateColor;
	private bool m_AnimateLocation;
	private float m_Time;
	#endregion

	public static UINotificationImage Create(UINode _Parent, string _ID, Rect _Rect, UIStyle _Style, Rect _BackgroundRect, Color _ImageFrom, Color _ImageTo, Color _BackgroundTop, Color _BackgroundBottom, Color _Shadow, Vector2 _Shift, float _Duration, bool animateColor = true, bool animateLocation = true)
	{
		UINotificationImage node = UITools.CreateObject<UINotificationImage>(_Parent, _ID);
		node.Create(_Rect);
		UIImage background = UIImage.Create(node, "background", new Rect(_BackgroundRect.x - _Rect.x, _BackgroundRect.y - _Rect.y, _BackgroundRect.width, _BackgroundRect.height), UIRender.GetStyle("white_pattern"));
		background.Color = _BackgroundTop;
		background.IgnoreEvents = true;
		node.m_ImageRect = node.RectInLCS;
		node.m_Image = UIImage.Create(node, "image", node.m_ImageRect, _Style);
		node.m_Image.IgnoreEvents = true;
		node.m_ImageFrom = _ImageFrom;
		node.m_ImageTo = _ImageTo;
		node.m_Shift = _Shift;
		node.m_Duration = _Duration;
		node.m_AnimateColor = animateColor;
		node.m_AnimateLocation = animateLocation;
		node.Animate();
		return node;
	}

	private void Update()
	{
		m_Time += Time.deltaTime;
		Animate();
	}

	private void Animate()
	{
		float t = m_Duration <= 0f ? 1f : Mathf.Clamp01(m_Time / m_Duration);
		m_Image.Color = m_AnimateColor ? Color.Lerp(m_ImageFrom, m_ImageTo, t) : m_ImageTo;
		Vector2 shift = m_AnimateLocation ? new Vector2(m_Shift.x * m_ImageRect.width, m_Shift.y * m_ImageRect.height) * (1f - t) : Vector2.zero;
		m_Image.Offset = m_ImageRect.position + shift;
	}
}
