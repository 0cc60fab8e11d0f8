/// <summary>
/// The logged-in player's account
/// </summary>
public class Account
{
	public static Account instance { get; private set; } = new Account();

	public long ID;
	public string AuthToken;
	public PlayerInfo Info = new PlayerInfo();
	/// <summary>
	/// The A/B test group, null when the account is in none
	/// </summary>
	public ABTest ABTest;
	public bool EnableMultiview;
	public bool EnableVip;
}
