/*
 * Draws a chip-amount slider with minus and plus buttons, min and max labels, and a track split
 * into filled and empty parts. The minimum is fixed at creation, but the maximum is read through a
 * delegate, so Update can notice a new max and resync the control and the max label. With
 * OverMaxAllowed the track extends past Max up to MaxGUI, leaving a top section where OverMax is
 * true while Value stays at Max. Every value change passes through UpdateVal, which clamps the
 * value, redraws both track parts and raises OnUpdateValue.
 */
using UnityEngine;
using System;

public class UIChipsSlider : UINode
{
	const float BUTTON_WIDTH = 78;
	const float BUTTON_HEIGHT = 44;
	const float MINMAX_TITLE_HEIGHT = 21;
	const float MINMAX_VALUE_HEIGHT = 43;
	const float SLIDER_OFFSET_X = 7 + 18;
	const float SLIDER_HEIGHT = 65 + 22;

	/// <summary>
	/// The share of the extended range lying past Max, with MaxGUI = Max / 0.9. For example, a Max
	/// of 9000 gives 10000, so the last 1000 chips of track mean over max.
	/// </summary>
	const double OVER_MAX_SECTION = 0.1;

	public event System.Action<double> OnUpdateValue;

	private Rect m_SliderRect;
	private UIImage m_SliderFull;
	private UIImage m_SliderEmpty;
	private UINode m_SliderEmptyClip;
	private UINode m_SliderFullClip;
	private UISlider m_Slider;
	private Func<double> m_Max;
	private double m_PreviousMax = double.NaN;
	private UIText m_MaxTextValue;

	public static UIChipsSlider Create(UINode _Group, string _ID, Rect _Rect, double _Min, Func<double> _Max, double _DefaultVal, bool _OverMaxAllowed = false)
	{
		UIChipsSlider result = UITools.CreateObject<UIChipsSlider>(_Group, _ID);
		result.Create(_Rect, _Min, _Max, _DefaultVal, _OverMaxAllowed);
		return result;
	}

	public UINode Slider { get { return m_Slider.Control; } }
	private double Min { get; set; }
	private double Max { get { return m_Max(); } }
	/// <summary>
	/// Returns 0.5 for an empty range instead of dividing by zero; PercentValueGUI does the same
	/// over MaxGUI.
	/// </summary>
	private double PercentValue { get { return Max == Min ? 0.5d : (Value - Min) / (Max - Min); } }
	private double Value { get { return OverMax ? Max : ValueGUI; } set { ValueGUI = value; } }

	private double MaxGUI { get { return OverMaxAllowed ? Max / (1 - OVER_MAX_SECTION) : Max; } }
	public double ValueGUI { get; private set; }
	/// <summary>
	/// With Min 1000 and MaxGUI 10000, a ValueGUI of 5500 gives 0.5. This fraction sizes both track
	/// parts.
	/// </summary>
	private double PercentValueGUI { get { return MaxGUI == Min ? 0.5d : (ValueGUI - Min) / (MaxGUI - Min); } }
	private bool OverMaxAllowed { get; set; }
	/// <summary>
	/// Only possible when the over-max section exists, since otherwise ValueGUI is clamped to
	/// MaxGUI, which then equals Max.
	/// </summary>
	public bool OverMax { get { return OverMaxAllowed && ValueGUI > Max; } }

	private string MinValueText { get { return "$" + Utility.CashToCompactString(Min); } }
	private string MaxValueText { get { return "$" + Utility.CashToCompactString(Max); } }
	
	/// <summary>
	/// The filled part covers the left fraction of the track as a 27-high strip centred vertically
	/// in m_SliderRect; the empty part covers the rest.
	/// </summary>
	private Rect SliderFullClipRect
	{
		get { return new Rect(m_SliderRect.x, m_SliderRect.y + (m_SliderRect.height - 27)/2, m_SliderRect.width * (float)PercentValueGUI, 27); }
	}

