/*
 * Shows a horizontally centered notification that sizes itself to its content, fades and slides
 * in, stays for a set lifetime, then fades out and removes itself. The static Create builds the
 * node. The private Create then applies the style, lays out the arrow, background, icon, close
 * button, content and control containers from the maximum size, and runs the modificators that
 * fill the content. Finally it calls Resize, which shrinks the frame to the active content within
 * the min and max sizes. Notify and Close both stop running coroutines before starting their own,
 * so only one routine drives alpha and offset at a time, and both routines end in Remove. The
 * Return callback runs when the object is destroyed.
 */
using UnityEngine;

public class UINotificationModal : UINotification
{
	private UINode m_Arrow;

	private UINode m_ButtonClose;

	private UINode m_Background;

	/// <summary>
	/// Resize clamps the measured content size between these two bounds; m_MinSize.height also
	/// fixes the control container's height.
	/// </summary>
	private UISize m_MinSize;

	private UISize m_MaxSize;

	private NotificationStyle m_Style;

	private float m_LifeTime;

	private UIAttributeColor m_Color;

	private AnimationCurve m_Curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	public System.Action Return
	{
		get;
		set;
	}

	public override Rect IconRect => new Rect(0f, 0f, IconWidth, IconWidth);

	public override Rect ContentRect => ContentContainer.RectInLCS;

	/// <summary>
	/// Button area inside the control container: x of 15, width ControlWidth minus 15, height 60,
	/// and y at the container height minus 90.
	/// </summary>
	public override Rect ControlRect => new Rect(15f, ControlContainerRect.height - 90f, ControlWidth - 15f, 60f);

	/// <summary>
	/// Built on each read from the named shared style, with the text anchored middle-left;
	/// TextStyle below does the same.
	/// </summary>
	public override UIStyle TitleStyle
	{
		get
		{
			UIStyle baseStyle = UIRender.GetStyle("dialog_game_notification_center_title");
			return new UIStyle(baseStyle)
			{
				Alignment = TextAnchor.MiddleLeft
			};
		}
	}

	public override UIStyle TextStyle
	{
		get
		{
			UIStyle baseStyle = UIRender.GetStyle("dialog_game_notification_center_text");
			return new UIStyle(baseStyle)
			{
				Alignment = TextAnchor.MiddleLeft
			};
		}
	}

	public override UIStyle ButtonAcceptStyle => UIRender.GetStyle("dialog_game_notification_accept_button");

	public override UIStyle ButtonDeclineStyle => UIRender.GetStyle("dialog_game_notification_decline_button");

	public override UIStyle ButtonDisabledStyle => UIRender.GetStyle("events_box_decline_disable_button");

	private Rect ArrowRect => new Rect(RectInLCS.x + IconWidth - 25f, RectInLCS.y, 40f, RectInLCS.height);

	private Rect BackgroundRect => new Rect(RectInLCS.x + IconWidth + 15f, RectInLCS.y, RectInLCS.width - IconWidth + 25f, RectInLCS.height);

	private Rect CloseButtonRect => new Rect(RectInLCS.x, RectInLCS.y, RectInLCS.width + 40f, RectInLCS.height);

	protected override Rect IconContainerRect => new Rect(RectInLCS.x, RectInLCS.y + RectInLCS.height - IconWidth, IconWidth, IconWidth);

	protected override Rect ContentContainerRect
	{
		get
		{
			// Starts 15 past the icon and leaves room for the control column; the offset's Add is
			// applied here, and Resize calls Remove with the same offset when it sets Rect.
			return ContentContainerOffset.Add(new Rect(RectInLCS.x + IconWidth + 15f, RectInLCS.y, RectInLCS.width - IconWidth - ControlWidth, RectInLCS.height));
		}
	}

	protected override Rect ControlContainerRect => new Rect(RectInLCS.x + RectInLCS.width - ControlWidth + 15f, RectInLCS.height - m_MinSize.height, ControlWidth, m_MinSize.height);

	private RectOffs ContentContainerOffset => new RectOffs(0f, 0f, 6f, -12f);

