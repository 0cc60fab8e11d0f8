/// <summary>
/// The dialog choosing a gift for players at a table.
/// </summary>
public static class UIDialogGiftsShop
{
	public const string ID = "UIDialogGiftsShop";

	/// <summary>
	/// Opens the dialog for the players (the first is the one chosen), the list locked or open to changes.
	/// </summary>
	public static UIDialogModal Instantiate(Table _Table, PlayerInfo[] _Players, bool mIsLockedPlayers)
	{
		return UIDialogModal.Instantiate(ID, _Table, delegate(UnityEngine.Rect _Rect)
		{
			UINode content = UINode.Create(null, "gifts_shop", _Rect);
			for (int i = 0; i < _Players.Length; i++)
				UIText.Create(content, "player_" + i, new UnityEngine.Rect(0, i * 40, _Rect.width, 40), _Players[i].Nick, UIRender.GetStyle("dialog_text"));
			return content;
		}, true, null, UIDialog.BehaviourType.HideIfHidden);
	}

	/// <summary>
	/// Closes the dialog when it is open.
	/// </summary>
	public static void DestroyInstance()
	{
		UnityEngine.GameObject dialog = UnityEngine.GameObject.Find(ID);
		if (dialog != null)
			dialog.GetComponent<UIDialogModal>().Remove(false);
	}
}
