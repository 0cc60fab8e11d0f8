/// <summary>
/// Plain data record of one player's result: Place, MoneyWon, MoneyLeft, TotalBet, Nick, Pid, Cards
/// and Cost.
/// </summary>
public class Winner
{
	public int Place { get; set; }
	public long MoneyWon { get; set; }
	public long MoneyLeft { get; set; }
	public long TotalBet { get; set; }
	public string Nick { get; set; }
	public ulong Pid { get; set; }
	public CardInfo[] Cards { get; set; }
	public Cost Cost { get; set; }
}
