using UnityEngine;

/// <summary>
/// The dialog resetting a forgotten password, opened from the login screen: the account's e-mail and a send button;
/// the game server's answer (the mail sent, or its refusal) shows in the dialog. A touch outside closes it.
/// </summary>
public static class UIDialogResetPassword
{
	public const string ID = "UIDialogResetPassword";
	private const float ROW = 70f;

	public static UIDialogModal Instantiate()
	{
		return UIDialogModal.Instantiate(ID, null, _Rect => UIWindowFrame.Create(null, "window", _Rect, (_Frame, _Inner) =>
		{
			UIText.Create(_Frame, "title", new Rect(_Inner.x, _Inner.y, _Inner.width, ROW), Language.Get("LOGIN_FORGOT_PASSWORD"), UIRender.GetStyle("dialog_modal_title"));
			UITextField email = UITextField.Create(_Frame, "fields_email", new Rect(_Inner.x, _Inner.y + ROW, _Inner.width, 53f), Account.instance.Login, Language.Get("LOGIN_EMAIL"), UIRender.GetStyle("textfield_email"), 255, true, UIKeyboardType.Email, true);
			UIText answer = UIText.Create(_Frame, "answer", new Rect(_Inner.x, _Inner.y + 2 * ROW, _Inner.width, ROW), string.Empty, UIRender.GetStyle("dialog_modal_text"));
			UIButton.Create(_Frame, "button_send", new Rect(_Inner.x, _Inner.y + 3 * ROW, _Inner.width, UIContentButton.HEIGHT), true, false, false, Language.Get("RESET_PASSWORD_SEND"), UIContentButton.ButtonType.Positive.ToStyle(), () => Send(email.Text, answer));
			return new Rect(_Inner.x, _Inner.y, _Inner.width, 4 * ROW);
		}, null), UIDialog.FullScreenModal, null, UIDialog.BehaviourType.Nothing);
	}

	/// <summary>
	/// Asks the game server to reset the password of the e-mail's account and shows its answer.
	/// </summary>
	private static void Send(string _Email, UIText _Answer)
	{
		System.Action<string> show = _Text =>
		{
			Print.Log("Reset password: " + _Text);
			if (_Answer.IsNotNULL())
				_Answer.Text = _Text;
		};
		LoginManager.Instance.ResetPassword(_Email).OnSuccess(_ => show(Language.Format("RESET_PASSWORD_SENT", _Email))).OnFail(show);
	}
}
