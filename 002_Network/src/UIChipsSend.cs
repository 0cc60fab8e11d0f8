/*
 * Lets the player send chips to another player. The slider runs from a fixed 1000 minimum to the
 * smaller of the transfer limit and the account balance, and the confirm button sends a Transfer
 * packet. When CanBuyChips allows the over-max section, moving the slider past max swaps the
 * confirm button for a store button. Success, from either the server reply or the store path, sets
 * m_Succeded before the callbacks, and DoDestroy calls m_Fail only when that flag was never set.
 */
using UnityEngine;
using System;

/// <summary>
/// Chip transfer dialog: amounts between MIN_TRANSFER and the smaller of the limit and balance are
/// sent directly, and when buying is allowed the slider can go past max to open the store for a
/// gift purchase.
/// </summary>
public class UIChipsSend : UIChipsTransferBase
{
	private const double MIN_TRANSFER = 1000;

	private Action m_Success;
	private Action m_Fail;
	private PlayerInfo m_Player;
	private long m_Limit;
	private UIButton m_ButtonMaxOver;
	private UIButton m_ButtonConfirm;
	private bool m_Succeded;

	public static UIChipsSend Create(UINode _Group, string _ID, Rect _Rect, Action _Close, Action _Success, Action _Fail, PlayerInfo _Player, long _Limit)
	{
		UIChipsSend result = UITools.CreateObject<UIChipsSend>(_Group, _ID);
		result.Create(_Rect, _Player, _Close, _Success, _Fail, _Limit);
		return result;
	}

	/// <summary>
	/// Both conditions must hold: gift purchases must be available and the remote config must be in
	/// send-and-buy mode. The result also decides whether the slider gets its over-max section.
	/// </summary>
	public static bool CanBuyChips
	{
		get { return PaymentManager.instance.GiftPurchaseAvaible && RemoteConfig.SendChipsMode == Project.SendChipsMode.SendAndBuy; }
	}

	protected override Action<Rect> CreateBannerNode
	{
		get
		{
			return delegate(Rect _Rect)
			{
				CreateBanner(this, _Rect, UIDialogNotificationContent.BannerColor.Green, Language.Get("DIALOG_CHIPS_TRANSFER_TITLE"));
			};
		}
	}

	protected override Func<Rect, Rect> CreateInnerContentNode { get { return CreateInnerFrame; } }
	protected override Func<Rect, Rect> CreateTextsNode { get { return CreateBottom; } }
	/// <summary>
	/// No buttons node is supplied; the buttons are built inside CreateBottom so they sit under the
	/// balance text in the same block.
	/// </summary>
	protected override Func<Rect, Rect> CreateButtonsNode { get { return null; } }

	protected override double GetMin()
	{
		return MIN_TRANSFER;
	}

	protected override double GetMax()
	{
		// If the limit or balance is below MIN_TRANSFER, max falls below min and the slider clamps
		// to min.
		return Math.Min(m_Limit, GetBalance());
	}

	protected override double GetBalance()
	{
		// Falls back to 0 when account info is missing.
		return Account.instance.Info != null ? Account.instance.Info.RealAmount : 0;
	}

	protected override void CreateSlider(UINode _Group, Rect _Rect)
	{
		long min = (long)GetMin();
		long max = (long)GetMax();
		// Starts at the midpoint, e.g. min 1000 and max 5000 give 3000. CanBuyChips turns on the
		// over-max section.
		m_Slider = UIChipsSlider.Create(_Group, "slider", _Rect, min, GetMax, (min + max) / 2f, CanBuyChips);
		m_Slider.OnUpdateValue += OnUpdateValue;
		OnUpdateValue(m_Slider.ValueGUI);
	}

	public void Create(Rect _Rect, PlayerInfo _Player, Action _Close, Action _Success, Action _Fail, long _Limit)
	{
		m_Success = _Success;
		m_Fail = _Fail;
		m_Player = _Player;
		m_Limit = _Limit;
		Create(_Rect, _Close);
	}

	private Rect CreateInnerFrame(Rect _Rect)
	{
		// The 285 height holds the 205-high slider block placed at y 80.
		_Rect.height = 285;
		UINode root = UINode.Create(this, "root", _Rect);
		UIUtils.CreateInnerFrame(root, root.RectInLCS);
		CreateSliderAndValue(root, new Rect(root.RectInLCS.xMin, 80, root.RectInLCS.width, 205), UIRender.GetStyle("background_transparent_full"));
		return _Rect;
	}


