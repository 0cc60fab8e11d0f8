using System;
using UnityEngine;

/// <summary>
/// Chip amount dialog content: a slider from min to a max read through a delegate (capped by a limit), the value
/// and the balance, and one button: OK gives the rounded amount to ChipsAction; with over-max allowed, past max the
/// button turns to buying chips (ChipsOverMax), the value then shown as more than the over-max limit.
/// </summary>
public class UIChips : UIChipsTransferBase
{
	#region Variables
	private string m_Title;
	private double m_Min;
	private Func<double> m_Max;
	private Func<double> m_Limit;
	private Func<double> m_OverMaxLimit;
	private double m_Default;
	private bool m_OverMaxAllowed;
	private UIButton m_ButtonOK;
	private UIButton m_ButtonBuy;
	#endregion

	/// <summary>Gets the amount chosen.</summary>
	public Action<long> ChipsAction { get; set; }

	/// <summary>Runs when the player asks to buy chips past max.</summary>
	public Action ChipsOverMax { get; set; }

	public double ValueGUI
	{
		get { return m_Slider.ValueGUI; }
	}

	public static UIChips Create(UINode _Parent, string _ID, Rect _Rect, string _Title, double _Min, Func<double> _Max, double _DefaultValue, string _ButtonText, string _BuyText, bool _OverMaxAllowed, Func<double> _Limit, Func<double> _OverMaxLimit)
	{
		UIChips content = UITools.CreateObject<UIChips>(_Parent, _ID);
		content.m_Title = _Title;
		content.m_Min = _Min;
		content.m_Max = _Max;
		content.m_Default = _DefaultValue;
		content.m_OverMaxAllowed = _OverMaxAllowed;
		content.m_Limit = _Limit;
		content.m_OverMaxLimit = _OverMaxLimit;
		content.Create(_Rect, null);
		content.CreateButtons(_ButtonText, _BuyText);
		return content;
	}

	#region UIChipsTransferBase
	protected override Action<Rect> CreateBannerNode
	{
		get { return _Rect => CreateBanner(this, _Rect, BannerColor.Green, m_Title); }
	}

	protected override Func<Rect, Rect> CreateInnerContentNode
	{
		get
		{
			return delegate(Rect _Rect)
			{
				_Rect.height = INNER_FRAME_BOTTOM_HEIGHT + 42;
				UINode root = UINode.Create(this, "root", _Rect);
				UIUtils.CreateInnerFrame(root, root.RectInLCS);
				CreateSliderAndValue(root, new Rect(0, 42, _Rect.width, INNER_FRAME_BOTTOM_HEIGHT), UIRender.GetStyle("background_transparent_full"));
				CreateBalanceText(root, new Rect(BACKGROUND_OFFSET, 5, _Rect.width - 2 * BACKGROUND_OFFSET, 32));
				return _Rect;
			};
		}
	}

	protected override double GetBalance()
	{
		return Account.instance.Info.RealAmount;
	}

	protected override double GetMin()
	{
		return m_Min;
	}

	protected override double GetMax()
	{
		return Math.Min(m_Max(), m_Limit());
	}

	protected override void CreateSlider(UINode _Group, Rect _Rect)
	{
		m_Slider = UIChipsSlider.Create(_Group, "slider", _Rect, m_Min, GetMax, m_Default, m_OverMaxAllowed);
		m_Slider.OnUpdateValue += OnUpdateValue;
	}
	#endregion

	#region Methods
	private void CreateButtons(string _ButtonText, string _BuyText)
	{
		Rect rect = UIContentButton.GetButtonRect(new Rect((RectInLCS.width - BUTTON_WIDTH) / 2, RectInLCS.yMax, BUTTON_WIDTH, 90));
		m_ButtonOK = UIButton.Create(this, "button_ok", rect, true, false, false, _ButtonText, UIContentButton.ButtonType.PositiveRadial.ToStyle(), delegate
		{
			if (ChipsAction != null)
				ChipsAction((long)RoundValue(m_Slider.ValueGUI));
		}, KeyCode.Return);
		m_ButtonBuy = UIButton.Create(this, "button_buy", rect, true, false, false, _BuyText, UIContentButton.ButtonType.AttentionRadial.ToStyle(), delegate
		{
			if (ChipsOverMax != null)
				ChipsOverMax();
		});
		Rect = new Rect(Rect.position, new Vector2(Rect.width, rect.yMax));
		OnUpdateValue(m_Slider.ValueGUI);
	}

	private void OnUpdateValue(double _Value)
	{
		UpdateTrianglePosition();
		m_Value.Text = m_Slider.OverMax ? ">" + ValueToText(RoundValue(m_OverMaxLimit())) : ValueToText(RoundValue(_Value));
		if (m_ButtonOK.IsNotNULL())
		{
			m_ButtonOK.gameObject.SetActive(!m_Slider.OverMax);
			m_ButtonBuy.gameObject.SetActive(m_Slider.OverMax);
		}
	}
	#endregion
}
