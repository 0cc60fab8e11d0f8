/*
 * Shows a modal invitation from a player to a table. The title depends on whether the table is a
 * tournament table, and the body combines the inviter's nick with the table's string form.
 * Accepting starts observing the table and opens the main menu once that completes, while the
 * frame's close action removes the dialog.
 */
using UnityEngine;

public class UIDialogInvitation {
	public UIDialogInvitation() {
	}

	#region Public properties

	public static string ID {
		get {
			return "UIDialogInvitation";
		}
	}

	#endregion

	#region Instantiate/Destroy/Utility methods

	public static UIDialogModal Instantiate(PlayerInfo _Player, TableInfo _Table) {
		UIDialogModal _Dialog = null;

		System.Action Close = () => {
			if (_Dialog.IsNotNULL())
				_Dialog.Remove();
		};

		_Dialog = UIDialogModal.Instantiate(UIDialogInvitation.ID, 
			Account.instance.DialogHolder, new UISize(700.0F, 100.0F),
			(Rect _DialogRect) => {
				return UIWindowFrame.Create(null, "window", _DialogRect, (UINode _Frame, Rect _FrameRect) => {
					var Content = UITextPage.Create(_Frame, "content", _FrameRect, UIContentStyle.Modal, 
						_Table is PokerTournamentTableInfo ? Language.Get("MESSAGES_EVENT_TOURNAMENT_INVITE_TITLE") : Language.Get ("MESSAGES_EVENT_GAME_INVITE_TITLE"),
						Utility.StringFormat ( Language.Get ("MESSAGES_EVENT_INVITATION_PLAYERS_LABEL"), _Player.Nick ) + "\n" + _Table.ToString(), 
						new UIContentButton() { 
							Text = Language.Get ("MESSAGES_EVENT_GAME_INVITE_ACCEPT"), 
							Delegate = () => { 
								// If a view of this table already exists, accepting starts no
								// observe call. This delegate does not call Close itself.
								if (!TableManager.instance.HasTableView (_Table))
									TableManager.instance.Observe (_Table, () => {
										// The main menu is opened only from the callback passed to
										// Observe.
										MenuMain.Instantiate();
									});
							}
						}
						, Close
					);

					return Content.Rect;
				}, Close);
			}, true, null, UIPriority.Dialog, null, UIDialog.BehaviourType.Nothing
		);

		return _Dialog;
	}

	#endregion

}
