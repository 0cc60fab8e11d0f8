/*
 * A horizontal or vertical slider made of a track image and a thumb image (Control). They sit
 * inside a node whose rect is padded by half the thumb size along the slide axis, so the thumb can
 * reach both ends. Touch down inside the node takes the hot control and records the touch's offset
 * from the thumb centre. While pressed, moves and the final touch up map the touch position to a
 * value with CalcValue. SetValue applies that value, placing the thumb with GetThumbRect and
 * firing the change callback. Touch up also releases the hot control and fires OnChangeCompleted.
 */
using System;
using UnityEngine;


public class UISlider : UINode
{
	#region Viewables

	/// <summary>
	/// Current value; SetValueForced stores it unclamped, while thumb placement clamps its fraction
	/// to 0..1.
	/// </summary>
	protected double			m_Value;
	protected double			m_Min;
	protected double			m_Max;
	protected UIStyle			m_SliderStyle;
	protected UIStyle			m_ThumbStyle;
    protected SliderLayout      m_Layout;
    protected bool              m_Pressed;
    /// <summary>
    /// Track area in the node's local space, starting half a thumb inside the padded node rect.
    /// </summary>
    protected Rect              m_ContentRect;

    protected UISize            m_RelativeSlidersize;

	/// <summary>
	/// Hover-style copy of the thumb, visible (alpha 1) only while Pressed.
	/// </summary>
	private UINode				m_ThumbHoverImage;
	private UINode				m_SliderImage;

	#endregion


	#region Variables

	/// <summary>
	/// Offset from the thumb centre at touch down, subtracted on moves so the thumb does not jump
	/// under the finger; zero when the press lands on the track outside the thumb.
	/// </summary>
	private Vector2				m_TouchOffset = new Vector2();
	protected Action<double>	m_OnChange;
	/// <summary>
	/// Kept so touch up can reuse the last position it saw during the drag.
	/// </summary>
	private Vector2				m_LastTouchPos;

	#endregion


	#region Constructors

	public UISlider()
	{
	}

	public static UISlider							Create( UINode _Parent , string _ID , Rect _Rect , double _Value , double _Min , double _Max , UIStyle _SliderStyle , UIStyle _ThumbSlider , Action<double> _OnChange , SliderLayout _Layout )
	{
		UISlider	slider					= UITools.CreateObject<UISlider>( _Parent , _ID );
		slider.Create( _Rect , _Value , _Min , _Max , _SliderStyle , _ThumbSlider , _OnChange , _Layout );

		return slider;
	}

	#endregion


	#region Properties

	/// <summary>
	/// The thumb image, moved through its Offset.
	/// </summary>
	public UINode									Control { get; protected set; }
	// The callback is called after end of change.
	public Action<double>							OnChangeCompleted { get; set; }

	/// <summary>
	/// The setter goes through SetValue, so assigning the current value fires no callback.
	/// </summary>
	public double									Value
	{
		get { return m_Value; }
		set { SetValue( value ); }
	}

	/// <summary>
	/// Changing it re-evaluates SupportEvents, which requests touch up and move only while pressed,
	/// and shows or hides the hover image.
	/// </summary>
	public bool										Pressed
	{
		get { return m_Pressed; }
		set
		{
			if ( m_Pressed == value )
				return;

			m_Pressed						= value;
			InvalidateSupportEvents();

			if ( m_ThumbHoverImage.IsNotNULL() )
				m_ThumbHoverImage.Alpha		= value ? 1 : 0;
		}
	}

	/// <summary>
	/// Changing Min or Max does not move the thumb; SetValueForced repositions it.
	/// </summary>
	public double									Min
	{
		get { return m_Min; }
		set { m_Min = value; }
	}

	public double									Max
	{
		get { return m_Max; }
		set { m_Max = value; }
	}

	#endregion


	#region NGUI methods

    protected override void DoDisable()
    {
        base.DoDisable();

        // Clearing Pressed stops requesting touch up and move once the node is disabled.
        Pressed = false;
    }

	/// <summary>
	/// Touch down is always requested, and touch up and move only while pressed.
	/// </summary>
	public override UIEventType						SupportEvents
	{
		get
		{
			UIEventType	retVal					= base.SupportEvents;

			retVal								|= UIEventType.TouchDown;

            if (Pressed)
                retVal |= UIEventType.TouchUp | UIEventType.TouchMove;

			return retVal;
		}
	}

