/// <summary>
/// The dialog of the marathon daily bonus.
/// </summary>
public static class UIDialogMarathon
{
	public const string ID = "UIDialogMarathon";

	/// <summary>
	/// Opens the dialog; opened automatically, it is not opened that way again.
	/// </summary>
	public static UIDialogModal Instantiate(bool _Automatically)
	{
		if (_Automatically)
			Account.instance.MarathonDailyBonus.Shown = true;
		return UIDialogText.Instantiate(ID, Language.Get("MARATHON_TITLE"), Language.Get("MARATHON_TEXT"), true, UIDialog.BehaviourType.Nothing, true);
	}
}
