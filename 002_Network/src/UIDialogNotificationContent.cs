using System;
using UnityEngine;

/// <summary>
/// Content of a notification dialog, built top to bottom in its rect: a coloured banner with the title, the
/// inner content, the texts (which may read what the inner content made) and the buttons. A subclass gives the
/// builder of each part (none: the part is left out); a part's builder gets the rect left below the parts above and returns the rect it used. The node's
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
	private const float		ICON_SIZE = 128f;
	protected Action		m_Close;
	private Action<Rect>		m_Banner;
	private Func<Rect, Rect>	m_Texts;
	private Func<Rect, Rect>	m_Inner;
	private Func<Rect, Rect>	m_Buttons;
	#endregion

	#region Parts
	protected virtual Action<Rect>		CreateBannerNode { get { return m_Banner; } }
	protected virtual Func<Rect, Rect>	CreateTextsNode { get { return m_Texts; } }
	protected virtual Func<Rect, Rect>	CreateInnerContentNode { get { return m_Inner; } }
	protected virtual Func<Rect, Rect>	CreateButtonsNode { get { return m_Buttons; } }
	#endregion

	#region Creation
	/// <summary>
	/// A notification of one thing: the banner with the title, the subtitle, the thing's name (upper-cased if asked)
	/// and text, its icon (in a frame if asked) with the flag of the game it belongs to, then the button and an
	/// optional second one; _Close (if any) runs after a button.
	/// </summary>
	public static UIDialogNotificationContent Create(UINode _Parent, Rect _Rect, string _Title, string _Subtitle, string _Name, bool _UpperName, string _Text, BannerColor _Color, UIStyle _Icon, string _Button, Action _Action, string _SecondButton, Action _SecondAction, Action _Close, string _FlagText, UIStyle _FlagIcon, bool _IconFrame)
	{
		UIDialogNotificationContent content = UITools.CreateObject<UIDialogNotificationContent>(_Parent, "content");
		content.m_Banner = r => content.CreateBanner(content, r, _Color, _Title);
		content.m_Texts = r =>
		{
			float y = r.y + GAP;
			foreach (string text in new[] { _Subtitle, _UpperName && _Name != null ? _Name.ToUpperInvariant() : _Name, _Text })
			{
				if (string.IsNullOrEmpty(text))
					continue;
				UIStyle style = UIRender.GetStyle("dialog_modal_text");
				float height = style.CalcScreenHeight(text, r.width - 2 * GAP);
				UIText.Create(content, "text", new Rect(r.x + GAP, y, r.width - 2 * GAP, height), text, style);
				y += height;
			}
			return Rect.MinMaxRect(r.x, r.y, r.xMax, y);
		};
		content.m_Inner = r =>
		{
			Rect icon = new Rect(r.x + (r.width - ICON_SIZE) * 0.5f, r.y + GAP, ICON_SIZE, ICON_SIZE);
			UIImage.Create(content, "icon", icon, _Icon);
			if (_IconFrame)
				UIUtils.CreateInnerFrame(content, icon);
			float y = icon.yMax;
			if (_FlagText != null)
			{
				UIImage.Create(content, "flag_icon", new Rect(r.x + GAP, y + GAP, BANNER_HEIGHT, BANNER_HEIGHT), _FlagIcon);
				UIText.Create(content, "flag_text", new Rect(r.x + GAP + BANNER_HEIGHT, y + GAP, r.width - 2 * GAP - BANNER_HEIGHT, BANNER_HEIGHT), _FlagText, UIRender.GetStyle("dialog_modal_text"));
				y += GAP + BANNER_HEIGHT;
			}
			return Rect.MinMaxRect(r.x, r.y, r.xMax, y);
		};
		content.m_Buttons = r =>
		{
			UIContentButton first = new UIContentButton() { Text = _Button, Delegate = _Action };
			if (_SecondButton == null)
				return content.CreateButtons(content, r, new[] { first });
			return content.CreateButtons(content, r, new[] { first, new UIContentButton() { Text = _SecondButton, Delegate = _SecondAction } });
		};
		content.Create(_Rect, _Close);
		return content;
	}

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
		foreach (Func<Rect, Rect> part in new[] { CreateInnerContentNode, CreateTextsNode, CreateButtonsNode })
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
