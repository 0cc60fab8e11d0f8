/// <summary>
/// The Shootout tournaments dialog: what the tournament is, closed with OK.
/// </summary>
public static class UIDialogShootout
{
	public const string ID = "DIALOG_SHOOTOUT";

	public static UIDialogModal Instantiate()
	{
		return UIDialogText.Instantiate(ID, Language.Get("TOURNAMENTS_SHOOTOUT_BUTTON"), Language.Get("TOURNAMENTS_SHOOTOUT_DESCRIPTION"),
			new UIContentButton[] { new UIContentButton() { Text = Language.Get("GENERAL_OK"), Type = UIContentButton.ButtonType.Positive } });
	}
}