	public override void							OnProcessEvent( UIEvent _Event )
	{
		switch ( _Event.Type )
		{
			case UIEventType.TouchDown:
			// A touch down carrying the Check flag is handled the same way.
			case UIEventType.TouchDown | UIEventType.Check:
                {
					m_LastTouchPos				= _Event.GetLocalPosition( transform );

                    if ( RectInLCS.Contains( m_LastTouchPos ) )
                    {
                        UseControl();
                        UseEvent( _Event );

						// Example (horizontal): touch x 110, thumb centre 100, content offset 0
						// gives an offset of (10, 0). The axis that does not slide is forced to 0.
						if ( Control.Rect.Contains( m_LastTouchPos ) )
							m_TouchOffset		= new Vector2( m_Layout == SliderLayout.Vertical ? 0.0f : m_LastTouchPos.x - Control.Rect.center.x + m_ThumbStyle.ContentOffset.x , m_Layout == SliderLayout.Horizontal ? 0.0f : m_LastTouchPos.y - Control.Rect.center.y + m_ThumbStyle.ContentOffset.y );
						else
							m_TouchOffset		= new Vector2();
                    }
                    break;
                }
			case UIEventType.TouchMove:
                // Only the slider holding the hot control reacts to moves.
                if ( UIRender.HotControl == UniqueID )
                {
					m_LastTouchPos				= _Event.GetLocalPosition( transform );

                    UseEvent( _Event );
					SetValue( CalcValue( m_LastTouchPos - m_TouchOffset ) );
                }
                break;
			case UIEventType.TouchUp:
                if ( UIRender.HotControl == UniqueID )
                {
                    Pressed						= false;
                    // Capture is released, then the final value is applied; OnChangeCompleted gets
                    // the value even if it did not change.
                    UIRender.HotControl			= 0;
					SetValue( CalcValue( m_LastTouchPos - m_TouchOffset ) );

                    if ( OnChangeCompleted != null )
                        OnChangeCompleted( m_Value );
                }
                break;
			default: break;
        }

		base.OnProcessEvent( _Event );
	}

	#endregion


	#region Other

	public Vector2									CenterForValue( double _Value )
	{
		Rect							thumbRect	= GetThumbRect( _Value );
		Vector2							thumbCenter	= thumbRect.center;
		// The thumb centre in local space plus the transform's position.
		return new Vector2(thumbCenter.x + transform.position.x, thumbCenter.y + transform.position.y);
	}

	public void										UseControl()
	{
		Pressed						= true;
		UIRender.HotControl			= UniqueID;
	}

	/// <summary>
	/// No equality check or clamping: it stores the value, moves the thumb and fires m_OnChange
	/// every time.
	/// </summary>
	public void										SetValueForced( double _Value )
	{
		m_Value							= _Value;

		// Set control's position.
		Rect							thumbRect	= GetThumbRect( m_Value );
		Control.Offset					= new Vector2( thumbRect.x , thumbRect.y );

		// On change event.
		if ( m_OnChange != null )
			m_OnChange( m_Value );
	}

    /// <summary>
    /// Изменяет rect контентной части и адаптирует положение слайдера 
    /// </summary>
    public void ResizeControl( Rect _newRect )
    {
        // Uses the same padding as Create, extending the rect by half a thumb on each side of the
        // slide axis.
        UISize thumb = m_ThumbStyle.GetSpriteSize();
        RectOffs	padding = m_Layout == SliderLayout.Horizontal
                              ? new RectOffs( -thumb.width / 2.0f , thumb.width / 2.0f , 0.0f , 0.0f )
                              : new RectOffs( 0.0f , 0.0f , -thumb.height / 2.0f , thumb.height / 2.0f );

        Rect contentRect = padding.Add( _newRect );
        // Content rect re-expressed in node space. Example: a 20-wide horizontal thumb gives
        // padding.left = -10, so the content starts at x 10.
        var _newRectClear = new Rect( - padding.left, 
            - padding.top , 
            _newRect.width , 
            _newRect.height);

        m_ContentRect = _newRectClear;
        Rect = contentRect;
        m_SliderImage.Rect = m_ContentRect;
        // The thumb is repositioned for the current value without firing callbacks.
        Control.Offset = GetThumbRect( m_Value ).position;
    }
	#endregion


	#region Protected members

	/// <summary>
	/// Example: _Rect 200 wide with a 20-wide horizontal thumb gives padding (-10, 10, 0, 0) and
	/// m_ContentRect = (10, 0, 200, 20).
	/// </summary>
	protected void										Create( Rect _Rect , double _Value , double _Min , double _Max , UIStyle _SliderStyle , UIStyle _ThumbSlider , Action<double> _OnChange , SliderLayout _Layout )
	{
		UISize		thumb		= _ThumbSlider.GetSpriteSize();
		RectOffs	padding		= _Layout == SliderLayout.Horizontal
									? new RectOffs( -thumb.width / 2.0f , thumb.width / 2.0f , 0.0f , 0.0f )
									: new RectOffs( 0.0f , 0.0f , -thumb.height / 2.0f , thumb.height / 2.0f );

		Rect rect = padding.Add( _Rect );
		// The base node is created first; the fields below must be set before GetThumbRect runs,
		// because it reads layout, styles and the content rect.
		Create( rect );

		m_Layout					= _Layout;
		m_Value						= _Value;
		m_Min						= _Min;
		m_Max						= _Max;
		m_SliderStyle				= _SliderStyle;
		m_ThumbStyle				= _ThumbSlider;
        m_OnChange                  = _OnChange;
        m_ContentRect               = new Rect( -padding.left , -padding.top , _Rect.width , _Rect.height );

        m_SliderImage               = UIImage.Create( this , "slider_image" , m_ContentRect , _SliderStyle );
		Control						= UIImage.Create( this , "slider_control" , GetThumbRect( m_Value ) , _ThumbSlider );
		// Made a child of the thumb so the hover image moves with it.
		CreateHoverImage( _ThumbSlider );
	}

