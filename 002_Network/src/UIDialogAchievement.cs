/*
 * Builds a modal dialog announcing an achievement inside the account's dialog holder. A window
 * frame holds a notification panel with an OK button. The helpers add a second button, a flag text
 * and a flag icon only when the achievement belongs to a game other than AppConfig.GAME_ID;
 * otherwise they return null. The second button's action switches to that other game.
 */
using UnityEngine;

public class UIDialogAchievement {
	public UIDialogAchievement() {
	}

	#region Public properties

	public static string ID {
		get {
			return "UIDialogProperty_{0}";
		}
	}

	#endregion

	#region Instantiate/Destroy/Utility methods

	public static UIDialogModal Instantiate(Achievement _Achievement) {
		UIDialogModal _Dialog = null;

		// Close captures _Dialog, which is assigned only after UIDialogModal.Instantiate returns.
		// A Close run before then finds it null and does nothing.
		System.Action Close = () => {
			if (_Dialog.IsNotNULL())
				_Dialog.Remove();
		};

		_Dialog = UIDialogModal.Instantiate(UIDialogAchievement.ID, Account.instance.DialogHolder, new UISize(756.0F, 560.0F),
			(Rect _DialogRect) => {
				return UIWindowFrame.Create(null, "Window_NotificationDialog", _DialogRect, (UINode _Frame, Rect _FrameRect) => {
					var _Content = UIDialogNotificationContent.Create(_Frame, _FrameRect, 
						Language.Get ("ACHIEVEMENT").ToUpperInvariant (), null, _Achievement.DefName, false, _Achievement.Descr,
						UIDialogNotificationContent.BannerColor.Cyan,
						AtlasManager.Instance.PrefetchAchievementIcon(_Achievement.Icon.ToString()), 
						Language.Get ("GENERAL_OK").ToUpperInvariant (), Close, GetSecondButtonText(_Achievement.GameID), 
						() => {
					    // Switches to the achievement's game and then closes the dialog. For the
					    // current game PlayIn returns at once, and the button text is null.
					    PlayIn(_Achievement.GameID);
							Close();
						}, null, 
						GetFlagText(_Achievement.GameID), GetFlagIconStyle(_Achievement.GameID),
						true
					);

					return _Content.Rect;
				}, Close);
			}, 
			true, null, UIPriority.Dialog, null, UIDialog.BehaviourType.HideIfHidden
		);

		return _Dialog;
	}

	private static UIStyle GetFlagIconStyle(GameID _GameId) {
		if (AppConfig.GAME_ID == _GameId) {
			return null;
		}

		GameInfo gameInfo = Account.instance.GetInfoByGameID(_GameId);
		// An icon needs known game info with a positive IconID. Without one there is no icon, but
		// GetFlagText can still return the game's name.
		if (gameInfo == null || gameInfo.IconID <= 0) {
			return null;
		}

		return AtlasManager.Instance.PrefetchGameIcon(gameInfo.IconID);
	}

	private static string GetFlagText(GameID _GameId) {
		if (AppConfig.GAME_ID == _GameId) {
			return null;
		}

		GameInfo gameInfo = Account.instance.GetInfoByGameID(_GameId);
		if (gameInfo == null) {
			return null;
		}

		return gameInfo.Name;
	}

	private static string GetSecondButtonText(GameID _GameId) {
		if (AppConfig.GAME_ID == _GameId) {
			return null;
		}

		GameInfo gameInfo = Account.instance.GetInfoByGameID(_GameId);
		if (gameInfo == null) {
			return null;
		}

		// Fills the localized PLAY_IN format with the game's name and upper-cases the result.
		return Utility.StringFormat ( Language.Get ("PLAY_IN"), gameInfo.Name).ToUpperInvariant ();
	}

	private static void PlayIn(GameID _GameId) {
		if (_GameId == AppConfig.GAME_ID) {
			return;
		}

		Account.instance.GotoExternalApp (_GameId);
	}

	#endregion

}
