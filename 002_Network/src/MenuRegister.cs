using UnityEngine;

/// <summary>
/// The registration screen, opened from the login screen: an e-mail and a password, checked as the login screen
/// checks them. Register sends the registration to the game server and logs the new account in through the login
/// screen; a refusal shows beside the form. Cancel (or Escape) goes back to the login screen.
/// </summary>
public class MenuRegister : MultiviewNode
{
	#region Variables
	private string		m_Login = string.Empty;
	private string		m_Password = string.Empty;
	private UIButton	m_Register;
	private UIText		m_ErrorText;
	#endregion

	public override UIEventType SupportEvents { get { return base.SupportEvents | UIEventType.Input; } }

	/// <summary>
	/// Replaces the views with the registration screen.
	/// </summary>
	public static MenuRegister Instantiate()
	{
		return MenuUtils.DetachAllAndAttachNew<MenuRegister>(MultiviewSlot.TopLeft);
	}

	#region MultiviewNode functions
	protected override void DoAwake()
	{
		base.DoAwake();
		Create(UICamera.viewPort);
		CreateView();
	}

	public override void OnDetachView()
	{
		base.OnDetachView();
		Remove();
	}

	public override void OnProcessEvent(UIEvent _Event)
	{
		base.OnProcessEvent(_Event);
		if (_Event.Type == UIEventType.Input && _Event.KeyCode == KeyCode.Escape)
		{
			UseEvent(_Event);
			Back();
		}
	}
	#endregion

	#region Interface
	private void CreateView()
	{
		UISkin skin = (UISkin)Resources.Load("Skins/Login", typeof(UISkin));
		UIUtils.CreateBackground(this, UIUtils.EBackroundType.Main);
		UIText.Create(this, "title", new Rect(0f, 12f, RectInLCS.width, 70f), Language.Get("LOGIN_REGISTER_BUTTON"), skin.GetStyle("menu_login_title"));

		float x = RectInLCS.width * 0.5f - 242f;
		UIImage.Create(this, "fields_image", new Rect(x, 415f, 481f, 112f), skin.GetStyle("textfield_two_lines"));
		UITextField login = UITextField.Create(this, "fields_login", new Rect(x, 415f, 480f, 53f), m_Login, Language.Get("LOGIN_EMAIL"), UIRender.GetStyle("textfield_email"), 255, true, UIKeyboardType.Email, true);
		UITextField password = UIPassField.Create(this, "fields_password", new Rect(x, 475f, 480f, 53f), m_Password, Language.Get("LOGIN_PASSWORD"), UIRender.GetStyle("textfield_password"), 255, true, UIKeyboardType.Password);
		login.TextChanged += _Text => { m_Login = _Text; UpdateRegisterCondition(); };
		password.TextChanged += _Text => { m_Password = _Text; UpdateRegisterCondition(); };
		// Return in the e-mail goes on to the password; Return in the password registers when the form allows it.
		login.EditingEndedChangesConfirmed += _Text => password.StartEditing();
		password.EditingEndedChangesConfirmed += _Text => { if (m_Register.Condition) Register(); };
		login.ControlSwitchRequested += password.StartEditing;
		password.ControlSwitchRequested += login.StartEditing;

		m_Register = UIButton.Create(this, "button_register", new Rect(x + 4f, 551f, 228f, 51f), false, false, false, Language.Get("LOGIN_REGISTER_BUTTON"), UIContentButton.ButtonType.Positive.ToStyle(), Register);
		UIButton.Create(this, "button_back", new Rect(x + 252f, 551f, 228f, 51f), true, false, false, Language.Get("GENERAL_CANCEL"), UIContentButton.ButtonType.Neutral.ToStyle(), Back);
		m_ErrorText = UIText.Create(this, "error_label", new Rect(RectInLCS.width * 0.5f - 473f, 415f, 227f, 112f), string.Empty, skin.GetStyle("error_label"));
	}

	/// <summary>
	/// Register is enabled only when both fields are filled and the e-mail is valid, as the login button is.
	/// </summary>
	private void UpdateRegisterCondition()
	{
		m_Register.Condition = !string.IsNullOrEmpty(m_Login) && !string.IsNullOrEmpty(m_Password) && m_Login.IsEmailAddressValid();
	}
	#endregion

	#region Actions
	private void Register()
	{
		string login = m_Login, password = m_Password;
		m_ErrorText.Text = string.Empty;
		LoginManager.Instance.Register(login, password)
			.OnSuccess(_ => MenuLogin.Login(LoginManager.Instance.PokerLogin(login, password)))
			.OnFail(_Error =>
			{
				Print.LogError("Register fail: " + _Error);
				if (m_ErrorText.IsNotNULL())
					m_ErrorText.Text = _Error;
			});
	}

	private void Back()
	{
		MenuLogin.Instantiate(true, false);
	}
	#endregion
}
