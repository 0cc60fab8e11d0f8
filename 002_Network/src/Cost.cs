/// <summary>
/// Plain data record of a CardCombination with HighCard, LowCard, Suit and Cards.
/// </summary>
public class Cost
{
	public CardCombination Combination { get; set; }
	public int HighCard { get; set; }
	public int LowCard { get; set; }
	public int Suit { get; set; }
	public CardInfo[] Cards { get; set; }
}
