using System;
using UnityEngine;

/// <summary>
/// Content of a notification dialog, built top to bottom in its rect: a coloured banner with the title, the
/// texts, the inner content and the buttons. A subclass gives the builder of each part (none: the part is left
/// out); a part's builder gets the rect left below the parts above and returns the rect it used. The node's
/// height then fits what was built. m_Close closes the dialog.
/// </summary>
public class UIDialogNotificationContent : UINode
{
	#region Variables
	public enum BannerColor
	{
		Green,
		Cyan,
		Red,
	}

	protected const float	BUTTON_WIDTH = 260f;
	protected const float	BANNER_HEIGHT = 60f;
	private const float		BUTTON_HEIGHT = 70f;
	private const float		GAP = 20f;
	protected Action		m_Close;
	#endregion

	#region Parts
	protected virtual Action<Rect>		CreateBannerNode { get { return null; } }
	protected virtual Func<Rect, Rect>	CreateTextsNode { get { return null; } }
	protected virtual Func<Rect, Rect>	CreateInnerContentNode { get { return null; } }
	protected virtual Func<Rect, Rect>	CreateButtonsNode { get { return null; } }
	#endregion

	#region Creation
	protected void Create(Rect _Rect, Action _Close)
	{
		Create(_Rect);
		m_Close = _Close;
		float y = 0f;
		if (CreateBannerNode != null)
		{
			CreateBannerNode(new Rect(0f, 0f, _Rect.width, BANNER_HEIGHT));
			y = BANNER_HEIGHT;
		}
		foreach (Func<Rect, Rect> part in new[] { CreateTextsNode, CreateInnerContentNode, CreateButtonsNode })
		{
			if (part != null)
				y = part(new Rect(0f, y, _Rect.width, Mathf.Max(0f, _Rect.height - y))).yMax;
		}
		Rect = new Rect(_Rect.x, _Rect.y, _Rect.width, y);
	}

	/// <summary>
	/// The banner of the given colour with the title on it.
	/// </summary>
	protected UINode CreateBanner(UINode _Parent, Rect _Rect, BannerColor _Color, string _Title)
	{
		UIImage banner = UIImage.Create(_Parent, "banner", _Rect, UIRender.GetStyle("dialog_banner_" + _Color.ToString().ToLowerInvariant()));
		UIText.Create(banner, "banner_title", banner.RectInLCS, _Title, UIRender.GetStyle("dialog_banner_title"));
		return banner;
	}

	/// <summary>
	/// A row of buttons centred in the rect; a button runs its delegate, then closes unless it stays open on press.
	/// </summary>
	protected Rect CreateButtons(UINode _Parent, Rect _Rect, UIContentButton[] _Buttons)
	{
		float width = _Buttons.Length * BUTTON_WIDTH + (_Buttons.Length - 1) * GAP;
		float x = _Rect.x + (_Rect.width - width) * 0.5f;
		for (int i = 0; i < _Buttons.Length; i++)
		{
			UIContentButton button = _Buttons[i];
			UIButton.Create(_Parent, "button_" + i, new Rect(x + i * (BUTTON_WIDTH + GAP), _Rect.y + GAP, BUTTON_WIDTH, BUTTON_HEIGHT), true, false, false, button.Text, button.Type.ToStyle(), () =>
			{
				if (button.Delegate != null)
					button.Delegate();
				if (!button.DontCloseOnPress && m_Close != null)
					m_Close();
			}, button.HotKey);
		}
		return new Rect(_Rect.x, _Rect.y, _Rect.width, BUTTON_HEIGHT + 2 * GAP);
	}
	#endregion
}
