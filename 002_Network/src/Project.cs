/// <summary>
/// Project-wide modes that the remote config can switch
/// </summary>
public static class Project
{
	/// <summary>
	/// How a send chips intent is handled: sending only, or sending with buying chips as a gift
	/// </summary>
	public enum SendChipsMode
	{
		SendOnly,
		SendAndBuy,
	}
}
