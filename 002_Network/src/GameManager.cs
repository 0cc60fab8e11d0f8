using UnityEngine;

/// <summary>
/// The program's start: its Awake does what the first scene held, creating the managers that the rest of the
/// program reaches through their instance or that work on their own.
/// </summary>
public class GameManager : MonoBehaviour
{
	#region Variables
	public static GameManager instance { get; private set; }
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		RemoteConfig.Load();
		gameObject.AddComponent<GameClient>();
		PluginUtility.CreateSinglton<EventManager>();
		// The first use of TournamentManager creates it; after a fresh scene it is created again.
		if (TournamentManager.instance == null)
			PluginUtility.CreateSinglton<TournamentManager>();
		gameObject.AddComponent<SpeechManager>();
		CreateTextManager();
		PluginUtility.CreateSinglton<AtlasManager>();
		Print.Log("GameManager started");
		DontDestroyOnLoad(new GameObject("BatteryStatusManager").AddComponent<BatteryStatusManager>());
		// The loader is on the TableManager's object before TableManager's Awake registers the loaders there.
		GameObject tables = new GameObject("TableManager");
		DontDestroyOnLoad(tables);
		tables.AddComponent<PokerTableLoader>();
		tables.AddComponent<TableManager>();
		GameObject sound = new GameObject("SoundManager", typeof(AudioListener));
		DontDestroyOnLoad(sound);
		sound.AddComponent<SoundManager>();
		DontDestroyOnLoad(new GameObject("DialogManager").AddComponent<DialogManager>());
		EventSink.Crosslogin += OnCrosslogin;
		EventSink.GameInvite += OnGameInvite;
		EventSink.BuddyStartedPlaying += OnBuddyStartedPlaying;
		EventSink.BalanceUpdate += OnBalanceUpdate;
		MenuLogin.Instantiate(true, false);
	}

	private void OnDestroy()
	{
		EventSink.Crosslogin -= OnCrosslogin;
		EventSink.GameInvite -= OnGameInvite;
		EventSink.BuddyStartedPlaying -= OnBuddyStartedPlaying;
		EventSink.BalanceUpdate -= OnBalanceUpdate;
		if (instance == this)
		{
			instance = null;
		}
	}
	#endregion

	/// <summary>
	/// Creates the TextManager with its line-break rule assets set before its Awake reads them, as the scene held it.
	/// </summary>
	private void CreateTextManager()
	{
		GameObject go = new GameObject("TextManager");
		go.SetActive(false);
		go.transform.SetParent(transform);
		go.AddComponent<TextManager>().LineBreakRules = Resources.LoadAll<TextAsset>("LineBreakRules");
		go.SetActive(true);
	}

	/// <summary>
	/// True when the account's balance covers the amount (then _Enough runs). Otherwise the not-enough-chips
	/// dialog (title and message keys, the message given the amount) offers the store; its cancel runs _Cancel.
	/// </summary>
	public bool IsEnoughChips(double _Amount, System.Action _Enough, string _Title, string _Message, System.Action _Cancel)
	{
		if (Account.instance.Info.RealAmount >= _Amount)
		{
			if (_Enough != null)
				_Enough();
			return true;
		}
		UIDialogText.Instantiate("NOT_ENOUGH_CHIPS", Language.Get(_Title), Language.Format(_Message, Utility.ToDisplayCurrencyString(_Amount)), new UIContentButton[]
		{
			new UIContentButton() { Text = Language.Get("GENERAL_CANCEL"), Delegate = _Cancel },
			new UIContentButton() { Text = Language.Get("DIALOG_CHIPS_BUY_CHIPS"), Type = UIContentButton.ButtonType.Positive, Delegate = () => MenuStore.Instantiate(UIStore.PageType.Chips) }
		});
		return false;
	}

	/// <summary>
	/// Takes the account's location anew from the device's country (none: unknown).
	/// </summary>
	public void UpdateLocation()
	{
		string country = HWUtils.getCountryCode();
		Account.instance.Info.Location = string.IsNullOrEmpty(country) ? string.Empty : new System.Globalization.RegionInfo(country).EnglishName;
	}

	/// <summary>
	/// The account logged in on another device: back to the login screen with the cross-login dialog.
	/// </summary>
	private static void OnCrosslogin()
	{
		MenuLogin.Relogin();
	}

	/// <summary>
	/// A player invites the account to a table: the invitation dialog.
	/// </summary>
	private static void OnGameInvite(GameInviteEventArgs _Args)
	{
		UIDialogInvitation.Instantiate(_Args.Player, _Args.Table);
	}

	/// <summary>
	/// A friend came online, in this game or another: his modal notification.
	/// </summary>
	private static void OnBuddyStartedPlaying(BuddyStartedPlayingEventArgs _Args)
	{
		PlayerInfo friend = new PlayerInfo() { ID = _Args.PlayerID, Nick = _Args.Nick, Avatar = _Args.Avatar, OnlineGID = _Args.GameID };
		new FriendOnlineEventArgs(friend, _Args.GameID).CreateView(null, UICamera.viewPort, UIContentStyle.Modal);
	}

	/// <summary>
	/// The server changed the account's balance: the account takes it.
	/// </summary>
	private static void OnBalanceUpdate(BalanceUpdateEventsArgs _Args)
	{
		Account.instance.Info.Amount = Account.instance.Info.RealAmount = _Args.Amount;
	}

	/// <summary>
	/// Quits the application through the engine.
	/// </summary>
	public static void ApplicationQuit()
	{
		Print.Log("Application quit");
		Application.Quit();
	}
}
