/// <summary>
/// One playing card: rank 2..14 (ace high) and suit 0..3.
/// </summary>
public class CardInfo
{
	public int Rank;
	public int Suit;
}
