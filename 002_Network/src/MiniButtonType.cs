/// <summary>
/// The lobby's minibuttons
/// </summary>
public enum MiniButtonType
{
	SignIn,
	Tournaments,
	Quests,
	MoreGames,
	Bonus,
	Store,
	Offerwall,
	DailyBonus,
	Lottery,
	Tutorial,
}
