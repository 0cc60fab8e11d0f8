/*
 * A panel whose content slides horizontally inside a clipping area, between a partly shown minimum
 * (the stick-out percent) and fully open. Open and Close set a target of 1 or 0, and Update moves
 * the openness toward it each frame. SetOffset clamps to the stick-out minimum, shifts the content
 * left by its hidden fraction and reports normalised openness to the update callback. It also
 * clears the target when the move completes. The state callback fires only when the open/closed
 * state actually flips. Openness is read back from the content's offset rather than stored.
 */
using System;
using UnityEngine;

public class UISlidingPanel : UINode
{
    private const float TOGGLE_LINE = 0.75f;
    /// <summary>
    /// Openness per second: from 0 to fully open takes about 0.67 s.
    /// </summary>
    private const float ANIMATION_SPEED = 1.5f;
    private const float MOVE_TOLERANCE = 0.5f;
    private Action<bool> m_OnStateChanged;
    private Action<float, bool, UINode> m_Update;
    /// <summary>
    /// Minimum visible fraction of the content; the panel never slides further closed than this.
    /// </summary>
    private float m_StickOutPErcent;
    private UINode m_Area;
    private UINode m_Content;
    private float m_LastDelta;
    private float m_LastMoveTime;
    private bool m_Moved;
    private bool m_ButtonPressed;
    private float m_TouchDownPos;
    /// <summary>
    /// -1 means no animation; 0 closes and 1 opens.
    /// </summary>
    private float m_Target = -1;
    /// <summary>
    /// Passed to the update callback as the last reported state. It is still true during the
    /// initial SetOffset in Create and set to false right after.
    /// </summary>
    private bool m_PrevState = true;

    #region Constructors

    public UISlidingPanel()
    {
    }

    public static UISlidingPanel Create(UINode _Parent, string _ID, Rect _Rect, float _StickOutPercent,
        Action<UINode> _CreateContent, Action<bool> _OnStateChanged, Action<float, bool, UINode> _Update)
    {
        var panel = UITools.CreateObject<UISlidingPanel>(_Parent, _ID);
        panel.Create(_Rect, _StickOutPercent, _CreateContent, _OnStateChanged, _Update);

        return panel;
    }

    #endregion

    void Update()
    {
        // moveTowards
        if (m_Target >= 0.0f) 
        {
            // Example at 60 fps: each frame moves 1.5/60 = 0.025 toward the target.
            SetOffset(GetOffset() + GetDir()*Time.deltaTime* ANIMATION_SPEED);
        }
    }

    #region Viewables
    public bool Opened() {
        return CurrState();
    }

    public void Close() {
        // A target of 0 ends at the stick-out position, because SetOffset clamps and the
        // completion check compares against stick-out.
        m_Target = 0.0f;
    }

    public void Open() {
        m_Target = 1.0f;
    }


    #endregion

    #region Other

    private void Create(Rect _Rect, float _StickOutPercent, Action<UINode> _CreateContent
        , Action<bool> _OnStateChanged, Action<float , bool , UINode> _Update )
    {
        Create(_Rect);

        m_OnStateChanged = _OnStateChanged;
        m_StickOutPErcent = _StickOutPercent; 
        m_Update = _Update;
        m_Area = UINode.Create(this, "area", new Rect(0, 0, _Rect.width
            , _Rect.height));

        m_Content = UINode.Create(m_Area, "content", new Rect(0, 0, _Rect.width, _Rect.height));

        // Clipping on the area hides the part of the content slid out of view.
        m_Area.EnableAttribute(UIAttributeClipping.ID, true);


        if (_CreateContent != null)
        {
            _CreateContent(m_Content);
        }

        // Starts at the stick-out (closed) position; with no target set, this call triggers no
        // state change.
        SetOffset(m_StickOutPErcent);
        m_PrevState = false;
    }

   

    /// <summary>
    /// Example: a percent of 0.6 on 300-wide content gives an offset of -120, hiding 40%.
    /// </summary>
    private void SetOffset(float _Percent)
    {
        //// Clamp percent.
        _Percent = Mathf.Max( _Percent , m_StickOutPErcent );

        // Set offset.
        m_Content.Offset = new Vector2(-Mathf.Clamp01(1.0f - _Percent)*m_Content.Rect.width, 0);

        if (m_Update != null)
        {
            // Openness remapped to 0..1 past the stick-out. Example: stick-out 0.2 and offset 0.6
            // give (0.6-0.2)/0.8 = 0.5.
            var open = (GetOffset() - m_StickOutPErcent)/(1.0f - m_StickOutPErcent);
            open = Mathf.Clamp01(open);

            m_Update(open, m_PrevState, m_Content);
        }

        // If move complete, remove target.
        if ((m_Target >= 0.0f && GetDir() < 0.0f && GetOffset() <= m_StickOutPErcent) || (GetDir() > 0.0f && GetOffset() >= 1.0f))
        {
            // The move is done: the target is cleared so Update stops, then ChangeState checks for
            // a flip.
            m_Target = -1.0f;
            ChangeState();
        }
    }

    private float GetDir() {
        // Unity's Mathf.Sign returns 1 for zero, so at the target the direction counts as opening.
        return Mathf.Sign( m_Target - GetOffset() );
    }

    private float GetOffset()
    {
        // Openness = 1 - |offset x| / width, clamped to 0..1.
        return Mathf.Clamp01(1 - Mathf.Abs(m_Content.Offset.x/m_Content.Rect.width));
    }

    private void ChangeState() {
        // Only an actual flip updates m_PrevState and fires the callback.
        if (m_PrevState != CurrState()) {
            m_PrevState = CurrState();
            if (m_OnStateChanged != null) {
                m_OnStateChanged(CurrState());
            }
        }
    }

    private bool CurrState() {
        // Open only when the content is at full offset, so partly open counts as closed.
        return Mathf.Approximately( GetOffset() , 1.0f );
    }

    #endregion
}
