using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using UnityEngine;
using LinqTools;

#pragma warning disable 0414
public class RemoteConfig {
    public static event Action OnUpdateConfig;
    /// <summary>
    /// The version is part of the cache key, so bumping it makes old cached configs unreachable.
    /// </summary>
    const int VERSION = 1; // increment this value to reset PlayerPrefs caches
    const float RESEND_TIME = 60f;
    const int MAX_REQUEST_ATTEMPTS = 3;

    /// <summary>
    /// Counts requests; only the most recent one may apply its response.
    /// </summary>
    static int m_Counter;
    static bool m_Complete = false;
    static Dictionary<string, object> m_Dict;
    static int m_RequestAttempts = 0;

    const string DEFAULT_APPSTORE_REVIEW_LINK = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}";
    const string DEFAULT_MACSTORE_REVIEW_LINK = "macappstore://itunes.apple.com/app/id{0}";

    static string REMOTE_CONFIG_KEY { get { return "REMOTE_CONFIG_" + VERSION; } }

    /// <summary>
    /// Reads the last cached config first so Get works before any network response arrives.
    /// </summary>
    static RemoteConfig()
    {
        m_Complete = false;

        try
        {
            m_Dict = MiniJSON.Deserialize(PlayerPrefsController.GetString(REMOTE_CONFIG_KEY, "{}")) as Dictionary<string, object>;
        }
        catch(Exception e)
        {
            // A corrupt cache leaves the dictionary null, and every getter then returns its
            // default.
            m_Dict = null;
            Print.LogError(e.ToString());
        }
    }

	#region Paramerters and constants in alphabetical order

    /// <summary>
    /// Do we should log payouts and win/lose bets in roulette
    /// </summary>
    public static bool RouletteBetsLogEnabled {
        get{
            return Get("rc_roulette_bets_log_enabled", false);
        }
    }

    /// <summary>
    /// Remote config has been completly loaded
    /// </summary>
    public static bool Complete {
        get { return m_Complete; }
    }

    /// <summary>
    /// Time for minibuttons animations and switching, in seconds
    /// </summary>
    public static float MinibuttonsMoveTimeout {
        get { return Get("rc_minibuttons_move_timeout", 3.0f); }
    }
    
	/// <summary>
	/// Use HTTP instead of HTTPS
	/// </summary>
	public static bool LogHttpScheme {
		get { return Get("rc_log_http_scheme", false); }
	}

	/// <summary>
	/// Domain name
	/// </summary>
	public static string DomainName {
		get { return Get("rc_site_url", AppConfig.PUBLIC_DOMAIN_NAME); }
	}

    /// <summary>
    /// URL to the support server for Help&Faq&Terms pages
    /// </summary>
    public static string HelpFaqTermsDomain {
        get {
            return Get("rc_help_faq_terms_domain", AppConfig.HELP_FAQ_TERMS_DOMAIN);
        }
    }

	/// <summary>
	/// Screenshot URL
	/// </summary>
	public static string ScreenshotUrl {
		get { return Get("rc_screenshot_url", AppConfig.SCREENSHOT_URL); }
	}

	/// <summary>
	/// Maximum size of avatar upload files
	/// </summary>
	public static int UploadAvatarSize {
		get { return Get("rc_upload_avatar_size", 120); }
	}

    /// <summary>
    /// Support email
    /// </summary>
    public static string SupportEmail {
        get { return Get("rc_support_mail", AppConfig.SUPPORT_EMAIL); }
    }

	/// <summary>
	/// Alternative server adress
	/// </summary>
	public static string ServerAltAddress {
		get { return Get("rc_cm_alt_address", string.Empty); }
	}

    /// <summary>
    /// Only use alternative server address
    /// </summary>
    public static bool ServerAltForce {
        get { return Get("rc_cm_force_alt", false); }
    }

	/// <summary>
	/// Time to show Adx Impression
	/// </summary>
	public static float AdsReturnTime {
		get { return Get("rc_ads_return_time", 10f); }
	}

    /// <summary>
    /// Facebook read permission list
    /// </summary>
    public static string[] FBReadPermissionList {
        // An empty value splits into one empty string, not an empty array.
        get { return Get("rc_fb_read_permission_list", string.Empty).Split(','); }
    }

    /// <summary>
    /// Facebyook write permission list
    /// </summary>
    public static string[] FBWritePermissionList {
        get { return Get("rc_fb_write_permission_list", string.Empty).Split(','); }
    }

	/// <summary>
	/// Download voice bundles (if available) and diagnostic scene
	/// </summary>
	public static bool DownloadVoiceBundles {
		get { return Get("rc_download_voice_bundles", true); }
	}

    /// <summary>
    /// Starter packages for roulette URLs
    /// </summary>
    public static string RouletteStoreUrl {
        get { return Get("web_roulette_store_url", string.Empty); }
    }

	/// <summary>
	/// Review link
	/// </summary>
	public static string AppStoreReviewLink {
		get { return Get("rc_appstore_review_link_ios7", DEFAULT_APPSTORE_REVIEW_LINK); }
	}

	/// <summary>
	/// Mac review link
	/// </summary>
	public static string MacStoreReviewLink {
		get { return Get ("rc_macstore_review_link", DEFAULT_MACSTORE_REVIEW_LINK); }
	}

    /// <summary>
    /// URL for old web version site
    /// </summary>
    public static string OldVersionUrl {
        get { return Get("rc_old_version_url", AppConfig.DOWNLOAD_OLD_VERSION_URL); }
    }

    /// <summary>
    /// Level at which multiview opens automatically
    /// </summary>
    public static int MultiscreenLevelRestriction {
        get { return Get ("rc_multiscreen_level", AppConfig.MULTIVIEW_LEVEL_RESTRICTION); }
    }

    /// <summary>
    /// Deprecated FB permissions
    /// </summary>
    public static string[] FBDeprecatedPermissionList {
        // Empty entries are removed here, unlike in the read and write permission lists.
        get { return Utility.RemoveEmptyStrings(Get("rc_fb_deprecated_permission_list", string.Empty).Split(',')); }
    }

    /// <summary>
    /// Support "Store" button
    /// </summary>
    public static bool SupportStoreOther {
        get { return Get ("rc_support_store_other", false); }
    }

    /// <summary>
    /// Unavailable DailyBonus function
    /// </summary>
    public static bool DailyBonusUnavailable {
        get { return Get("rc_daily_bonus_unavailable", !AppConfig.SUPPORT_DAILY_BONUS); }
    }

    /// <summary>
    /// Unavailable Lottery function
    /// </summary>
    public static bool LotteryUnavailable {
        get { return Get("rc_lottery_unavailable", !AppConfig.SUPPORT_LOTTERY); }
    }

    /// <summary>
    /// Unavailable Offerwall function
    /// </summary>
    public static bool OffwerwallUnavailable {
        get { return Get("rc_offwerwall_unavailable", !AppConfig.SUPPORT_OFFERWALL); }
    }

    /// <summary>
    /// Unavailable VideoOffers funtion
    /// </summary>
    public static bool VideoOffersUnavailable {
        get { return Get("rc_videooffers_unavailable", !AppConfig.SUPPORT_VIDEOOFFERS); }
    }

    /// <summary>
    /// Timeout for a social invite bonus link
    /// </summary>
    public static int SocialInviteTimeout {
        // The default is 1440 * 60 = 86400, which is one day if the unit is seconds.
        get { return Get("rc_socialinvite_timeout", 1440 * 60); }
    }

    /// <summary>
    /// Checking new players for automatic exit with season offer on screen
    /// </summary>
    public static bool CheckNovicePlayers {
        get { return Get ("rc_check_novice_players", true); }
    }

    /// <summary>
    /// Disable MAT tracking
    /// </summary>
    public static bool MATDisabled {
        get { return Get ("rc_mat_disabled", false); }
    }

    /// <summary>
    /// Level at which heavy MAT&Flurry tracking (Screen/Action/EventTrack) starts
    /// </summary>
    public static int MATLevelTracking {
        get { return Get ("rc_mat_level_tracking", 10); }
    }

    /// <summary>
    /// Disable AppsFlyer tracking
    /// </summary>
    public static bool AppsFlyerDisabled {
        get { return Get ("rc_appsflyer_disabled", false); }
    }

    /// <summary>
    /// Level at which heavy AppsFlyer tracking (LogEvent/ProcessOpenURL) starts
    /// </summary>
    public static int AppsFlyerLevelTracking {
        get { return Get ("rc_appsflyer_level_tracking", 10); }
    }

    /// <summary>
    /// Disable FB app adds tracking
    /// </summary>
    public static bool FBAddsTrackingDisabled {
        get { return Get ("rc_fb_appadds_tracking_disabled", false); }
    }

    /// <summary>
    /// Level at which heavy FB app adds tracking (ActivateApp) starts
    /// </summary>
    public static int FBAddsLevelTracking {
        get { return Get ("rc_fb_appadds_level_tracking", 10); }
    }

    /// <summary>
    /// Open an app store link inside an app or outside
    /// </summary>
    public static bool OpenAppStoreLinkInsideApp {
        get { return Get ("rc_open_app_store_link_inside", true); }
    }

    /// <summary>
    /// Log installed apps and send them to the admin server
    /// </summary>
    public static bool LogInstalledApps{
        get { return Get ("rc_log_installed_apps", false); }
    }

    /// <summary>
    /// New daily quests feature available
    /// </summary>
    public static bool DailyQuestsAvaliable {
        get { return Get("rc_dailyquests_available", AppConfig.SUPPORT_DAILYQUESTS); }
    }

    /// <summary>
    /// Proxy server URL
    /// </summary>
    public static string ProxyURL {
        get { return Get("rc_proxy_url", AppConfig.DEFAULT_PROXY_URL); }
    }

    /// <summary>
    /// Do we should disable HTTP prediction by checking an Internet availability by ourselves
    /// </summary>
    public static bool HttpPredictionDisabled {
        get { return Get("rc_http_bypass_prediction_disabled", false); }
    }

    /// <summary>
    /// Ignore proxy settings
    /// </summary>
    public static bool IgnoreProxy {
        get { return Get("rc_ignore_proxy", false); }
    }

    /// <summary>
    /// New reward for the login via Facebook or Google+ is available
    /// </summary>
    public static bool SocialLoginRewardEnabled {
        get { return Get("rc_social_login_reward_available", false); }
    }

    /// <summary>
    /// Statistic hosts
    /// </summary>
    public static string[] StatisticUrls {
        get {
            // An empty or missing value falls back to the built-in host list.
            var result = Utility.RemoveEmptyStrings(Get("rc_statistic_urls", string.Empty).Split(','));
            return (result != null) && (result.Length > 0) ?
                result : AppConfig.STATISTIC_HOSTS;
        }
    }

    /// <summary>
    /// Unsupported languages
    /// </summary>
    public static string[] UnsupportedLanguages {
        get {
            string data = Get("rc_unsupported_languages", string.Empty);
            if (data == null) return new string[0];
            return data.Split(',');
        }
    }

    /// <summary>
    /// Get login types, available for the player
    /// </summary>
    public static System.Collections.Generic.List<AccountType> AvaibleLoginTypes {get{

                // Each entry must be an integer; int.Parse throws on anything else, including the
                // empty entries that "1,,2" would produce.
                string avaibleLoginTypes = Get("rc_avaible_login_types", AppConfig.AVAIBLE_LOGIN_TYPES);
                string[] intString = avaibleLoginTypes.Split(',');
                AccountType[] list = new AccountType[intString.Length];        
                for(int i=0; i<intString.Length; i++){
                    list[i] = (AccountType) int.Parse(intString[i]);
                }

                return new System.Collections.Generic.List<AccountType>(list);
        }
    }

    /// <summary>
    /// How to handle send chips intense
    /// </summary>
    public static Project.SendChipsMode SendChipsMode {
        get {
            string strMode;
            strMode = Get ("rc_send_chips_mode", AppConfig.SEND_CHIPS_MODE.ToString());
            
            try {
                // Enum.Parse here is case-sensitive, unlike GetEnum; any failure falls back to
                // SendAndBuy.
                return (Project.SendChipsMode)
                    Enum.Parse(typeof(Project.SendChipsMode), strMode);
            } catch (Exception e) {
                Print.LogError("Parse SendChipsMode exception: " + e.Message + ", data: " + strMode);
                return Project.SendChipsMode.SendAndBuy;
            }            
        }
    }

    /// <summary>
    /// Minibutton base weights
    /// </summary>
    public static List<MiniButtonDesc> MinibuttonBaseWeights {
    	get {
    		var baseWeights = new Dictionary<MiniButtonType, int>() {
    			{ MiniButtonType.SignIn,        400 },
    			{ MiniButtonType.Tournaments,   80 },
                { MiniButtonType.Quests,        70 },
    			{ MiniButtonType.MoreGames,     60 },
    			{ MiniButtonType.Bonus,         50 },
    			{ MiniButtonType.Store,         40 },
    			{ MiniButtonType.Offerwall,     30 },
    			{ MiniButtonType.DailyBonus,    20 },
    			{ MiniButtonType.Lottery,       10 },
                { MiniButtonType.Tutorial,       0 }
    		};

            // Low-level players in this test group get a zero sign-in weight unless the remote
            // config sets one.
            if ((Account.instance.ABTest != null) 
                && (Account.instance.ABTest.HideSigninMinibutton)
                && (Account.instance.Info.Level < 10)) {
                baseWeights[MiniButtonType.SignIn] = 0; // Hide Sign In minibutton for advance tests
            }

            // Parse remote config value
    		var weights = Get("rc_minibutton_base_weights", new Dictionary<string, object>()) as Dictionary<string, object>;
    		var parsedWeights = new Dictionary<MiniButtonType, int>();
			// Bad keys or values are logged and skipped one by one, so one bad entry does not
			// discard the rest.
			foreach (var kvp in weights) {
                try {
                    MiniButtonType parsedKey = (MiniButtonType)Enum.Parse(typeof(MiniButtonType), kvp.Key, true);
                    parsedWeights.Add(parsedKey, int.Parse(kvp.Value.ToString()));
                } catch (Exception e) {
                    Print.LogError(string.Format("Parse rc_minibutton_base_weights exception. Key: {0}, Message: {1}", kvp.Key, e.Message));
                }
			}

            // Append missing values - such behaviour allows wthdrawing a minibutton type from the whole distribution 
            foreach (var kvp in baseWeights) {
            	if (!parsedWeights.ContainsKey(kvp.Key)) {
            		parsedWeights.Add(kvp.Key, kvp.Value);
            	}
            }

            // HD builds never show tournaments or quests, whatever the remote config says.
            if (AppConfig.IS_HD)
            {
                parsedWeights.Remove(MiniButtonType.Tournaments);
                parsedWeights.Remove(MiniButtonType.Quests);
            }

            return parsedWeights.Select(_KeyValue => new MiniButtonDesc(_KeyValue.Key, _KeyValue.Value)).ToList();
    	}
    }

    /// <summary>
    /// Получение минимального баланса для показа баннера внешней рекламы
    /// </summary>
    public static double RateMinAmount {
        get {
            // The int default is passed to the int overload and then widened to double, so
            // fractional remote values fall back to 6000.
            return RemoteConfig.Get("rc_irate_minamount", 6000);
        }
    }

    /// <summary>
    /// Получение множителя для расчета частоты показа баннера внешней рекламы
    /// </summary>
    public static float RateWinCoeff {
        get {
            return RemoteConfig.Get("rc_irate_koeff", 0.2f);
        }
    }

    /// <summary>
    /// Внешний флаг расширенного использования браузера
    /// </summary>
    public static bool AdxBrowserAllowed {
        get {
            return RemoteConfig.Get("adx_browser_allowed", true);
        }
    }

    /// <summary>
    /// Максмимальное колличество дней для показа баннера внешней рекламы
    /// </summary>
    public static int RateMaxDays {
        get {
            return RemoteConfig.Get("rc_irate_maxdays", 5);
        }
    }

    /// <summary>
    /// Get bundle version
    /// </summary>
    /// <param name="_BundleName">Full bundle name with directory path and:
    /// - "bundles/" prefix removed
    /// - "device" postfix replaced with device platform path. </param>
    /// <param name="_Default">Default value in case if cannot find in remote config</param>
	public static int BundleVersion(string _BundleName, int _Default) {
        // Keys are lower-cased, so bundle names match without regard to case.
        string key = string.Format("rc_bundle_version_{0}", _BundleName).ToLowerInvariant();
        return Get(key, _Default);
	}
    
    /// <summary>
    /// Force landscape to portrait aspect ratio in iTunes screenshots
    /// </summary>
    public static bool ForcePotrraitAspectItunesView {
        get { return RemoteConfig.Get ("rc_force_portrait_itunes", true); }
    }
    
    /// <summary>
    /// Use pending and banned avatars
    /// </summary>
    public static bool PendingAndBannedAvatarsEnabled {
        get { return RemoteConfig.Get ("rc_pending_and_banned_avatars", false); }
    }

    /// <summary>
    /// Do we should log minibuttons weights
    /// </summary>
    public static bool LogMinibuttonsWeights {
        get { return RemoteConfig.Get ("rc_log_minibutton_weights", false); }
    }

    /// <summary>
    /// Show for each MoreGames player (true) or only for authorized MoreGames player (false)
    /// </summary>
    public static bool ShowMoreGamesDescription {
        get { return RemoteConfig.Get ("rc_more_games_descriprion", true); }
    }

	/// <summary>
	/// Rate of visible time of current tournament persons overall standings, between 1.0 and 2.0, 0.0 to disable the screen
	/// </summary>
	public static float TournamentRatingOverallSkipScreens {
		get { return RemoteConfig.Get("rc_tournament_rating_overall_skip_screens", 1.5f); }
	}

	/// <summary>
	/// How long previous tournament rating should be stored in device preferences
	/// </summary>
	public static int TournamentPrevRatingDuration {
		get {return RemoteConfig.Get ("rc_tournament_prev_rating_duration", 2880);} // 48 hours in minutes
	} 

    /// <summary>
    /// How often to request Table Buttons collections (minutes)
    /// </summary>
    public static int TableButtonCollectionUpdateTimeout {
        get { return RemoteConfig.Get("rc_table_button_collection_update_timeout", 60); }
    }

    /// <summary>
    /// How long to show complete collection state (minutes)
    /// </summary>
    public static int TableButtonCollectionCompleteTimeout {
        get { return RemoteConfig.Get("rc_table_button_collection_complete_timeout", 60); }
    }

    /// <summary>
    /// How often to request Table Buttons daily quest (minutes)
    /// </summary>
    public static int TableButtonQuestUpdateTimeout {
        get { return RemoteConfig.Get("rc_table_button_quest_update_timeout", 60); }
    }

    /// <summary>
    /// How long to show complete daily quest state (minutes)
    /// </summary>
    public static int TableButtonQuestCompleteTimeout {
        get { return RemoteConfig.Get("rc_table_button_quest_complete_timeout", 60); }
    }

    /// <summary>
    /// How long to show unread chat status (minutes)
    /// </summary>
    public static int TableButtonMessageTimeout {
        get { return RemoteConfig.Get("rc_table_button_message_timeout", 60); }
    }

    /// <summary>
    /// Show or Hide tournament button
    /// </summary>
    public static bool ShowTournamentBanner {
        get { return RemoteConfig.Get("rc_show_tournament_button", true); }
    }

    /// <summary>
    /// Table button priorities
    /// </summary>
    public static System.Collections.Generic.Dictionary<PopupButtonType, int> TableButtonPriorities {
        get {
            var prioritiesData = new System.Collections.Generic.Dictionary<PopupButtonType, int>() {
                { PopupButtonType.COLLECTION,           4 },
                { PopupButtonType.QUEST,                3 },
                { PopupButtonType.MESSAGE,              2 },
                { PopupButtonType.FRIENDS,              1 },
            };

            // Parse remote config value
            var weights = Get("rc_table_button_priorities", new System.Collections.Generic.Dictionary<string, object>())
                as System.Collections.Generic.Dictionary<string, object>;
            var parsedPriorities = new System.Collections.Generic.Dictionary<PopupButtonType, int>();
            // Works the same way as the minibutton weights: bad entries are logged and skipped,
            // and defaults fill the gaps.
            foreach (var kvp in weights) {
                try {
                    var parsedKey = (PopupButtonType)Enum.Parse(typeof(PopupButtonType), kvp.Key, true);
                    parsedPriorities.Add(parsedKey, int.Parse(kvp.Value.ToString()));
                } catch (Exception e) {
                    Print.LogError(string.Format("Parse rc_table_button_priorities exception. Key: {0}, Message: {1}", kvp.Key, e.Message));
                }
            }

            // Append missing values - such behaviour allows wthdrawing a minibutton type from the whole distribution 
            foreach (var kvp in prioritiesData) {
                if (!parsedPriorities.ContainsKey(kvp.Key)) {
                    parsedPriorities.Add(kvp.Key, kvp.Value);
                }
            }

            return parsedPriorities;
        }
    }

    public static bool LogPokerTableButton {
        get { return RemoteConfig.Get("rc_log_poker_table_buttons", false); }
    }
    
    public static System.Collections.Generic.List<string> LogPressButtonDisabled {
        get {
            string value = RemoteConfig.Get("rc_log_press_button_disabled", string.Empty);
            // An empty value gives a list with one empty string.
            return value.Split(',').ToList();
        }
    }

    /// <summary>
    /// Store enabled on iOS
    /// </summary>
    public static bool DisableStoreiOS {
        get { return Get ("rc_disable_store_ios", false); }
    }

    /// <summary>
    /// Store enabled on GP
    /// </summary>
    public static bool DisableStoreForGP {
        get { return Get ("rc_disable_store_gp", false); }
    }

    /// <summary>
    /// Store enabled on OSX
    /// </summary>
    public static bool DisableStoreForOSX {
        get { return Get ("rc_disable_store_osx", false); }
    }

	/// <summary>
	/// Store enabled on Amazon
	/// </summary>
	public static bool DisableStoreForAmazon {
    	get { return Get ("rc_disable_store_amazon", false); }
    }
    /// <summary>
    /// Store enabled on WSA
    /// </summary>
	public static bool DisableStoreForWSA {
    	get { return Get ("rc_disable_store_wsa", false); }
    }

    /// <summary>
    /// Logic how to handle store error on ios
    /// </summary>
    public static PaymentManager.ErrorHandler StoreErrorHandleriOS {
        get { return GetEnum ("rc_store_error_handler_ios", PaymentManager.ErrorHandler.Error); }
    }

    /// <summary>
    /// Logic how to handle store error on GP
    /// </summary>
    public static PaymentManager.ErrorHandler StoreErrorHandlerGP {
        get { return GetEnum ("rc_store_error_handler_gp", PaymentManager.ErrorHandler.Error); }
    }

    /// <summary>
    /// Logic how to handle store error on OSX
    /// </summary>
    public static PaymentManager.ErrorHandler StoreErrorHandlerOSX {
        get { return GetEnum ("rc_store_error_handler_osx", PaymentManager.ErrorHandler.Error); }
    }

	/// <summary>
	/// Logic how to handle store error on Amazon
	/// </summary>
	public static PaymentManager.ErrorHandler StoreErrorHandlerAmazon {
    	get { return GetEnum ("rc_store_error_handler_amazon", PaymentManager.ErrorHandler.Error); }
    }

    /// <summary>
    /// Logic how to handle store error on WSA
    /// </summary>
	public static PaymentManager.ErrorHandler StoreErrorHandlerWSA {
    	get { return GetEnum ("rc_store_error_handler_wsa", PaymentManager.ErrorHandler.Error); }
    }

	#endregion

	/// <summary>
	/// Loads RemoteConfig, should be only called from GameManager.Awake
	/// </summary>
	public static void Load(bool? _IsGuest = null) {
        // The query string is built by concatenation, so AppConfig values must already be
        // URL-safe.
        string request = AppConfig.DEFAULT_HTTP_SCHEME
            + "base." + AppConfig.AUTOMATION_DOMAIN_NAME + "/poker/automation/rc_settings.php" 
            + "?clientType=" + AppConfig.CLIENT_TYPE 
            + "&" + Utility.GetRequestParams(true);

        if (_IsGuest != null) {
            request += "&isGuest=" + (_IsGuest.Value ? "1" : "0");
        }

        GameManager.instance.StartCoroutine(LoadRemoteConfig(request, false));
    }

    /// <summary>
    /// All typed getters read through this string lookup, numbers written in the invariant culture; a
    /// missing key or a null value returns the default.
    /// </summary>
    public static string Get(string _Key, string _Default) {
        if (m_Dict == null || !m_Dict.ContainsKey(_Key) || m_Dict[_Key] == null) return _Default;
        return Convert.ToString(m_Dict[_Key], CultureInfo.InvariantCulture);
    }

    public static float Get(string _Key, float _Default) {
        var result = 0f;
        // Parsing uses the invariant culture, so "0.5" reads the same on every device locale.
        if (!float.TryParse(Get(_Key, _Default.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float, CultureInfo.InvariantCulture, out result)) return _Default;
        return result;
    }

    public static bool Get(string _Key, bool _Default) {
        var result = 0;
        var value = Get(_Key, _Default ? "1" : "0");
        // Only the integer 1 means true; JSON booleans stringify as "True", fail to parse and fall
        // back to the default.
        if (!int.TryParse(value, out result)) return _Default;
        return result == 1;
    }

    public static int Get(string _Key, int _Default) {
        var result = 0;
        if (!int.TryParse(Get(_Key, _Default.ToString()), out result)) return _Default;
        return result;
    }

    /// <summary>
    /// Parsing ignores case; an unknown name or a bad value returns the default.
    /// </summary>
    public static T GetEnum<T>(string _Key, T _Default) {
        try {
            return (T)Enum.Parse(typeof(T), Get(_Key, _Default.ToString()), true);
        } catch {
            return _Default;
        }
    }

    public static object Get(string _Key, object _Default) {
        if (m_Dict == null || !m_Dict.ContainsKey(_Key) || m_Dict[_Key] == null) return _Default;
        return m_Dict[_Key];
    }

    private static System.Collections.IEnumerator LoadRemoteConfig(string _Request, bool _Initial) {
        // Captures this request's number; if another load starts during the wait, this response is
        // discarded.
        m_Counter++;
        int resultCounter = m_Counter;

        HttpManager.Request www = null;
        
        yield return HttpManager.GETCoroutine(
            "remote config",
            _Request,
            result => { www = result; },
            encrypted:false, // Request isn't encrypted
            ignoreProxy:true
           );
        
        bool configIsInvalid = m_Dict == null || m_Dict.Count == 0;
        
        // Retries only when no usable config exists, up to MAX_REQUEST_ATTEMPTS times, 60 seconds
        // apart; otherwise a failed request keeps the current config.
        if (!string.IsNullOrEmpty(www.error) && !_Initial && configIsInvalid) {
            if (m_RequestAttempts < MAX_REQUEST_ATTEMPTS) {
                yield return new WaitForSeconds(RESEND_TIME);
                // The retry starts as a new coroutine, so it takes a new counter number and
                // supersedes this one.
                GameManager.instance.StartCoroutine(LoadRemoteConfig(_Request, false));
                m_RequestAttempts++;
            }
            yield break;
           }

        if ((resultCounter == m_Counter) && string.IsNullOrEmpty(www.error)) {
            ParseConfig(www.text);
        }
    }

    private static void ParseConfig (string _Value) {
        // Marked complete even when parsing fails, because the cached config is then used instead.
        m_Complete = true;

        try {
            m_Dict = MiniJSON.Deserialize(_Value) as Dictionary<string, object>;
            if (m_Dict == null) throw new FormatException("Remote config is not a JSON object: " + _Value);
            // Caches the raw text only after it deserialises without throwing.
            PlayerPrefsController.SetString(REMOTE_CONFIG_KEY, _Value);

        } catch(Exception e) {
            // Log parsing error
            Print.LogError(e.ToString());

            // Use cached remote config if we cannot parse the response
            m_Dict = MiniJSON.Deserialize(PlayerPrefsController.GetString(REMOTE_CONFIG_KEY, "{}")) as Dictionary<string, object>;
        }

        // Listeners are notified after every parse attempt, whether it succeeded or fell back to
        // the cache.
        if (OnUpdateConfig != null) {
            OnUpdateConfig();
        }
    }
}
