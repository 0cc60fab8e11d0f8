using System.Linq;

/// <summary>
/// The Sit &amp; Go tournaments dialog: what the tournament is and the kinds of its tables that the login reply
/// gave, closed with OK.
/// </summary>
public static class UIDialogSitnGo
{
	public const string ID = "DIALOG_SITNGO";

	public static UIDialogModal Instantiate()
	{
		string[] types = (TournamentManager.instance.SitNGoTournamentDeskTypes ?? new SitNGoTournamentDeskType[0]).Select(t => t.Name).ToArray();
		return UIDialogText.Instantiate(ID, Language.Get("TOURNAMENTS_SITNGO_BUTTON"), string.Join("\n", new[] { Language.Get("TOURNAMENTS_SITNGO_DESCRIPTION") }.Concat(types).ToArray()),
			new UIContentButton[] { new UIContentButton() { Text = Language.Get("GENERAL_OK"), Type = UIContentButton.ButtonType.Positive } });
	}
}
