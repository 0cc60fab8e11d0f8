/// <summary>
/// The old app's native settings on a platform; each value is null when the old app never stored it
/// </summary>
public interface IMutualPlayerPrefs
{
	int? BonusEarned { get; }
	string AuthToken { get; }
	string Login { get; }
	string Password { get; }
	float? Volume { get; }
	int? PokerTableSeats { get; }
	int? PokerTableSpeed { get; }
	int? PokerTableFull { get; }
	int? PokerTableDifficulty { get; }
	int? PokerDeskCategory { get; }
	int? PokerTableVIP { get; }
	int? LoginType { get; }
	string VRSpeechLanguage { get; }
	int? VREnabled { get; }
	int? EnableMultiview { get; }
	int? EnableCardHints { get; }
	int? EnableGifts { get; }
	int? EnableFriendsOnlineStatuses { get; }
	int? EnableVibration { get; }
}
