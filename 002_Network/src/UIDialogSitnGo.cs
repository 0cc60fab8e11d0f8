/// <summary>
/// The Sit &amp; Go tournaments dialog: what the tournament is, closed with OK.
/// </summary>
public static class UIDialogSitnGo
{
	public const string ID = "DIALOG_SITNGO";

	public static UIDialogModal Instantiate()
	{
		return UIDialogText.Instantiate(ID, Language.Get("TOURNAMENTS_SITNGO_BUTTON"), Language.Get("TOURNAMENTS_SITNGO_DESCRIPTION"),
			new UIContentButton[] { new UIContentButton() { Text = Language.Get("GENERAL_OK"), Type = UIContentButton.ButtonType.Positive } });
	}
}
