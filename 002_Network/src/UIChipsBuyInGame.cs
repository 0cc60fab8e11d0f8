/*
 * Shows the in-game buy-in dialog. A slider picks an amount between the table's minimum buy-in and
 * the lower of the player's balance and the table's maximum, an optional toggle sets auto-rebuy,
 * and the confirm button reports both values through the success callback. The static Create makes
 * the object, and the instance Create stores the callbacks, table data and balance before handing
 * the rect and close action to the base, which builds the dialog from the node properties
 * overridden here. m_Succeded links the confirm path to DoDestroy, so the fail callback runs only
 * when the dialog goes away without a confirmed amount.
 */
using UnityEngine;
using System;

public class UIChipsBuyInGame : UIChipsTransferBase
{
	private TableInfo m_Info;
	private Action<long, bool> m_Success;
	private Action m_Fail;
	private bool m_AutoRebuyEnabled;
	/// <summary>
	/// Set by the confirm button; DoDestroy reads it to decide whether m_Fail runs.
	/// </summary>
	private bool m_Succeded;
	private double m_Balance;

	public static UIChipsBuyInGame Create(UINode _Group, string _ID, Rect _Rect, Action _Close, Action<long, bool> _Success, Action _Fail, TableInfo _Info, double _Balance, bool _AutoRebuyEnabled)
	{
		UIChipsBuyInGame result = UITools.CreateObject<UIChipsBuyInGame>(_Group, _ID);
		result.Create(_Rect, _Close, _Success, _Fail, _Info, _Balance, _AutoRebuyEnabled);
		return result;
	}

	/// <summary>
	/// False when there is no A/B test data or its threshold is HIDE. It decides whether the
	/// auto-rebuy row is built, and it also sets the height and offsets of the text block.
	/// </summary>
	private bool ShowAutoRebuy
	{
		get { return Account.instance.ABTest != null && Account.instance.ABTest.AutorebuyThreshold != ABTest.AutoRebuyThreshold.HIDE; }
	}

	protected override Action<Rect> CreateBannerNode
	{
		get
		{
			return delegate(Rect _Rect)
			{
				CreateBanner(this, _Rect, UIDialogNotificationContent.BannerColor.Green, Language.Get("DIALOG_CHIPS_BUYINGAME_TITLE"));
			};
		}
	}

	protected override Func<Rect, Rect> CreateInnerContentNode { get { return CreateInnerFrame; } }
	protected override Func<Rect, Rect> CreateTextsNode { get { return CreateTexts; } }
	protected override Func<Rect, Rect> CreateButtonsNode
	{
		get
		{
			return delegate(Rect _Rect)
			{
				return CreateButtons(this, _Rect, GetButtons());
			};
		}
	}

	protected override double GetMin()
	{
		return m_Info.Buyin.MinBuyin;
	}

	/// <summary>
	/// The cast truncates to whole chips, e.g. a balance of 1234.7 with a 5000 max buy-in gives
	/// 1234.
	/// </summary>
	protected override double GetMax()
	{
		return (long)Math.Min(m_Balance, m_Info.Buyin.MaxBuyin);
	}

	protected override double GetBalance()
	{
		return m_Balance;
	}

	protected override void CreateSlider(UINode _Group, Rect _Rect)
	{
		long min = (long)GetMin();
		long max = (long)GetMax();
		// With no previous buy-in the handle starts midway, e.g. min 100 and max 500 give 300.
		// Otherwise the previous buy-in is reused but capped at max, so 800 with a max of 500
		// gives 500.
		double defaultVal = m_Info.YourBuyIn == 0 ? (min + max) / 2d : Math.Min(m_Info.YourBuyIn, max);
		// GetMax is passed as a delegate, so the slider rereads the max instead of keeping the
		// value computed above.
		m_Slider = UIChipsSlider.Create(_Group, "slider", _Rect, min, GetMax, defaultVal);
		m_Slider.OnUpdateValue += OnUpdateValue;
		// The slider raised its initial update before this handler was attached, so this call
		// fills the value label and places the triangle for the starting value.
		OnUpdateValue(m_Slider.ValueGUI);
	}

