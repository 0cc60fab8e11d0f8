using UnityEngine;

/// <summary>
/// The "processing" overlay over the screen while a request runs: it keeps touches from what is below.
/// </summary>
public class UIProcessing : UINode
{
	private static UIProcessing s_Instance;

	public override UIEventType SupportEvents
	{
		get { return base.SupportEvents | UIEventType.TouchDown | UIEventType.TouchMove | UIEventType.TouchUp; }
	}

	/// <summary>
	/// Shows the overlay (or keeps the one shown) with the given text.
	/// </summary>
	public static void Instantiate(string _Text = null)
	{
		if (s_Instance == null)
		{
			s_Instance = UITools.CreateObject<UIProcessing>(null, "processing");
			UIRender.RegisterGroup(s_Instance, UICamera.viewPort, UIPriority.Splash);
			UIImage.Create(s_Instance, "background", s_Instance.RectInLCS, UIRender.GetStyle("processing_background"));
			UIText.Create(s_Instance, "text", s_Instance.RectInLCS, string.Empty, UIRender.GetStyle("splash_text"));
		}
		s_Instance.GetComponentInChildren<UIText>().Text = _Text ?? string.Empty;
	}

	public static void DestroyInstance()
	{
		if (s_Instance != null)
			s_Instance.Remove();
		s_Instance = null;
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		UseEvent(_Event);
		base.OnProcessEvent(_Event);
	}
}
