using System.Xml.Linq;

/// <summary>
/// The A/B test group the server puts the account in
/// </summary>
public class ABTest
{
	/// <summary>
	/// When the auto-rebuy tops the stack up: never offered (HIDE), below a share of the buy-in, or below a big blind
	/// </summary>
	public enum AutoRebuyThreshold
	{
		HIDE,
		LESS_PERCENT_25,
		LESS_PERCENT_50,
		LESS_PERCENT_75,
		LESS_BIG_BLIND,
	}

	/// <summary>
	/// Hide the sign in minibutton from low-level players
	/// </summary>
	public bool HideSigninMinibutton;

	public AutoRebuyThreshold AutorebuyThreshold;

	/// <summary>
	/// The group from the login reply's ABTEST node; null when the account is in none
	/// </summary>
	public static ABTest Parse(XElement _Node)
	{
		if (_Node == null)
			return null;
		return new ABTest()
		{
			HideSigninMinibutton = _Node.GetBoolAttr("HIDESIGNIN", false),
			AutorebuyThreshold = _Node.GetEnumAttr("AUTOREBUY", AutoRebuyThreshold.HIDE)
		};
	}
}