	public void Create(Rect _Rect, Action _Close, Action<long, bool> _Success, Action _Fail, TableInfo _Info, double _Balance, bool _AutoRebuyEnabled)
	{
		m_Close = _Close;
		m_Success = _Success;
		m_Fail = _Fail;
		m_Info = _Info;
		m_Balance = _Balance;
		m_AutoRebuyEnabled = _AutoRebuyEnabled;

		// The fields must be set first, because the slider, texts and buttons built from this
		// class read m_Info, m_Balance and m_AutoRebuyEnabled.
		Create(_Rect, _Close);
	}

	private Rect CreateInnerFrame(Rect _Rect)
	{
		// The fixed 320 height holds the 52-high bets strip at y 60, a 3-unit gap and the 205-high
		// slider block.
		_Rect.height = 320;
		UINode root = UINode.Create(this, "root", _Rect);

		UIUtils.CreateInnerFrame(root, root.RectInLCS);
		// Leaves a 143-unit margin on each side, matching the x offset of the strips.
		float width = root.RectInLCS.width - 286;

		//top background
		UINode topBg = UIImage.Create(root, "top_background", new Rect(143, 60, width, 52), UIRender.GetStyle("background_transparent_top"));

		//top text
		UIText.Create(topBg, "bets", topBg.RectInLCS, Utility.StringFormat(Language.Get("NOTIFICATION_MESSAGE_TABLE_BETS"), Account.instance.GetDeskBetsStringByBuyIn(m_Info.GameID, m_Info.Buyin)), UIRender.GetStyle("dialog_transfer_bets_text"));
		//bottom background
		CreateSliderAndValue(root, new Rect(root.RectInLCS.xMin, topBg.Rect.yMax + 3, root.RectInLCS.width, 205), UIRender.GetStyle("background_transparent_bottom"));

		return _Rect;
	}

	private Rect CreateTexts(Rect _Rect)
	{
		_Rect.y -= 12;
		// The height is 32 for the balance line alone, or 85 when the 53-high auto-rebuy row sits
		// above it. In that case the balance text moves from y 12 to y 65, leaving a 12-unit gap
		// under the row.
		_Rect.height = 32 + (ShowAutoRebuy ? 53 : 0);
		UINode root = UINode.Create(this, "root", _Rect);
		float width = _Rect.width - 286;

		if (ShowAutoRebuy)
			CreateAutoRebuy(this, root, new Rect(143, 0, width, 53));

		//Balance text
		CreateBalanceText(root, new Rect(143, ShowAutoRebuy ? 65 : 12, width, 32));

		return _Rect;
	}

	private UIContentButton[] GetButtons()
	{
		return new[]
		{
			new UIContentButton()
			{
				// DontCloseOnPress keeps the press from closing the dialog by itself;
				// OnPressButtonOK reports the amount first and then calls m_Close.
				Type = UIContentButton.ButtonType.PositiveRadial,
				Text = Language.Get("DIALOG_CHIPS_BUYINGAME_BUTTON"),
				Delegate = OnPressButtonOK,
				HotKey = KeyCode.Return,
				DontCloseOnPress = true
			}
		};
	}

