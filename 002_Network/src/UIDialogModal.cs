using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A modal dialog: a render group over the whole screen at its priority, holding the content its builder makes
/// for the dialog rect. Touches do not reach what is below; a full-screen modal closes on a touch outside its
/// content. Return runs when the dialog goes. A dialog with an ID other than DEFAULT_ID replaces an open one of
/// the same ID.
/// </summary>
public class UIDialogModal : UIDialog
{
	#region Variables
	public const string							DEFAULT_ID = "dialog";
	private static readonly Vector2				DEFAULT_SIZE = new Vector2(700f, 500f);
	private const float							FADE_TIME = 0.2f;
	private static readonly List<UIDialogModal>	s_Open = new List<UIDialogModal>();

	private UINode								m_Content;
	private UINode								m_Holder;
	private BehaviourType						m_Behaviour;
	private bool								m_CloseOnTouchOutside;
	#endregion

	#region Properties
	/// <summary>Runs once when the dialog is removed.</summary>
	public Action Return { get; set; }

	public UINode Content { get { return m_Content; } }

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.TouchDown | UIEventType.TouchMove | UIEventType.TouchUp; }
	}
	#endregion

	#region Creation
	public static UIDialogModal Instantiate(string _ID, Rect _Rect, Func<Rect, UINode> _Create, bool _FullScreenModal, BehaviourType _Behaviour, UIPriority _Priority, UINode _Holder, float _Margin)
	{
		Rect view = UICamera.viewPort;
		// Keeps the dialog on the screen, at least the margin from its edges.
		_Rect.x = Mathf.Clamp(_Rect.x, view.xMin + _Margin, Mathf.Max(view.xMin + _Margin, view.xMax - _Margin - _Rect.width));
		_Rect.y = Mathf.Clamp(_Rect.y, view.yMin + _Margin, Mathf.Max(view.yMin + _Margin, view.yMax - _Margin - _Rect.height));
		return Open(_ID, _Rect, _Create, _FullScreenModal, _Behaviour, _Priority, _Holder, null);
	}

	public static UIDialogModal Instantiate(string _ID, UINode _Holder, UISize _Size, Func<Rect, UINode> _Create, bool _FullScreenModal, Action _Return, UIPriority _Priority, UIStyle _Background, BehaviourType _Behaviour)
	{
		Rect rect = new Rect(UICamera.viewPort.center - new Vector2(_Size.width, _Size.height) * 0.5f, new Vector2(_Size.width, _Size.height));
		UIDialogModal dialog = Open(_ID, rect, _Create, _FullScreenModal, _Behaviour, _Priority, _Holder, _Return);
		if (_Background != null)
			UIImage.Create(dialog, "background", dialog.RectInLCS, _Background, false);
		return dialog;
	}

	public static UIDialogModal Instantiate(string _ID, UINode _Holder, Func<Rect, UINode> _Create, bool _FullScreenModal, Action _Return, BehaviourType _Behaviour)
	{
		return Instantiate(_ID, _Holder, new UISize(DEFAULT_SIZE.x, DEFAULT_SIZE.y), _Create, _FullScreenModal, _Return, UIPriority.Dialog, null, _Behaviour);
	}

	private static UIDialogModal Open(string _ID, Rect _Rect, Func<Rect, UINode> _Create, bool _FullScreenModal, BehaviourType _Behaviour, UIPriority _Priority, UINode _Holder, Action _Return)
	{
		if (_ID != DEFAULT_ID)
		{
			foreach (UIDialogModal open in s_Open.ToArray())
			{
				if (open != null && open.name == _ID)
					open.Remove(false);
			}
		}

		// Without a holder, the dialog belongs to the view shown when it opens.
		if (_Holder == null && _Behaviour == BehaviourType.HideIfHidden && MultiviewManager.HasInstance)
			_Holder = MultiviewManager.instance.GetViewInSlot(MultiviewManager.instance.CurrentSlot);

		UIDialogModal dialog			= UITools.CreateObject<UIDialogModal>(null, _ID);
		UIRender.RegisterGroup(dialog, UICamera.viewPort, _Priority);
		dialog.m_Holder					= _Holder;
		dialog.m_Behaviour				= _Behaviour;
		dialog.m_CloseOnTouchOutside	= _FullScreenModal;
		dialog.Return					= _Return;
		s_Open.Add(dialog);

		UINode content = _Create == null ? null : _Create(_Rect);
		if (content != null)
		{
			UIRender.UnregisterGroup(content);
			content.transform.SetParent(dialog.transform);
			dialog.m_Content = content;
		}
		return dialog;
	}
	#endregion

	#region Removal
	/// <summary>
	/// Removes the dialog, fading it out first when animated.
	/// </summary>
	public void Remove(bool _Animated)
	{
		s_Open.Remove(this);
		if (!_Animated)
		{
			Remove();
			return;
		}
		IgnoreEvents = true;
		StartCoroutine(FadeOut());
	}

	private IEnumerator FadeOut()
	{
		for (float t = 0f; t < FADE_TIME; t += Time.deltaTime)
		{
			Alpha = 1f - t / FADE_TIME;
			yield return null;
		}
		Remove();
	}

	protected override void DoDestroy()
	{
		base.DoDestroy();
		s_Open.Remove(this);
		Action onReturn = Return;
		Return = null;
		if (onReturn != null)
			onReturn();
	}
	#endregion

	#region Events
	private void Update()
	{
		if (m_Behaviour == BehaviourType.HideIfHidden && m_Holder.IsNotNULL() && m_Content.IsNotNULL())
		{
			bool shown = m_Holder.gameObject.activeInHierarchy;
			if (m_Content.IsActiveSelf != shown)
			{
				m_Content.gameObject.SetActive(shown);
				IgnoreEvents = !shown;
			}
		}
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		UseEvent(_Event);
		if (_Event.Type == UIEventType.TouchDown && m_CloseOnTouchOutside && (m_Content.IsNULL() || !m_Content.RectInWCS.Contains(_Event.Position)))
			Remove(false);
		base.OnProcessEvent(_Event);
	}
	#endregion
}
