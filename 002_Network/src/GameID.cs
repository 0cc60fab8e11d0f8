/// <summary>
/// The games of the casino, by the number the server sends (GID).
/// </summary>
public enum GameID
{
	INVALID = 0,
	POKER = 1,
	BLACKJACK = 2,
	ROULETTE = 3
}
