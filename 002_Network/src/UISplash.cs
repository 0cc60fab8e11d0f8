using System;
using UnityEngine;

/// <summary>
/// The loading splash over everything below it: a text and a progress that moves toward the top of the range
/// set last. One splash at a time (the program's splash is UISplashBeast with its skin).
/// </summary>
public abstract class UISplash : UINode
{
	#region Variables
	private const float		COMPLETE_TIME = 0.3f;
	private static UISplash	s_Instance;

	protected float			m_Progress;
	private float			m_From;
	private float			m_To;
	private float			m_Duration;
	private float			m_Elapsed;
	private Action			m_OnComplete;
	private UISkin			m_Skin;
	private UIText			m_Text;
	#endregion

	#region Properties
	/// <summary>Resources path of the splash skin under Skins/.</summary>
	protected abstract string SkinPath { get; }

	protected UISkin Skin
	{
		get
		{
			if (m_Skin == null)
				m_Skin = Resources.Load<UISkin>("Skins/" + SkinPath);
			return m_Skin;
		}
	}

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.TouchDown | UIEventType.TouchMove | UIEventType.TouchUp; }
	}
	#endregion

	#region Static
	/// <summary>
	/// Shows the splash (or keeps the one shown) with the given text.
	/// </summary>
	public static void Instantiate(string _Text = null)
	{
		if (s_Instance == null)
		{
			s_Instance = UITools.CreateObject<UISplashBeast>(null, "splash");
			UIRender.RegisterGroup(s_Instance, UICamera.viewPort, UIPriority.Splash);
			s_Instance.CreateView();
		}
		s_Instance.m_Text.Text = _Text ?? string.Empty;
	}

	/// <summary>
	/// Moves the progress from where it is (or from _From when given) to _To over _Duration seconds.
	/// </summary>
	public static void SetProgressRange(float _To, float _Duration, float _From = -1f)
	{
		if (s_Instance == null)
			return;
		if (_From >= 0f)
			s_Instance.m_Progress = _From;
		s_Instance.m_From		= s_Instance.m_Progress;
		s_Instance.m_To			= _To;
		s_Instance.m_Duration	= _Duration;
		s_Instance.m_Elapsed	= 0f;
	}

	public static void DestroyInstance()
	{
		DestroyInstance(false, null);
	}

	/// <summary>
	/// Removes the splash; with _Complete the progress first fills up. The callback runs once it is gone.
	/// </summary>
	public static void DestroyInstance(bool _Complete, Action _Callback)
	{
		if (s_Instance == null)
		{
			if (_Callback != null)
				_Callback();
			return;
		}
		s_Instance.m_OnComplete = _Callback;
		if (_Complete)
			SetProgressRange(1f, COMPLETE_TIME);
		else
			s_Instance.Finish();
	}

	/// <summary>
	/// Removes the splash at once, without its callback.
	/// </summary>
	public static void HardRemove()
	{
		if (s_Instance == null)
			return;
		UISplash splash = s_Instance;
		s_Instance = null;
		splash.m_OnComplete = null;
		splash.Remove();
	}
	#endregion

	#region View
	protected virtual void CreateView()
	{
		m_Text = UIText.Create(this, "text", new Rect(0f, RectInLCS.height - 60f, RectInLCS.width, 40f), string.Empty, UIRender.GetStyle("splash_text"));
	}

	private void Update()
	{
		DoUpdate();
		// Removed after the frame that shows the full progress.
		if (m_OnComplete != null && m_Progress >= 1f)
			Finish();
	}

	protected virtual void DoUpdate()
	{
		if (m_Duration <= 0f || m_Elapsed >= m_Duration)
		{
			m_Progress = m_Duration <= 0f ? m_To : m_Progress;
		}
		else
		{
			m_Elapsed	+= Time.deltaTime;
			m_Progress	= Mathf.Lerp(m_From, m_To, m_Elapsed / m_Duration);
		}
	}

	private void Finish()
	{
		Action callback = m_OnComplete;
		m_OnComplete = null;
		if (s_Instance == this)
			s_Instance = null;
		Remove();
		if (callback != null)
			callback();
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		UseEvent(_Event);
		base.OnProcessEvent(_Event);
	}
	#endregion
}
