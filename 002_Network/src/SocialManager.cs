/// <summary>
/// The social sign-in service of this build (Facebook): the login screen's social button and the chips given for
/// the first social login.
/// </summary>
public class SocialManager : ILoginInterfaceProvider
{
	#region Variables
	public static SocialManager Instance { get; } = new SocialManager();
	#endregion

	#region Properties
	/// <summary>
	/// The chips a social login gives, 0 while the remote config keeps the reward off.
	/// </summary>
	public long Bonus
	{
		get { return RemoteConfig.SocialLoginRewardEnabled ? AppConfig.SOCIAL_LOGIN_BONUS : 0; }
	}

	public string LoginLabel
	{
		get { return Language.Get("LOGIN_FACEBOOK"); }
	}

	public string LoginIcon
	{
		get { return "button_login_facebook_icon"; }
	}

	public UIStyle LoginButton
	{
		get { return UIRender.GetStyle("button_login_facebook"); }
	}
	#endregion
}