	private Rect SliderEmptyClipRect
	{
		get { return new Rect(m_SliderRect.x + m_SliderRect.width * (float)PercentValueGUI, m_SliderRect.y + (m_SliderRect.height - 27)/2, m_SliderRect.width * (float)(1d - PercentValueGUI), 27); }
	}

	private Rect SliderFullRect
	{
		get { return new Rect(0, 0, m_SliderRect.width * (float)PercentValueGUI, 27); }
	}

	private Rect SliderEmptyRect
	{
		// The empty image keeps the full track width but is shifted left by the filled width
		// inside its clip, so only its right part shows. For example, a 400-wide track at 0.25
		// puts the clip 100 units in with a width of 300, and the image at x -100.
		get { return new Rect(-m_SliderRect.width * (float)PercentValueGUI, 0, m_SliderRect.width, 27); }
	}

	public void Create(Rect _Rect, double _Min, Func<double> _Max, double _DefaultVal, bool _OverMaxAllowed)
	{
		base.Create(_Rect);

		Min = _Min;
		OverMaxAllowed = _OverMaxAllowed;
		ValueGUI = _DefaultVal;
		// A missing max delegate makes the max 0.
		m_Max = _Max ?? delegate { return 0; };

		//buttons
		const float buttonYOffset = 22;

		const float buttonWidth = BUTTON_WIDTH;
		const float buttonHeight = BUTTON_HEIGHT;

		const float minmaxTitleHeight = MINMAX_TITLE_HEIGHT;
		const float minmaxValueHeight = MINMAX_VALUE_HEIGHT;

		float offsetX = RectInLCS.xMin;
		float offsetRightX = RectInLCS.xMax - buttonWidth;
		float offsetY = RectInLCS.center.y - buttonYOffset;
		float offsetMinmaxTitleY = offsetY  - minmaxTitleHeight - 7;
		// The min and max titles sit 7 units above the buttons, and the value texts sit above the
		// titles, overlapping them by 6.
		float offsetMinmaxValueY = offsetMinmaxTitleY - minmaxValueHeight + 6;

		UIButton.Create(this, "button_minus", new Rect(offsetX, offsetY, buttonWidth, buttonHeight), true, false, false, "-", UIRender.GetStyle("dialog_button_sign"), delegate
		{
			// From the over-max section, minus snaps back to Max. Otherwise it steps down by a
			// tenth of the range, e.g. 400 for Min 1000 and Max 5000, and UpdateVal clamps the
			// result at Min.
			double val = ValueGUI > Max ? Max : ValueGUI - (Max - Min)/10;
			UpdateVal(val);
		});

		UIButton.Create(this, "button_plus", new Rect(offsetRightX, offsetY, buttonWidth, buttonHeight), true, false, false, "+", UIRender.GetStyle("dialog_button_sign"), delegate
		{
			double val = ValueGUI + (Max - Min) / 10;
			// Plus is capped at Max, so only dragging reaches the over-max section.
			val = val > Max ? Max : val;
			UpdateVal(val);
		});

		//minmax texts
		UIText.Create(this, "min_title", new Rect(offsetX, offsetMinmaxTitleY, buttonWidth, minmaxTitleHeight), Language.Get("GENERAL_MIN"), UIRender.GetStyle("dialog_transfer_minmax_title"));
		UIText.Create(this, "max_title", new Rect(offsetRightX, offsetMinmaxTitleY, buttonWidth, minmaxTitleHeight), Language.Get("GENERAL_MAX"), UIRender.GetStyle("dialog_transfer_minmax_title"));

		UIText.Create(this, "min_value", new Rect(offsetX, offsetMinmaxValueY, buttonWidth, minmaxValueHeight), MinValueText, UIRender.GetStyle("dialog_transfer_minmax_value"));
		m_MaxTextValue = UIText.Create(this, "max_value", new Rect(offsetRightX, offsetMinmaxValueY, buttonWidth, minmaxValueHeight), MaxValueText, UIRender.GetStyle("dialog_transfer_minmax_value"));

		//slider
		m_SliderRect = new Rect(RectInLCS.xMin + buttonWidth + SLIDER_OFFSET_X, RectInLCS.center.y - SLIDER_HEIGHT * 0.5f, RectInLCS.width - (buttonWidth + SLIDER_OFFSET_X) * 2, SLIDER_HEIGHT);

		m_SliderFullClip = UINode.Create(this, "slider_full_clip", SliderFullClipRect);
		m_SliderFullClip.EnableAttribute(UIAttributeClipping.ID, true);
		m_SliderEmptyClip = UINode.Create(this, "slider_empty_clip", SliderEmptyClipRect);
		m_SliderEmptyClip.EnableAttribute(UIAttributeClipping.ID, true);

		m_Slider = UISlider.Create(this, "slider", m_SliderRect, ValueGUI, Min, MaxGUI, UIRender.GetStyle("dialog_transfer_slider"), UIRender.GetStyle("dialog_transfer_slider_thumb"), delegate(double _Value)
		{
			// Dragged values are rounded to whole chips before clamping.
			UpdateVal(Math.Round(_Value));
		}, SliderLayout.Horizontal);

		// Performs the initial sync of the track parts, the slider control and the max label once
		// all nodes exist.
		Update();
	}