	protected                   Rect GetThumbRect(double _Value)
	{
		// Horizontal x = track left padding + content x + thumb offset + travel * fraction, where
		// travel is content width - thumb width - track padding. Example: content x 10, width 200,
		// thumb 20, paddings 0, value 50 in 0..100 gives 10 + 180*0.5 = 100. When Min equals Max
		// the thumb is centred. The vertical fraction uses (value-Max)/(Min-Max), so Max sits at
		// the top.
		UISize thumb	= m_ThumbStyle.GetSpriteSize();
		Rect   retVal	= new Rect();

		switch ( m_Layout )
		{
		case SliderLayout.Horizontal:
			retVal		= new Rect(m_SliderStyle.Padding.left + m_ContentRect.x + m_ThumbStyle.ContentOffset.x +
                                   (m_ContentRect.width - thumb.width - m_SliderStyle.Padding.horizontal)*
                                       (m_Min == m_Max
                                           ? 0.5f
                                           : (float) Utility.Clamp01((_Value - m_Min)/(m_Max - m_Min)))
                                   , (RectInLCS.height - thumb.height) * 0.5f + m_ThumbStyle.ContentOffset.y
                                   , thumb.width, thumb.height);
			break;
		case SliderLayout.Vertical:
			retVal		= new Rect(
								  (RectInLCS.width - thumb.width) * 0.5f + m_ThumbStyle.ContentOffset.x
                                  , m_SliderStyle.Padding.top + m_ContentRect.y + m_ThumbStyle.ContentOffset.y +
                                    (m_ContentRect.height - thumb.height - m_SliderStyle.Padding.vertical)*
                                        (m_Min == m_Max
                                            ? 0.5f
                                        : (float) Utility.Clamp01((_Value - m_Max)/(m_Min - m_Max))), 
                                     thumb.width
                                     , thumb.height
								 );
			break;
		default: Print.LogError( "Unknown slider layout: " + m_Layout ); break;
		}

		return retVal;
	}

	protected double									CalcValue( Vector2 _TouchPos )
	{
		// Inverse of GetThumbRect, measured between thumb-centre limits. Example: content 10..210,
		// thumb 20, paddings 0 gives a range of 20..200, so x 110 is (110-20)/180 = 0.5, the
		// midpoint of Min..Max. Vertically the top maps to Max. An unknown layout returns 0.
		UISize		thumb				= m_ThumbStyle.GetSpriteSize();

		switch ( m_Layout )
		{
			case SliderLayout.Horizontal:
				{
					// Push content rectangle for even distribution of control (Otherwise it shows in mouse down position)
					float	touchMinPosX	= m_ContentRect.xMin + m_SliderStyle.Padding.left + thumb.width  * 0.5f;
					float	touchMaxPosX	= m_ContentRect.xMax - m_SliderStyle.Padding.right - thumb.width * 0.5f;
					double	percentage		= Mathf.Clamp01((_TouchPos.x - touchMinPosX)/(touchMaxPosX - touchMinPosX));

					return m_Min*(1.0-percentage) + m_Max*percentage;
				}
			case SliderLayout.Vertical:
				{
					// Push content rectangle for even distribution of control (Otherwise it shows in mouse down position)
					float	touchPosMinY	= m_ContentRect.yMin + m_SliderStyle.Padding.top + thumb.height * 0.5f;
					float	touchPosMaxY	= m_ContentRect.yMax - m_SliderStyle.Padding.bottom - thumb.height * 0.5f;
					double	percentage		= Mathf.Clamp01((_TouchPos.y - touchPosMaxY) / (touchPosMinY - touchPosMaxY));

					return m_Min*(1.0-percentage) + m_Max*percentage;
				}

			default: return 0.0;
		}
	}

	protected void									SetValue( double _Value )
	{
		// This value is already set.
		if ( m_Value == _Value )
			return;

		// Reached only when the value differs, so an unchanged value fires no callback.
		SetValueForced( _Value );
	}

	private void									CreateHoverImage( UIStyle _Style )
	{
		// The hover image is created at most once.
		if ( m_ThumbHoverImage.IsNotNULL() )
			return;

		// Ignores events so touches fall through to the slider; it starts invisible until Pressed
		// is set.
		m_ThumbHoverImage				= UIImage.Create( Control , "hover_image" , Control.RectInLCS , UIStyleStateType.Hover , false , _Style );
		m_ThumbHoverImage.IgnoreEvents	= true;
		m_ThumbHoverImage.Alpha			= 0;
	}

	#endregion
}
