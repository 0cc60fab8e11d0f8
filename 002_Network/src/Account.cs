/// <summary>
/// The logged-in player's account
/// </summary>
public class Account
{
	public static Account instance { get; private set; } = new Account();

	/// <summary>
	/// The account's player ID, 0 when not logged in.
	/// </summary>
	public ulong ID { get; private set; }
	public string AuthToken;
	public PlayerInfo Info = new PlayerInfo();

	public DailyBonusInfo DailyBonusInfo { get; set; }

	public MarathonDailyBonus MarathonDailyBonus { get; private set; } = new MarathonDailyBonus();
	/// <summary>
	/// The A/B test group, null when the account is in none
	/// </summary>
	public ABTest ABTest;
	public bool EnableMultiview;
	public bool EnableVip;
}
