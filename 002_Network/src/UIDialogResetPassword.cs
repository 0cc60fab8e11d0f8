/// <summary>
/// The dialog resetting a forgotten password, opened from the login screen; a touch outside closes it.
/// </summary>
public static class UIDialogResetPassword
{
	public const string ID = "UIDialogResetPassword";

	public static UIDialogModal Instantiate()
	{
		return UIDialogModal.Instantiate(ID, null, null, UIDialog.FullScreenModal, null, UIDialog.BehaviourType.Nothing);
	}
}
