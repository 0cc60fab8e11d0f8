/*
 * Builds a panel with two large tournament buttons, Sit'n'Go and shootout, placed symmetrically
 * about the center. Unless only buttons are wanted, a description panel goes under each. The
 * static Create makes the node, then the private Create lays out its children. Each button first
 * runs the optional close callback, then opens its dialog.
 */
using System;
using UnityEngine;

public class UITournamentButtons : UINode
{
	public static UITournamentButtons Create(
		UINode _Group,
		Rect _Rect,
		Action _Close,
		bool _OnlyButtons)
	{
		UITournamentButtons node = UITools.CreateObject<UITournamentButtons>(_Group, "tournamentButtons");
		node.Create(_Rect, _Close, _OnlyButtons);
		return node;
	}

	private void Create(
		Rect _Rect,
		Action _Close,
		bool _OnlyButtons)
	{
		base.Create(_Rect);
		UISize buttonSize = new UISize(348, 296);
		// Buttons-only mode splits the leftover width into three equal gaps. With width 1200 the
		// margin is (1200-696)/6 = 84, so the buttons start at x 168 and 684, leaving 168 on each
		// side and between them.
		float buttonsMargin = _OnlyButtons ? 0.5f * (RectInLCS.width - 2*buttonSize.width)/3f : 45;
		// Buttons-only mode centers the buttons vertically; otherwise they sit at 150, above the
		// description panels.
		float yPos = _OnlyButtons ? (RectInLCS.height - buttonSize.height) * 0.5f : 150f;
		Rect sitboundRect = new Rect(RectInLCS.center.x - buttonsMargin - buttonSize.width, yPos, buttonSize.width, buttonSize.height);
		Rect shootoutRect = new Rect(RectInLCS.center.x + buttonsMargin, yPos, buttonSize.width, buttonSize.height);

		UIButton.Create(this, "tournaments_sit_button", sitboundRect, true, true, false, string.Empty, _Parent =>
		                {
			UIImage.Create(_Parent, "icon", _Parent.RectInLCS, UIRender.GetStyle("sit_image"));
            UIText.Create(_Parent, "label", _Parent.RectInLCS, Language.Get("TOURNAMENTS_SITNGO_BUTTON"), UIRender.GetStyle("big_buttons_label"));
		}, UIRender.GetStyle("tournaments_sit_button"), () =>
		                {
			// The callback may be null, and it runs before the dialog opens.
			if (_Close != null)
				_Close();

			UIDialogSitnGo.Instantiate();
		}, UIButtonHoverModificator.AppearingEffect);

		UIButton.Create(this, "tournaments_shootout_button", shootoutRect, true, true, false, string.Empty, _Parent =>
		                {
			UIImage.Create(_Parent, "icon", _Parent.RectInLCS, UIRender.GetStyle("shootout_image"));
            UIText.Create(_Parent, "label", _Parent.RectInLCS, Language.Get("TOURNAMENTS_SHOOTOUT_BUTTON"), UIRender.GetStyle("big_buttons_label"));
		}, UIRender.GetStyle("tournaments_shootout_button"), () =>
		                {
			if (_Close != null)
				_Close();

			// When multiview is off, the tutorial opens instead of the shootout dialog.
			if (Account.instance.EnableMultiview)
			    UIDialogShootout.Instantiate();
			else
                UIMultiviewTutorial.Create();
		}, UIButtonHoverModificator.AppearingEffect);

		if (!_OnlyButtons)
		{
			// Each panel is 4 units wider than a button and keeps the same 45-unit gap from the
			// center.
			UISize holderSize = new UISize(buttonSize.width + 4f, 140f);
			Rect leftHolderRect  = new Rect(RectInLCS.center.x - 45f - holderSize.width, 480, holderSize.width, holderSize.height);
			Rect rightHolderRect = new Rect(RectInLCS.center.x + 45f, 480, holderSize.width, holderSize.height);

			UIImage leftHolder  = UIImage.Create(this, "leftHolder",  leftHolderRect,  UIRender.GetStyle("tournaments_panel"));
			UIImage rightHolder = UIImage.Create(this, "rightHolder", rightHolderRect, UIRender.GetStyle("tournaments_panel"));

			UIText.Create(leftHolder,  "leftHolderLabel",  leftHolder.RectInLCS,  Language.Get("TOURNAMENTS_SITNGO_DESCRIPTION"),  UIRender.GetStyle("tournaments_panel_label"));
            UIText.Create(rightHolder, "rightHolderLabel", rightHolder.RectInLCS, Language.Get("TOURNAMENTS_SHOOTOUT_DESCRIPTION"), UIRender.GetStyle("tournaments_panel_label"));
		}
	}
}
