/// <summary>
/// Poker hand ranks, weakest first.
/// </summary>
public enum CardCombination
{
	HighCard,
	Pair,
	TwoPairs,
	ThreeOfAKind,
	Straight,
	Flush,
	FullHouse,
	FourOfAKind,
	StraightFlush,
	RoyalFlush
}
