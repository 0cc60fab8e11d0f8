/// <summary>
/// In-app payments: a plain stand-in for the store's billing service. Nothing can be bought (gift purchases not
/// available, no products) unless a test's own call sets it.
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

	public static PaymentManager instance { get; private set; } = new PaymentManager();

	/// <summary>
	/// Chips can be bought as a gift for another player
	/// </summary>
	public bool GiftPurchaseAvaible { get; set; }
}
