/// <summary>
/// The account's balance changed.
/// </summary>
public class BalanceUpdateEventsArgs : EventArgs
{
	public BalanceUpdateEventsArgs(double _Amount, double _FreeAmount)
	{
		Amount = _Amount;
		FreeAmount = _FreeAmount;
	}

	public double Amount { get; private set; }
	public double FreeAmount { get; private set; }
}
