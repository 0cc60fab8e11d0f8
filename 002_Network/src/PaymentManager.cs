/// <summary>
/// In-app payments
/// </summary>
public class PaymentManager
{
	/// <summary>
	/// How a store error is handled: shown to the player as an error, or ignored
	/// </summary>
	public enum ErrorHandler
	{
		Error,
		Ignore,
	}
}