	private Rect CreateBottom(Rect _Rect)
	{
		_Rect.height = 130;

		UINode root = UINode.Create(this, "root", _Rect);
		float offsetX = 143;
		float height = 32;

		CreateBalanceText(root, new Rect(offsetX, 10, _Rect.width - offsetX * 2, height));

		// The shared button rect is centred horizontally, 20 units below the 32-high balance text.
		Rect rect = new Rect((root.RectInLCS.width - BUTTON_WIDTH) / 2, height + 20, BUTTON_WIDTH, 80);
		rect = UIContentButton.GetButtonRect(rect);
		CreateButtons(root, rect);
		// Both buttons share one rect, so this call shows exactly one of them for the current
		// slider state. Any updates raised before the buttons existed were skipped by the null
		// checks.
		UpdateButtons();
		return _Rect;
	}

	private void CreateButtons(UINode _Group, Rect _Rect)
	{
		m_ButtonMaxOver = UIButton.Create(_Group, "button_max_over", _Rect, true, false, false, Language.Get("DIALOG_CHIPS_BUY_CHIPS"), ExtensionButtonType.ToStyle(UIContentButton.ButtonType.AttentionRadial), SendChipsOverMax, UIButtonHoverModificator.AppearingEffect);
		m_ButtonConfirm = UIButton.Create(_Group, "button_confirm", _Rect, true, false, false, Language.Get("DIALOG_CHIPS_TRANSFER_BUTTON"), ExtensionButtonType.ToStyle(UIContentButton.ButtonType.PositiveRadial), OnPressButtonOK, KeyCode.Return, UIButtonHoverModificator.AppearingEffect);
	}

	private void OnUpdateValue(double _Value)
	{
		UpdateTrianglePosition();
		UpdateValue(_Value);
		UpdateButtons();
	}

	private void UpdateValue(double _Value)
	{
		// In the over-max section the label shows max with a '>' prefix instead of the raw slider
		// value.
		if (m_Slider.OverMax)
			_Value = GetMax();
		_Value = RoundValue(_Value);
		m_Value.Text = string.Format("{0}{1}", m_Slider.OverMax ? ">" : string.Empty, ValueToText(_Value));
	}

	private void UpdateButtons()
	{
		if (m_ButtonConfirm.IsNotNULL())
			m_ButtonConfirm.gameObject.SetActive(!m_Slider.OverMax);
		if (m_ButtonMaxOver.IsNotNULL())
			m_ButtonMaxOver.gameObject.SetActive(m_Slider.OverMax);
	}

	private void OnPressButtonOK()
	{
		UIProcessing.Instantiate(Language.Get("DIALOG_CHIPS_TRANSFERING"));

		// The rounded amount is captured now, so the reply handler credits exactly what was sent.
		double value = RoundValue(m_Slider.ValueGUI);
		GameClient.instance.Send(new Network.Packets.Transfer(m_Player.ID, (long)value, delegate
		{
			UIProcessing.DestroyInstance();
			Success();
			// After a successful transfer, the recipient's local RealAmount and Amount are raised
			// by the sent amount.
			m_Player.RealAmount += value;
			m_Player.Amount += value;
		}, delegate(string _Error)
		{
			UIProcessing.DestroyInstance();
			UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID,
			                         Language.Get("ERROR"),
			                         Language.Get("ERROR_PACKET_TRANSFER"),
			                         true, UIDialog.BehaviourType.HideIfHidden, false);
			StatisticManager.LogErrorMessage("ERROR_PACKET_TRANSFER");
		}, delegate
		{
			// The third packet callback only hides the progress indicator, with no error dialog.
			UIProcessing.DestroyInstance();
		}));
	}

	private void SendChipsOverMax()
	{
		// Counts as success before opening the store so DoDestroy does not report failure. The
		// store opens on the chips page for m_Player.
		Success();
		StatisticManager.LogUIButtonClick("send_chips_overmax_store_button", null);
		MenuStore.Instantiate(UIStore.PageType.Chips, null, m_Player, false);
	}

	private void Success()
	{
		m_Succeded = true;
		if (m_Success != null)
			m_Success();
		if (m_Close != null)
			m_Close();
	}

	protected override void DoDestroy()
	{
		if (!m_Succeded && m_Fail != null)
			m_Fail();
		if (m_Close != null)
			m_Close();
		base.DoDestroy();
	}
}
