using System.Linq;

/// <summary>
/// The Shootout tournaments dialog: what the tournament is and the kinds of its tables that the login reply
/// gave, closed with OK.
/// </summary>
public static class UIDialogShootout
{
	public const string ID = "DIALOG_SHOOTOUT";

	public static UIDialogModal Instantiate()
	{
		string[] types = (TournamentManager.instance.ShootoutTournamentDeskTypes ?? new ShootoutTournamentDeskType[0]).Select(t => t.Name).ToArray();
		return UIDialogText.Instantiate(ID, Language.Get("TOURNAMENTS_SHOOTOUT_BUTTON"), string.Join("\n", new[] { Language.Get("TOURNAMENTS_SHOOTOUT_DESCRIPTION") }.Concat(types).ToArray()),
			new UIContentButton[] { new UIContentButton() { Text = Language.Get("GENERAL_OK"), Type = UIContentButton.ButtonType.Positive } });
	}
}
