/*
 * A select button that, when pressed, opens a modal popover above itself listing every state as a
 * clickable entry. Under the entries it shows the button's caption, and an arrow points down at
 * the button. Choosing an entry sets CurrentState and closes the popover. The main button shows
 * the current state's name unless it was created with no text. The popover is at least 200 wide,
 * grows to the widest state label, and is 40 high per state plus 23 for the caption. While it is
 * open the button's style state is Active, and the dialog's Return callback restores Normal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISelectButtonPopover : UISelectButton
{
    #region Viewables

    /// <summary>
    /// When true the main button shows no text; the factory sets it before calling Create on the
    /// instance.
    /// </summary>
    private bool m_NoText;

    #endregion

    #region Constructors

    public UISelectButtonPopover()
    {
    }

    /// <summary>
    /// Same as the full overload, starting at state index 0.
    /// </summary>
    public static UISelectButtonPopover Create(UINode _Group, string _ID, Rect _Rect, string _Caption
        , List<string> _States, UIStyle _Style, Action<int> _StateChanged
        , UIButtonHoverModificator _HoverModificator, bool _NoText = false, List<object> _Tags = null)
    {
        return Create(_Group, _ID, _Rect, _Caption, _States, 0, _Style, _StateChanged, _HoverModificator, _NoText,
            _Tags);
    }

    public static UISelectButtonPopover Create(UINode _Group, string _ID, Rect _Rect, string _Caption
        , List<string> _States, int _CurrentState
        , UIStyle _Style, Action<int> _StateChanged
        , UIButtonHoverModificator _HoverModificator, bool _NoText = false, List<object> _Tags = null)
    {
        var button = UITools.CreateObject<UISelectButtonPopover>(_Group, _ID);
        button.m_NoText = _NoText;
        button.Create(_Rect, _Caption, _States, _CurrentState, _Style, _StateChanged, _HoverModificator, _Tags);

        return button;
    }

    #endregion

    #region Overriding

    protected override void CreateMainButton()
    {
        // The main button's text is either the current state's name or empty.
        Text = m_NoText
            ? string.Empty
            : States[CurrentState];
    }

    protected override void ShowSelectButtons()
    {
        // With no states it logs and returns, so no popover opens.
        if (States.Count == 0)
        {
            Print.LogError("The collection of states are empty in select button with name: " + name);
            return;
        }

        StateButtonsNode.RemoveAllNodes();
        StatesButtons = new Dictionary<int, UIButton>();

        var labelStyle = UIRender.GetStyle("lobby_menu_select_button_child_hd");
        // Starts at a 200 minimum and widens to the widest label in the child style. Example:
        // labels 150 and 260 wide give 260.
        var width = 200.0f; // кастыль! захардкодить размер попапа
        foreach (string state in States)
        {
            width = Mathf.Max(labelStyle.CalcWidth(state), width);
        }

        var buttonHeight = 40.0f; // кастыль! захардкодить высоту кнопки
        var labelHeight = 23.0f;

        // Example with 3 states: 40*3 + 23 = 143.
        var dialogHeight = (buttonHeight*States.Count// кнопок
                            + labelHeight
                            ); 

        // Declared before the lambda so closeDialog captures the variable and sees the dialog
        // assigned below.
        UIDialogModal dialog = null;
        Action closeDialog = () =>
        {
            if (dialog.IsNotNULL())
            {
                dialog.Remove(false);
            }
        };

        UIStyle arrowStyle = UIRender.GetStyle("arrow_down_hd");
        // Centred horizontally on the button in world space, with y = yMin - dialogHeight - arrow
        // height, so the content plus the arrow below it end at the button's top edge.
        dialog = UIDialogModal.Instantiate("select_buttons"
            , new Rect(RectInWCS.center.x - width/2
            , RectInWCS.yMin - dialogHeight - arrowStyle.SpriteSize.height
            , width, dialogHeight)
            , dialogRect =>
            {
                // The builder receives dialogRect and returns a node holding the frame, entries,
                // separators, caption and arrow.
                UINode dataNode = UINode.Create(null, "data");

                var frameStyle = UIRender.GetStyle("button_frame_shadow_hd");
                UIUtils.CreateDialogFrame(dataNode, "select_buttons_frame", dialogRect, frameStyle);

                for (var i = 0; i < States.Count; i++)
                {
                    var state = States[i];
                    // The index is copied because the for loop's variable is shared; without the
                    // copy every click lambda would see the final value.
                    var savedButtonIndex = i;
                    // створення кнопок в середині попапу
                    StatesButtons[i] = UIButton.Create(dataNode
                        , state + ".state"
                        , new Rect(dialogRect.x, dialogRect.y + i*buttonHeight,
                            width, buttonHeight)
                        , state
                        , labelStyle
                        , () =>
                        {
                            CurrentState = savedButtonIndex;
                            closeDialog();
                        }
                        , UIButtonHoverModificator.AppearingEffect);
                    // Tags is indexed in step with States, so a non-null Tags needs at least as
                    // many entries as States.
                    StatesButtons[i].Tag = Tags == null ? null : Tags[i];
                    // кожна кнопка + горизонтальна лінія внизу
                    var dividerStyle = UIRender.GetStyle("divider_hd");
                    // The divider is centred on the boundary under entry i: y = top + (i+1)*40 -
                    // half the divider height.
                    UIImage.Create(dataNode, "separator", new Rect(dialogRect.x,
                        dialogRect.y + (i + 1)*buttonHeight - dividerStyle.SpriteSize.height/2f, width, dividerStyle.SpriteSize.height)
                        , dividerStyle);
                }

                // рендер напису відносно клікабельних зон/кнопок в середині попапу
                UIText.Create(dataNode,
                    "label",
                    new Rect(dialogRect.x, dialogRect.y + buttonHeight*States.Count,
                        width, labelHeight), Caption,
                    UIRender.GetStyle("lobby_menu_select_button_label")); // position: bottom 

                // Arrow down.
                UIImage.Create(dataNode,
                    "select_buttons_arrow",
                    new Rect(dialogRect.xMin + dialogRect.width/2 - arrowStyle.SpriteSize.width/2,
                        dialogRect.yMax,
                        arrowStyle.SpriteSize.width, arrowStyle.SpriteSize.height),
                    arrowStyle);

                dataNode.ApplyBoundChildRectToSelf();

                return dataNode;
            }
            , UIDialog.FullScreenModal
            , UIDialog.BehaviourType.HideIfHidden, UIPriority.Dialog
            , null, 3f);
        // Marks the button Active while the popover is open; the Return callback below sets it
        // back to Normal.
        State = UIStyleStateType.Active;
        dialog.Return = () => { State = UIStyleStateType.Normal; };
    }

    protected override void ButtonAction()
    {
        // Pressing the button opens the popover.
        ShowSelectButtons();
    }

    #endregion
}
