using System;

/// <summary>
/// The program's settings. Server names are settings: each reads the environment variable "GAME_" + its name
/// (set by the host or a test to point the program at this machine) and falls back to its built-in value.
/// </summary>
public static class AppConfig
{
	#region Build
	/// <summary>
	/// The game this client plays.
	/// </summary>
	public const GameID GAME_ID = GameID.POKER;

	/// <summary>
	/// Client type sent to the remote config server, which answers the settings kept for it
	/// </summary>
	public const string CLIENT_TYPE = "android";

	/// <summary>
	/// HD (tablet) build
	/// </summary>
	public const bool IS_HD = false;

	/// <summary>
	/// The games this client holds: poker, not roulette
	/// </summary>
	public const bool IS_POKER = true;
	public const bool IS_ROULETTE = false;

	public const bool SUPPORT_DAILY_BONUS = true;
	public const bool SUPPORT_LOTTERY = true;
	public const bool SUPPORT_OFFERWALL = true;
	public const bool SUPPORT_VIDEOOFFERS = false;
	public const bool SUPPORT_DAILYQUESTS = true;

	/// <summary>
	/// Level at which multiview opens automatically
	/// </summary>
	public const int MULTIVIEW_LEVEL_RESTRICTION = 5;

	/// <summary>
	/// Login types (AccountType values, comma separated) offered when the remote config names none
	/// </summary>
	public const string AVAIBLE_LOGIN_TYPES = "0,1,100";

	/// <summary>
	/// Chips given for the first login through the social sign-in service, while the remote config offers it
	/// </summary>
	public const long SOCIAL_LOGIN_BONUS = 10000;

	/// <summary>
	/// The game's title in the player's language
	/// </summary>
	public static string LOCALIZED_TITLE_NAME { get { return Language.Get("TITLE_NAME"); } }

	public const Project.SendChipsMode SEND_CHIPS_MODE = Project.SendChipsMode.SendAndBuy;

	/// <summary>
	/// Names of the old Android app's shared preference files
	/// </summary>
	public static readonly SharedPreferenceNames SHARED_PREFERENCE_NAMES = new SharedPreferenceNames() {
		POKERIST = "settings",
		LOGIN = "login",
		VIP_MULTIVIEW = "lobby_vip_multiview",
		MULTIVIEW = "lobby_multiview",
		VIP = "lobby_vip",
		EMPTY = "lobby",
	};
	#endregion

	#region Servers
	public static string DEFAULT_HTTP_SCHEME { get { return Setting("DEFAULT_HTTP_SCHEME", "https://"); } }
	public static string PUBLIC_DOMAIN_NAME { get { return Setting("PUBLIC_DOMAIN_NAME", "casino.example"); } }
	public static string AUTOMATION_DOMAIN_NAME { get { return Setting("AUTOMATION_DOMAIN_NAME", "casino.example"); } }
	public static string SUPPORT_DOMAIN_NAME { get { return Setting("SUPPORT_DOMAIN_NAME", "support.casino.example"); } }
	public static string HELP_FAQ_TERMS_DOMAIN { get { return Setting("HELP_FAQ_TERMS_DOMAIN", "help.casino.example"); } }
	public static string SCREENSHOT_URL { get { return Setting("SCREENSHOT_URL", "https://screenshots.casino.example/upload"); } }
	public static string DOWNLOAD_OLD_VERSION_URL { get { return Setting("DOWNLOAD_OLD_VERSION_URL", "https://casino.example/download"); } }
	public static string DEFAULT_PROXY_URL { get { return Setting("DEFAULT_PROXY_URL", string.Empty); } }
	public static string SUPPORT_EMAIL { get { return Setting("SUPPORT_EMAIL", "support@casino.example"); } }

	/// <summary>
	/// Statistic hosts used when the remote config names none (comma separated setting)
	/// </summary>
	public static string[] STATISTIC_HOSTS { get { return Setting("STATISTIC_HOSTS", "stats.casino.example").Split(','); } }

	/// <summary>
	/// The game server's address, host:port
	/// </summary>
	public static string GAME_SERVER { get { return Setting("SERVER", "127.0.0.1:8700"); } }
	#endregion

	/// <summary>
	/// The value of the setting GAME_{_Name}, or the default when it is not set
	/// </summary>
	static string Setting(string _Name, string _Default)
	{
		string _Value = Environment.GetEnvironmentVariable("GAME_" + _Name);
		return string.IsNullOrEmpty(_Value) ? _Default : _Value;
	}
}