	/// <summary>
	/// Builds the auto-rebuy row: a toggle icon with a 65-unit textless button over it, the tip
	/// title text, and a help icon whose button opens a tip bubble.
	/// </summary>
	private void CreateAutoRebuy(UINode _Parent, UINode _Group, Rect _Rect)
	{
		UIImage.Create(_Group, "background", _Rect, UIRender.GetStyle("dialog_transfer_autorebuy_bg"));

		Func<bool, UIStyleStateType> getState = delegate(bool toggle)
		{
			return toggle ? UIStyleStateType.Normal_ON : UIStyleStateType.Normal_OFF;
		};

		const int iconSize = 24;
		const int toggleButtonSize = 65;
		const int offsetX = 5;
		const int offsetY = 1;
		const int toggleAlignOffset = -5;

		// The icon's state mirrors m_AutoRebuyEnabled from the start. The button below flips the
		// flag and reassigns the state, so the two stay in step.
		UIImage toggleIcon = UIImage.Create(_Group, "toggle_icon", new Rect(_Rect.xMin + offsetX + 15.5f, _Rect.yMin - offsetY + (_Rect.height - iconSize) / 2, iconSize, iconSize), getState(m_AutoRebuyEnabled), UIRender.GetStyle("dialog_toggle"));
		UIButton.Create(_Group, "toggle_button", new Rect(_Rect.xMin + offsetX + toggleAlignOffset, _Rect.yMin - offsetY + (_Rect.height - toggleButtonSize) / 2, toggleButtonSize, toggleButtonSize), null, null, delegate
		{
			m_AutoRebuyEnabled = !m_AutoRebuyEnabled;
			toggleIcon.State = getState(m_AutoRebuyEnabled);
		});

		//text
		UIText.Create(_Group, "autorebuy_tip", new Rect(_Rect.xMin + 55, _Rect.yMin, _Rect.width - 110, _Rect.height), Language.Get("AUTOREBUY_TIP_TITLE"), UIRender.GetStyle("dialog_transfer_autorebuy_tip"));

		//icon
		float iconSizeIcon = 24;
		int btnSize = 55;
		int offsetYBtn = 5;
		UINode icon = UIImage.Create(_Group, "tip_icon", new Rect(_Rect.xMax - iconSizeIcon - offsetYBtn - (btnSize - iconSizeIcon) / 2, _Rect.yMin - offsetY + (_Rect.height - iconSizeIcon) / 2, iconSizeIcon, iconSizeIcon), UIRender.GetStyle("help_icon3"));
		// The help icon is set to ignore events; presses in its area are handled by the tip button
		// created next.
		icon.IgnoreEvents = true;

		// Declared before it is assigned so the press delegate can read the button's own world
		// rect when placing the tip.
		UINode button = null;
		button = UIButton.Create(_Group, "autorebuy_tip_button", new Rect(_Rect.xMax - btnSize - offsetYBtn, _Rect.yMin - offsetYBtn, toggleButtonSize, _Rect.height + offsetYBtn * 2), null, null, delegate
		{
			// The 508x170 tip sits above the help icon, starting 340 units to its left, with its
			// pointer at the icon's centre x.
			UITip.Instantiate(new Rect(icon.RectInWCS.xMin - 340, icon.RectInWCS.yMin + 2 - 170, 508, 170), button.RectInWCS, Language.Get("AUTOREBUY_TIP_TITLE"), null, GetAutorebuyTipText(), null, icon.RectInWCS.center.x, UITip.TriangleAlign.Bottom, icon);
		});
	}

	/// <summary>
	/// Maps the A/B threshold to the tip body. The three percentage thresholds share one text
	/// formatted with 25, 50 or 75, and the big-blind threshold has its own text. HIDE, any other
	/// value or missing test data give null.
	/// </summary>
	private string GetAutorebuyTipText()
	{
		if (Account.instance.ABTest == null)
			return null;
		switch (Account.instance.ABTest.AutorebuyThreshold)
		{
			case ABTest.AutoRebuyThreshold.LESS_PERCENT_25:
				return Utility.StringFormat(Language.Get("AUTOREBUY_TIP_TEXT_BASE_STACK"), 25);
			case ABTest.AutoRebuyThreshold.LESS_PERCENT_50:
				return Utility.StringFormat(Language.Get("AUTOREBUY_TIP_TEXT_BASE_STACK"), 50);
			case ABTest.AutoRebuyThreshold.LESS_PERCENT_75:
				return Utility.StringFormat(Language.Get("AUTOREBUY_TIP_TEXT_BASE_STACK"), 75);
			case ABTest.AutoRebuyThreshold.LESS_BIG_BLIND:
				return Language.Get("AUTOREBUY_TIP_TEXT_BB");
			default:
				return null;
		}
	}

	private void OnUpdateValue(double _Value)
	{
		UpdateTrianglePosition();
		UpdateValue(_Value);
	}

	private void UpdateValue(double _Value)
	{
		_Value = RoundValue(_Value);
		m_Value.Text = ValueToText(_Value);
	}

	private void OnPressButtonOK()
	{
		// Marked before the callbacks so that DoDestroy does not also report failure.
		m_Succeded = true;
		if (m_Success != null)
			m_Success((long)RoundValue(m_Slider.ValueGUI), m_AutoRebuyEnabled);
		if (m_Close != null)
			m_Close();
	}

	protected override void DoDestroy()
	{
		// Any destroy without a confirmed amount reports failure; m_Close is invoked on destroy in
		// both cases.
		if (!m_Succeded && m_Fail != null)
			m_Fail();
		if (m_Close != null)
			m_Close();
		base.DoDestroy();
	}
}
