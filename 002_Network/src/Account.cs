/// <summary>
/// The logged-in account, filled from the login reply.
/// </summary>
public class Account
{
	#region Variables
	public static Account instance { get; private set; } = new Account();

	/// <summary>
	/// Whether the saved login may be used to log in without asking.
	/// </summary>
	public static bool AutoLogin { get; set; } = true;

	public AccountStatus Status { get; set; }

	/// <summary>
	/// The account's player ID, 0 when not logged in.
	/// </summary>
	public ulong ID { get; private set; }

	/// <summary>
	/// The login (e-mail) last used, kept after a logout.
	/// </summary>
	public string Login { get; private set; } = MutualPlayerPrefs.GetLogin(string.Empty);

	/// <summary>
	/// The token the server gave at login; it logs the account in again.
	/// </summary>
	public string AuthToken { get; private set; }

	/// <summary>
	/// The account's own player.
	/// </summary>
	public PlayerInfo Info { get; set; } = new PlayerInfo();

	public DailyBonusInfo DailyBonusInfo { get; set; }

	public MarathonDailyBonus MarathonDailyBonus { get; private set; } = new MarathonDailyBonus();

	/// <summary>
	/// The A/B test group, null when the account is in none
	/// </summary>
	public ABTest ABTest;
	public bool EnableMultiview;

	/// <summary>
	/// The largest buy-in of the tables played in each game.
	/// </summary>
	public readonly System.Collections.Generic.Dictionary<GameID, long> MaxPlayedBuyin = new System.Collections.Generic.Dictionary<GameID, long>();

	/// <summary>
	/// The marathon of daily bonuses.
	/// </summary>
	public MarathonDailyBonus MarathonInfo
	{
		get { return MarathonDailyBonus; }
	}
	public bool EnableVip;

	/// <summary>
	/// The chips won in the everyday lottery and not yet shown.
	/// </summary>
	public double LotteryPrize { get; set; }

	/// <summary>
	/// The node the account's dialogs are held by (none: they stand alone).
	/// </summary>
	public UINode DialogHolder { get; set; }
	#endregion

	#region Games
	/// <summary>
	/// The casino's game of the id; null for none.
	/// </summary>
	public GameInfo GetInfoByGameID(GameID _GameID)
	{
		return System.Enum.IsDefined(typeof(GameID), _GameID) && _GameID != GameID.INVALID ? new GameInfo(_GameID) : null;
	}

	/// <summary>
	/// True for a game of the casino this client knows (a friend may play one it does not).
	/// </summary>
	public bool IsGameEnabled(GameID _GameID)
	{
		return GetInfoByGameID(_GameID) != null;
	}

	/// <summary>
	/// The title of a game of the casino; the id itself for a game this client does not know.
	/// </summary>
	public string GetTitleByGameID(GameID _GameID)
	{
		GameInfo game = GetInfoByGameID(_GameID);
		return game != null ? game.Name : _GameID.ToString();
	}

	/// <summary>
	/// The casino's games that pass the filter, in the order asked.
	/// </summary>
	public System.Collections.Generic.List<GameInfo> GetGames(System.Predicate<GameInfo> _Filter, System.Comparison<GameInfo> _Order)
	{
		System.Collections.Generic.List<GameInfo> games = new System.Collections.Generic.List<GameInfo>();
		foreach (GameID id in System.Enum.GetValues(typeof(GameID)))
		{
			GameInfo game = GetInfoByGameID(id);
			if (game != null && _Filter(game))
				games.Add(game);
		}
		games.Sort(_Order);
		return games;
	}

	/// <summary>
	/// Opens the app of another game of the casino.
	/// </summary>
	public void GotoExternalApp(GameID _GameID)
	{
		GameInfo game = GetInfoByGameID(_GameID);
		if (game != null)
			UnityEngine.Application.OpenURL(game.AppUrl);
	}
	#endregion

	/// <summary>
	/// VIP accounts are shown in the VIP skin.
	/// </summary>
	public bool EnableVipSkin
	{
		get { return EnableVip; }
	}

	/// <summary>
	/// Takes the account from a successful login reply and saves its login and token for the next start, takes the
	/// saved multiview setting; loads the account's events history and hands the tournaments to the TournamentManager.
	/// </summary>
	public void OnLogin(Network.Packets.Login.ResponseArgs _Response)
	{
		Info = _Response.Player;
		Info.OnlineGID = AppConfig.GAME_ID;
		ID = _Response.Player.ID;
		Login = _Response.Login;
		AuthToken = _Response.AuthToken;
		ABTest = _Response.ABTest;
		MutualPlayerPrefs.SetLogin(Login);
		MutualPlayerPrefs.SetAuthToken(AuthToken);
		EnableMultiview = MutualPlayerPrefs.GetEnableMultiview(0) == 1;
		DailyBonusInfo = _Response.DailyBonus;
		MarathonDailyBonus.Init();
		EventManager.instance.Load(ID);
		TournamentManager.instance.Unitialize();
		TournamentManager.instance.Init(_Response.SitNGoTypes, _Response.ShootoutTypes, _Response.WeeklyTournaments);
	}

	/// <summary>
	/// Keeps the buy-in of a table the account sat down at when it is the largest so far in its game.
	/// </summary>
	public void SetMaxPlayedDeskCategoryID(GameID _Game, TableInfo.BuyinRange _Buyin)
	{
		long played;
		if (!MaxPlayedBuyin.TryGetValue(_Game, out played) || played < _Buyin.MinBuyin)
			MaxPlayedBuyin[_Game] = _Buyin.MinBuyin;
	}

	/// <summary>
	/// The bets at tables of a buy-in: a poker table's blinds, its maximum buy-in being a hundred big blinds
	/// ("50/100"); the buy-in range for the other games.
	/// </summary>
	public string GetDeskBetsStringByBuyIn(GameID _Game, TableInfo.BuyinRange _Buyin)
	{
		if (_Game != GameID.POKER)
			return Utility.ToDisplayCurrencyString(_Buyin.MinBuyin) + " - " + Utility.ToDisplayCurrencyString(_Buyin.MaxBuyin);
		long bigBlind = _Buyin.MaxBuyin / 100;
		return Utility.ToDisplayCurrencyString(bigBlind / 2) + "/" + Utility.ToDisplayCurrencyString(bigBlind);
	}

	/// <summary>
	/// Forgets the logged-in player; the saved login and token stay for the next login.
	/// </summary>
	public void DoLogout(bool _Quit)
	{
		Print.Log("Account: logout" + (_Quit ? " (quit)" : string.Empty));
		ID = 0;
		Info = new PlayerInfo();
		DailyBonusInfo = null;
		TournamentManager.instance.Unitialize();
		Status = AccountStatus.Disconnect;
	}
}