	/// <summary>
	/// 120 with an icon and 0 without, so the icon column drops out of every width sum;
	/// ControlWidth does the same with 170.
	/// </summary>
	private float IconWidth => (!HasIcon) ? 0 : 120;

	private float ControlWidth => (!HasControl) ? 0 : 170;

	/// <summary>
	/// The getter reports activeInHierarchy, which is false while any parent is inactive; the
	/// setter compares activeSelf and calls SetActive only on a change.
	/// </summary>
	private bool NotificationActive
	{
		get
		{
			return base.gameObject.activeInHierarchy;
		}
		set
		{
			if (base.gameObject.activeSelf ^ value)
			{
				base.gameObject.SetActive(value);
			}
		}
	}

	private float NotificationAlpha
	{
		get
		{
			return m_Color.Alpha;
		}
		set
		{
			m_Color.Alpha = value;
		}
	}

	/// <summary>
	/// Stored as the negated Offset.y, so Notify's value of RectInLCS.height leaves Offset.y at
	/// minus the height.
	/// </summary>
	private float NotificationPosition
	{
		get
		{
			return 0f - Offset.y;
		}
		set
		{
			Offset = new Vector2(Offset.x, 0f - value);
		}
	}

	private float NotificationDelay => 0.15f;

	private float NotificationDuration => 0.3f;

	protected override void DoDestroy()
	{
		base.DoDestroy();
		if (Return != null)
		{
			Return();
		}
	}

	public override void Notify()
	{
		// Starts hidden and displaced by the full frame height, so the first animation slides in
		// from there.
		NotificationAlpha = 0f;
		NotificationPosition = RectInLCS.height;
		NotificationActive = true;
		// Stops any earlier Notify or Close routine and its nested animation, so two routines
		// never fight over alpha and position or both call Remove; Close fades out from wherever
		// values currently are.
		StopAllCoroutines();
		StartCoroutine(NotifyRoutine());
	}

	public override void Close()
	{
		StopAllCoroutines();
		StartCoroutine(CloseRoutine());
	}

	public void Remove(bool _Immediate = false)
	{
		base.Remove(-1f);
	}

	public static UINotificationModal Create(UINode _Parent, UISize _MinSize, UISize _MaxSize, NotificationStyle _Style, float _LifeTime, params System.Action<UINotification>[] _Modificators)
	{
		UINotificationModal notification = UITools.CreateObject<UINotificationModal>(_Parent, "notification_modal");
		notification.Create(_MinSize, _MaxSize, _Style, _LifeTime, _Modificators);
		return notification;
	}

	private void Create(UISize _MinSize, UISize _MaxSize, NotificationStyle _Style, float _LifeTime, System.Action<UINotification>[] _Modificators)
	{
		m_MinSize = _MinSize;
		m_MaxSize = _MaxSize;
		m_LifeTime = _LifeTime;
		// Runs before any size is computed, because the rect below and every child rect read
		// IconWidth and ControlWidth.
		ApplyStyle(_Style);
		// Centers the widest possible frame: with a camera width of 1280, a max width of 600, an
		// icon and controls, the width is 600+120+170 = 890 and x is (1280-890)/2 = 195.
		base.Create(new Rect((UICamera.width - m_MaxSize.width - IconWidth - ControlWidth) / 2f, 0f, m_MaxSize.width + IconWidth + ControlWidth, m_MaxSize.height));
		EnableAttribute(m_Color = new UIAttributeColor(this));
		CreateArrow();
		CreateBackground();
		CreateIconContainer();
		CreateCloseButton();
		CreateContentContainer();
		CreateControlContainer();
		NotificationActive = false;
		ApplyModificators(_Modificators);
		Resize();
	}