	private void Update()
	{
		// m_PreviousMax starts at NaN, so the first call from Create always syncs the slider and max
		// label; after that, work runs only when Max changes.
		if (m_PreviousMax != Max)
		{
			m_PreviousMax = Max;
			UpdateVal();

			if (m_Slider.IsNotNULL())
			{
				// The control's range follows the new MaxGUI, and the current ValueGUI is written
				// back through SetValueForced.
				m_Slider.Max = MaxGUI;
				m_Slider.SetValueForced(ValueGUI);
			}
			if (m_MaxTextValue.IsNotNULL())
				m_MaxTextValue.Text = MaxValueText;
		}
	}

	private void UpdateVal()
	{
		if (m_Slider.IsNotNULL())
			m_Slider.Value = ValueGUI;

		if (m_SliderFullClip.IsNotNULL())
			m_SliderFullClip.Rect = SliderFullClipRect;
		if (m_SliderEmptyClip.IsNotNULL())
			m_SliderEmptyClip.Rect = SliderEmptyClipRect;

		// The filled image is created on first need and removed at 0%, and the empty image
		// likewise at 100%, so an empty track shows no filled part and a full one shows no empty
		// part.
		if (PercentValueGUI != 0)
		{
			if (m_SliderFull.IsNULL())
				m_SliderFull = UIImage.Create(m_SliderFullClip, "slider_full", SliderFullRect, UIRender.GetStyle("dialog_transfer_slider_full"));
			else
				m_SliderFull.Rect = SliderFullRect;
		}
		else if (m_SliderFull.IsNotNULL())
			m_SliderFull.Remove();

		if (PercentValueGUI != 1)
		{
			if (m_SliderEmpty.IsNULL())
				m_SliderEmpty = UIImage.Create(m_SliderEmptyClip, "slider_empty", SliderEmptyRect, UIRender.GetStyle("dialog_transfer_slider_empty"));
			else
				m_SliderEmpty.Rect = SliderEmptyRect;
		}
		else if (m_SliderEmpty.IsNotNULL())
			m_SliderEmpty.Remove();

		// Listeners are notified last, after the track has been redrawn.
		if (OnUpdateValue != null)
			OnUpdateValue(ValueGUI);
	}

	private void UpdateVal(double _NewVal)
	{
		// Clamps to MaxGUI rather than Max, so drags can reach the over-max section. If Min
		// exceeds MaxGUI, the value ends at Min.
		ValueGUI = _NewVal;
		if (ValueGUI > MaxGUI)
			ValueGUI = MaxGUI;
		if (ValueGUI < Min)
			ValueGUI = Min;
		UpdateVal();
	}
}
