/// <summary>
/// The dialog choosing a gift for players at a table.
/// </summary>
public static class UIDialogGiftsShop
{
	public const string ID = "UIDialogGiftsShop";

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
