/*
 * A select button that cycles to the next state on a quick tap and opens a drop-down list of all
 * states on a long press. Touch down starts a coroutine that counts elapsed time and, after one
 * second, builds the state list and fades it in. Touch up stops the counting. It then either
 * advances the state or fades the list out and picks the state whose button lies under the release
 * point. The fades are iTween value tweens named "TouchDown" and "TouchUp", each stopping the
 * other, and both drive the state list's alpha through the callbacks at the end of the class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class UISelectButtonHover : UISelectButton
{
    #region Variables

    /// <summary>
    /// Hold threshold in seconds: a release before this much time counts as a tap, and reaching it
    /// opens the drop-down.
    /// </summary>
    private const float QUICK_TOUCH_TIME = 1f;

    private UIScaleMode m_ScaleMode;

    /// <summary>
    /// Seconds accumulated by StartCountingTouchTime since the last touch down; OnTouchUp reads it
    /// to tell a tap from a hold.
    /// </summary>
    private float m_TouchTime;

	/// <summary>
	/// Built in CreateMainButton and only resized in UpdateSize, which therefore needs
	/// CreateMainButton to have run first.
	/// </summary>
	private UIImage m_Background;
	private UIText  m_Label;

    #endregion


    #region Constructors

    public UISelectButtonHover()
    {
    }

    /// <summary>
    /// Same as the full overload, starting at state index 0.
    /// </summary>
    public static UISelectButtonHover Create(UINode _Group, string _ID, Rect _Rect, string _Caption, List<string> _States, UIStyle _Style, Action<int> _StateChanged, UIButtonHoverModificator _HoverModificator, List<object> _Tags = null)
    {
        return Create(_Group,
                      _ID,
                      _Rect,
                      _Caption,
                      _States,
                      0,
                      _Style,
                      _StateChanged,
                      _HoverModificator,
                      _Tags);
    }

    public static UISelectButtonHover Create(UINode _Group, string _ID, Rect _Rect, string _Caption, List<string> _States, int _CurrentState, UIStyle _Style, Action<int> _StateChanged, UIButtonHoverModificator _HoverModificator, List<object> _Tags = null)
    {
        UISelectButtonHover button = UITools.CreateObject<UISelectButtonHover>(_Group, _ID);
        // The object is created under the group first, then the instance Create receives every
        // setting.
        button.Create(_Rect, _Caption, _States, _CurrentState, _Style, _StateChanged, _HoverModificator, _Tags);

        return button;
    }

    #endregion


    #region Event handling

    protected override void DoAwake()
    {
        base.DoAwake();

        // Touch down and touch up are routed to the tap-or-hold logic below.
        TouchDown = OnTouchDown;
        TouchUp = OnTouchUp;
    }

    private void OnTouchDown(UIEvent _Event)
    {
        // Started by name so OnTouchUp can stop the same coroutine with StopCoroutine and that
        // string.
        StartCoroutine("StartCountingTouchTime");
    }

    private void OnTouchUp(UIEvent _Event)
    {
        // Stopping first freezes m_TouchTime; if the hold already reached a second, the coroutine
        // has finished and the menu is open.
        StopCoroutine("StartCountingTouchTime");

        // Example: releasing after 0.4 s leaves 0.4 < 1, so the state advances; after a longer
        // hold the count has reached 1, so the release point selects from the open list.
        if (m_TouchTime < QUICK_TOUCH_TIME)
        {
            SelectNextState();
        }
        else
        {
            HideDropDownMenu(_Event);
        }
    }

    #endregion


    #region Overriding

    protected override void CreateMainButton()
    {
        // Old children are cleared because this rebuilds the background and label for the new
        // state.
        MainButtonNode.RemoveAllNodes();

		// Text.
		string	styleName		= CurrentState > 0 ? "lobby_menu_panel_label_yellow" : "lobby_menu_panel_label_white";
		if ( AppConfig.IS_HD )	styleName		+= "_hd";
		UIStyle	labelStyle		= UIRender.GetStyle( styleName );
		string	text			= States[CurrentState];
		float	width			= labelStyle.CalcSize( text , Rect.width , true ).x;
		// Text width plus 20 padding, capped at the button width. Example: text 80 wide in a
		// 150-wide button gives 100, so the background x is 0.5*(150-100) = 25, centring it.
		width					= Math.Min( width + 20.0f , Rect.width );

		// Background.
		m_Background			= UIImage.Create( MainButtonNode , "select_button_background" , new Rect( 0.5f * ( RectInLCS.width - width ) , AppConfig.IS_HD ? 20 : 23 , width , AppConfig.IS_HD ? 14 : 23 ) , AppConfig.IS_HD ? UIRender.GetStyle( "lobby_menu_full_table_bg_hd" ) : UIRender.GetStyle( "lobby_menu_full_table_bg" ) , false );
		// The label shares the background's rect, so the text sits centred over it.
		m_Label					= UIText.Create( MainButtonNode , "select_button_state_label" , m_Background.Rect , text , labelStyle , false , null );
    }

	protected override void UpdateSize()
	{
		// Repeats CreateMainButton's sizing on the existing nodes, but with padding 17 instead of
		// 20 and a non-HD top of 25 instead of 23.
		string	styleName		= CurrentState > 0 ? "lobby_menu_panel_label_yellow" : "lobby_menu_panel_label_white";
		if ( AppConfig.IS_HD )	styleName		+= "_hd";
		UIStyle	labelStyle		= UIRender.GetStyle( styleName );
		string	text			= States[CurrentState];
		float	width			= labelStyle.CalcSize( text , Rect.width , true ).x;
		width					= Math.Min( width + 17.0f , Rect.width );

		// Background.
		m_Background.Rect		= new Rect( 0.5f * ( RectInLCS.width - width ) , AppConfig.IS_HD ? 20 : 25 , width , AppConfig.IS_HD ? 14 : 23 );
		m_Label.Rect			= m_Background.Rect;
	}

    protected override void ShowSelectButtons()
    {
        // With no states it logs and returns, leaving the previous state buttons and StatesButtons
        // as they were.
        if (States.Count == 0)
        {
			Print.LogError( "The collection of states are empty in select button with name: " + name );
            return;
        }

        // Rebuilt on each open, and the dictionary is replaced, so HideDropDownMenu hit-tests only
        // these buttons.
        StateButtonsNode.RemoveAllNodes();
        StatesButtons = new Dictionary<int, UIButton>();

        // Entries stack below the main button, one height apart. Example with height 40: y = 42,
        // 82, 122.
        float offset = RectInLCS.height + 2f;

        for (int i = 0; i < States.Count; i++)
        {
            string caption = States[i];

            Rect rect = new Rect(0f, offset, RectInLCS.width, RectInLCS.height);
			string	currentStyle	= string.Format( "lobby_menu_select_button_child_current{0}" , ( AppConfig.IS_HD ? "_hd" : string.Empty ) );
			string	style			= string.Format( "lobby_menu_select_button_child{0}" , ( AppConfig.IS_HD ? "_hd" : string.Empty ) );
            // The entry for the current state uses the "current" style variant.
            UIStyle buttonStyle = i == CurrentState
                                      ? UIRender.GetStyle( currentStyle )
                                      : UIRender.GetStyle(        style );

            UIImage background = UIImage.Create(StateButtonsNode, "background", rect
                                                , UIRender.GetStyle("lobby_menu_select_button_child_background")
                                                , false);
            // Semi-transparent green tint behind each entry.
            background.Color = new Color(0f, 1f, 0f, 0.6f);

            UIButton button = UIButton.Create(StateButtonsNode
                , caption + ".state"
                , rect
                , caption
                , buttonStyle
                , (Action) null
                , (UIButtonHoverModificator) null);
            // Tags is indexed in step with States, so a non-null Tags needs at least as many
            // entries as States.
            button.Tag = Tags == null ? null : Tags[i];
            StatesButtons.Add(i, button);

            offset += RectInLCS.height;
        }

        // прячем кнопки обратно
        StateButtonsNode.Color = new Color(1f, 1f, 1f, 0f);
        // The list is left inactive at alpha 0 until ShowDropDownMenu activates it and fades it
        // in.
        StateButtonsNode.gameObject.SetActive(false);
    }

    /// <summary>
    /// Empty so this hook does nothing here; selection comes from the touch handlers.
    /// </summary>
    protected override void UsedEvent()
    {
    }

    /// <summary>
    /// Empty so a press runs no action of its own; the touch handlers decide between tap and hold.
    /// </summary>
    protected override void ButtonAction()
    {
    }
    #endregion


    #region Drop down

    /// <summary>
    /// Counts frame time up to the threshold and then opens the menu; if OnTouchUp stops it first,
    /// the menu never opens.
    /// </summary>
    private IEnumerator StartCountingTouchTime()
    {
        m_TouchTime = 0.0f;

        while (m_TouchTime < QUICK_TOUCH_TIME)
        {
            m_TouchTime += Time.deltaTime;
            yield return null;
        }

        ShowDropDownMenu();
    }

    private void ShowDropDownMenu()
    {
        ShowSelectButtons();

        StateButtonsNode.gameObject.SetActive(true);

        // Stops a running fade-out so its completion callback cannot deactivate the list during
        // this fade-in.
        iTween.StopByName(StateButtonsNode.gameObject, "TouchUp", true);

        // Fades from 0 to 1 over 0.7 s with easeOutQuint, calling OpacityValueChanged on this
        // object on each update.
        Hashtable args = new Hashtable();
        args.Add("easetype", iTween.EaseType.easeOutQuint);
        args.Add("from", 0f);
        args.Add("to", 1f);
        args.Add("onupdate", "OpacityValueChanged");
        args.Add("onupdatetarget", gameObject);
        args.Add("time", 0.7f);
        args.Add("name", "TouchDown");
        iTween.ValueTo(StateButtonsNode.gameObject, args);
    }

    private void HideDropDownMenu(UIEvent _Event)
    {
        // Stops the fade-in so the two tweens do not fight over the alpha.
        iTween.StopByName(StateButtonsNode.gameObject, "TouchDown", true);

        Hashtable args = new Hashtable();
        args.Add("easetype", iTween.EaseType.easeOutQuint);
        args.Add("from", 1f);
        args.Add("to", 0f);
        args.Add("onupdate", "OpacityValueChanged");
        args.Add("onupdatetarget", gameObject);
        // When the fade-out ends, OpacityValueChangeEnded deactivates the list.
        args.Add("oncomplete", "OpacityValueChangeEnded");
        args.Add("oncompletetarget", gameObject);
        args.Add("time", 0.7f);
        args.Add("name", "TouchUp");
        iTween.ValueTo(StateButtonsNode.gameObject, args);

        // Null if the list was never built, for example when States is empty.
        if (StatesButtons != null)
        {
            foreach (var statesButton in StatesButtons)
            {
                // The release point is converted into each button's local space. The first button
                // containing it becomes the current state, and if none does, the state is
                // unchanged.
                Vector2 touchPosButton = _Event.GetLocalPosition(statesButton.Value.transform);
                if (statesButton.Value.RectInLCS.Contains(touchPosButton))
                {
                    CurrentState = statesButton.Key;
                    return;
                }
            }
        }
    }

    #endregion


    #region Other

    private void SelectNextState()
    {
        // Wraps around: with 3 states the order is 0, 1, 2, 0.
        if (CurrentState == States.Count - 1)
        {
            CurrentState = 0;
        }
        else
        {
            CurrentState++;
        }
    }

    #endregion


    #region Callbacks from iTween

    private void OpacityValueChanged(float _Value)
    {
        // Called by iTween each update with the tweened value, which becomes the alpha of the
        // whole state list.
        StateButtonsNode.Color = new Color(1.0f, 1.0f, 1.0f, _Value);
    }

    private void OpacityValueChangeEnded()
    {
        // Runs after the fade-out, deactivating the list and forcing alpha 0 ready for the next
        // show.
        StateButtonsNode.gameObject.SetActive(false);
        StateButtonsNode.Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    #endregion
    private void OnStateChanged(int _State)
    {
    }
}
