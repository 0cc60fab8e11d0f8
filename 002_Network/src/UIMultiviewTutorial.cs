/// <summary>
/// The tutorial on playing several tables at once (multiview), shown as a dialog until closed or killed.
/// </summary>
public static class UIMultiviewTutorial
{
	private const string			ID = "MULTIVIEW_TUTORIAL";
	private static UIDialogModal	s_Dialog;

	public static void Create()
	{
		s_Dialog = UIDialogText.Instantiate(ID, Language.Get("MULTIVIEW_TUTORIAL_TITLE"), Language.Get("MULTIVIEW_TUTORIAL_TEXT"),
			new UIContentButton[] { new UIContentButton() { Text = Language.Get("GENERAL_OK"), Type = UIContentButton.ButtonType.Positive } });
	}

	public static bool TutorialInProgress()
	{
		return s_Dialog.IsNotNULL();
	}

	public static void KillTutorial()
	{
		if (s_Dialog.IsNotNULL())
			s_Dialog.Remove(false);
		s_Dialog = null;
	}
}
