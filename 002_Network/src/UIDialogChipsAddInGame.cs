/*
 * Shows an add-chips dialog for a table. The lower bound is the table's minimum buy-in, and the
 * upper bound is the lesser of the account's real amount and the table's maximum buy-in. If that
 * range is valid, a chips selector opens with a confirm path and a store path. Otherwise
 * GameManager.IsEnoughChips handles the shortfall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDialogChipsAddInGame {
	public UIDialogChipsAddInGame() {
	}

	public static string ID {
		get {
			return "UIDialogChipsAddInGame";
		}
	}

	public static void Instantiate(Table _Table) {
		UIDialogModal Dialog = null;

		System.Action Close = () => {
			if (Dialog.IsNotNULL())
				Dialog.Remove();
		};

		long Min = (long)_Table.Session.Table.Buyin.MinBuyin;
		// Examples: a balance of 5000 with a MaxBuyin of 2000 gives Max 2000, and a balance of
		// 1500 gives Max 1500. The long cast drops fractions.
		long Max = (long)Math.Min(Account.instance.Info.RealAmount, _Table.Session.Table.Buyin.MaxBuyin);
		// With no previous buy-in, the default is the midpoint, so Min 100 and Max 2000 give 1050.
		// Otherwise the previous buy-in is capped at Max but not raised to Min.
		double DefaultValue = _Table.Session.Table.YourBuyIn == 0.0F ? (Min + Max) * 0.5 : Math.Min(_Table.Session.Table.YourBuyIn, Max);

		if (Max >= Min)
		{
			// These resolvers re-read the balance each time they are called, so the upper limit
			// follows balance changes while the dialog is open.
			Func<double> MaxValueResolver = () => {
				return (long)Math.Min(Account.instance.Info.RealAmount, _Table.Session.Table.Buyin.MaxBuyin);
			};
			Func<double> MaxOverResolver = () => {
				return (long)Math.Min(Account.instance.Info.RealAmount, _Table.Session.Table.Buyin.MaxBuyin);
			};


			Dialog = UIDialogModal.Instantiate(UIDialogChipsAddInGame.ID, _Table, (Rect _DialogRect) => {
				return UIWindowFrame.Create(null, "window_chips", _DialogRect, (UINode _Frame, Rect _FrameRect) => {
					// The boolean passed is true when the balance, not the table, sets the upper
					// limit.
					var Content = UIChips.Create(_Frame, "frame_chips", _FrameRect,
						Language.Get ("DIALOG_CHIPS_ADDINGAME_TITLE"), 
						Min, MaxValueResolver, DefaultValue,
						Language.Get ("DIALOG_CHIPS_ADDINGAME_BUTTON"), 
						Language.Get ("DIALOG_CHIPS_BUY_CHIPS"), Max < _Table.Session.Table.Buyin.MaxBuyin, 
						MaxOverResolver, MaxOverResolver
					);
					// The chosen amount is not used here. Confirming closes the dialog and shows
					// an info message.
					Content.ChipsAction = (_Amount) => {
						Close();
						UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, Language.Get ("GENERAL_INFO"), Language.Get("DIALOG_CHIPS_ADDINGAME_INFO"), true, UIDialog.BehaviourType.HideIfHidden, true);
					};
					Content.ChipsOverMax = () => {
						Close();

						StatisticManager.LogUIButtonClick("buyin_store_button");

						StoreItem.Select Resolver = (List<StoreItem> _Items) => {
							// Picks the first store item that covers the shortfall. A selected
							// value of 3000 with a balance of 1200 needs an item with Amount ≥
							// 1800; the list order decides ties, and null is returned when none
							// qualifies.
							double Difference = Content.ValueGUI - Account.instance.Info.RealAmount;
							foreach(var item in _Items)
								if (item.Amount >= Difference)
									return item;
							return null;
						};
						MenuStore.Instantiate(UIStore.PageType.Chips, Resolver);
						
					};

					return Content.Rect;
				}, Close);
			}, true, null, UIDialog.BehaviourType.HideIfHidden
			);
		}
		else
		{
			// This branch is reached when the balance is below the table's minimum buy-in, which
			// makes Max smaller than Min.
			GameManager.instance.IsEnoughChips(Min, null, "NOT_ENOUGH_CHIPS_TITLE_FOR_PLAY", "NOT_ENOUGH_CHIPS_MESSAGE", null);
		}
	}
}
