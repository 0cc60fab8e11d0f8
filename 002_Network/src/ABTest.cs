/// <summary>
/// The A/B test group the server puts the account in
/// </summary>
public class ABTest
{
	/// <summary>
	/// Hide the sign in minibutton from low-level players
	/// </summary>
	public bool HideSigninMinibutton;
}
