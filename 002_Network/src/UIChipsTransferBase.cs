/*
 * Base for the chip dialogs. Subclasses supply min, max and balance and build the slider, while
 * this class lays out the value label, a triangle pointer under it and the balance text.
 * CreateSliderAndValue calls the subclass's CreateSlider last, so m_Value and m_Triangle exist
 * before the first value update, and RoundValue keeps amounts within min and max. Update rewrites
 * the balance text only when GetBalance returns a new value.
 */
using System;
using UnityEngine;

public abstract class UIChipsTransferBase : UIDialogNotificationContent
{
	protected const float BACKGROUND_OFFSET = 143;
	protected const float INNER_FRAME_BOTTOM_HEIGHT = 205;

	protected UIChipsSlider m_Slider;
	protected UIText m_Value;
	private UINode m_Triangle;
	private UIText m_Balance;
	private double m_PrevBalance;

	protected abstract double GetBalance();
	protected abstract double GetMin();
	protected abstract double GetMax();

	protected abstract void CreateSlider(UINode _Group, Rect _Rect);

	protected void CreateSliderAndValue(UINode _Group, Rect _Rect, UIStyle _BgStyle)
	{
		UINode root = UINode.Create(_Group, "inner_frame_bottom", _Rect);
		float width = _Group.RectInLCS.width - 286;
		//bg
		UINode valueBg = UIImage.Create(root, "bot_background", new Rect(BACKGROUND_OFFSET, 0, width, 70), _BgStyle);
		//text value
		m_Value = UIText.Create(valueBg, "value", valueBg.RectInLCS, ValueToText(0), UIRender.GetStyle("dialog_transfer_value_text"));
		//triangle
		m_Triangle = UIImage.Create(root, "bot_triangle", new Rect(root.RectInLCS.center.x - 12, valueBg.Rect.yMax, 24, 16), UIRender.GetStyle("background_transparent_triangle"));

		CreateSlider(root, new Rect(50, root.RectInLCS.yMax - 124,  root.RectInLCS.width - 100, 124));
	}

	protected void CreateBalanceText(UINode _Group, Rect _Rect)
	{
		m_Balance = UIText.Create(_Group, "balance", _Rect, GetBalanceText(m_PrevBalance = GetBalance()), UIRender.GetStyle("dialog_transfer_balance"));
	}

	protected string ValueToText(double _Value)
	{
		return Utility.ToDisplayCurrencyString(_Value, false, false, true, true);
	}

	protected double RoundValue(double _Value)
	{
		double max = GetMax();
		double min = GetMin();
		// At or above max the result is max itself. Otherwise the value is scaled into the 1 to 10
		// range, rounded to one decimal and scaled back, which keeps two significant digits, and
		// is then clamped. For example, 3456 becomes 3.456 with power 1000, then 3.5, then 3500;
		// 800 with a min of 1000 becomes 1000.
		if (_Value >= max)
			return Math.Round(max);
		double power = 1;
		while (_Value >= 10)
		{
			_Value /= 10;
			power *= 10;
		}
		return Math.Round(Math.Min(max, Math.Max(min, Math.Round(_Value, 1) * power)));
	}

	protected void UpdateTrianglePosition()
	{
		Rect rSlider = m_Slider.Slider.RectInWCS;
		Rect rTriangle = m_Triangle.RectInWCS;
		// Centres the triangle horizontally on the slider control's world rect and leaves its
		// vertical position unchanged.
		rTriangle.x = rSlider.xMin + rSlider.width / 2 - m_Triangle.RectInLCS.width / 2;
		m_Triangle.RectInWCS = rTriangle;
	}

	private string GetBalanceText(double _Balance)
	{
		return Language.Format("DIALOG_CHIPS_BALANCE", ValueToText(_Balance));
	}

	private void Update()
	{
		if (m_Balance.IsNotNULL())
		{
			double balance = GetBalance();
			if (m_PrevBalance != balance)
			{
				m_PrevBalance = balance;
				m_Balance.Text = GetBalanceText(balance);
			}
		}
	}
}