	private void Resize()
	{
		// The first pass positions the content children inside the max-size content rect so that
		// their bounds can be measured.
		UINotificationUtility.StackContent(this);
		bool hasActiveContent = false;
		Vector2 contentMin = new Vector2(float.MaxValue, float.MaxValue);
		Vector2 contentMax = new Vector2(float.MinValue, float.MinValue);
		foreach (UINode child in base.ContentContainer.GetChilds())
		{
			if (child.IsActiveSelf)
			{
				hasActiveContent = true;
				contentMin = Vector2.Min(contentMin, child.Rect.min);
				contentMax = Vector2.Max(contentMax, child.Rect.max);
			}
		}
		// With no active content, the frame keeps its max-size rect.
		if (!hasActiveContent)
		{
			return;
		}
		// Example: content bounds of 400x50 with a min of 300x80 and a max of 600x200 give 400x80.
		float width = Mathf.Clamp(contentMax.x - contentMin.x, m_MinSize.width, m_MaxSize.width);
		float height = Mathf.Clamp(contentMax.y - contentMin.y, m_MinSize.height, m_MaxSize.height);
		Rect = ContentContainerOffset.Remove(new Rect((UICamera.width - width - IconWidth - ControlWidth) / 2f, 0f, width + IconWidth + ControlWidth, height));
		if (m_Arrow.IsNotNULL())
		{
			m_Arrow.Rect = ArrowRect;
		}
		if (m_ButtonClose.IsNotNULL())
		{
			m_ButtonClose.Rect = CloseButtonRect;
		}
		if (m_Background.IsNotNULL())
		{
			m_Background.Rect = BackgroundRect;
		}
		if (base.IconContainer.IsNotNULL())
		{
			base.IconContainer.Rect = IconContainerRect;
		}
		if (base.ContentContainer.IsNotNULL())
		{
			base.ContentContainer.Rect = ContentContainerRect;
		}
		if (base.ControlContainer.IsNotNULL())
		{
			base.ControlContainer.Rect = ControlContainerRect;
		}
		// The second pass re-centers the content inside the new, smaller content rect.
		UINotificationUtility.StackContent(this);
	}

	private void CreateArrow()
	{
		m_Arrow = UIImage.Create(this, "arrow", ArrowRect, (!HasIcon) ? UIRender.GetStyle("dialog_game_notification_thumb_none") : UIRender.GetStyle("dialog_game_notification_thumb_arrow"));
	}

	private void CreateCloseButton()
	{
		// Spans the whole frame plus 40 in width, with no text or style, so clicking anywhere on
		// it calls Close.
		m_ButtonClose = UIButton.Create(this, "button_close", CloseButtonRect, string.Empty, null, Close);
	}

	private void CreateBackground()
	{
		m_Background = UIImage.Create(this, "background", BackgroundRect, UIRender.GetStyle("dialog_game_notification_background"));
	}

	private System.Collections.IEnumerator NotifyRoutine()
	{
		yield return StartCoroutine(AnimationRoutine(1f, -10f));
		yield return new WaitForSeconds(m_LifeTime);
		yield return StartCoroutine(AnimationRoutine(0f, RectInLCS.height));
		yield return new WaitForSeconds(NotificationDelay);
		Remove();
	}

	private System.Collections.IEnumerator CloseRoutine()
	{
		yield return StartCoroutine(AnimationRoutine(0f, RectInLCS.height));
		yield return new WaitForSeconds(NotificationDelay);
		Remove();
	}

	private System.Collections.IEnumerator AnimationRoutine(float _TargetAlpha, float _TargetPosition)
	{
		float sourceAlpha = NotificationAlpha;
		float sourcePosition = NotificationPosition;
		float time = 0f;
		while (time < 1f)
		{
			// Progress grows by deltaTime/0.3 each frame; at 60 fps that is about 0.056, so the
			// loop runs for about 18 frames.
			time += Time.deltaTime / NotificationDuration;
			float t = m_Curve.Evaluate(time);
			NotificationAlpha = Mathf.LerpUnclamped(sourceAlpha, _TargetAlpha, t);
			NotificationPosition = Mathf.LerpUnclamped(sourcePosition, _TargetPosition, t);
			yield return null;
		}
		// Snaps exactly to the targets, since the last step usually leaves time past 1.
		NotificationAlpha = _TargetAlpha;
		NotificationPosition = _TargetPosition;
	}
}
