/*
 * Reads settings kept in Android shared-preference files and returns them as the nullable values
 * that IMutualPlayerPrefs exposes, where null means the key is absent or the value is not carried
 * on this platform. The general and login preference files are created once and cached. The lobby
 * file is chosen again on every access from the account's multiview and VIP flags. AuthToken and
 * EnableMultiview share the static m_Upgrading flag, so reading the token first changes what
 * EnableMultiview returns.
 */
using UnityEngine;

public class AndroidMutualPlayerPrefs : IMutualPlayerPrefs
{
    private const string MULTISCREEN_KEY = "ProfessionalMode";
    private const string CARD_HINTS_KEY = "SettingCardHints";
    private const string VIBRATON_KEY = "SettingVibration";
    private const string FRIENDS_STATUS_KEY = "SettingFriendsStatus";

    private const string SITS_FILTER_KEY = "SitsFilter";
    private const string SPEED_FILTER_KEY = "SpeedFilter";
    private const string FULL_FILTER_KEY = "FullFilter";
    private const string VIP_FILTER_KEY = "ShowVIP";
    private const string BET_FILTER_KEY = "BetFilter";

    private const string AUTH_TOKEN_KEY = "AuthToken";
    private const string LOGIN_KEY = "Normal.Login";
    private const string LOGIN_METHOD_KEY = "LoginMethod";

    private const string POKERIST_LOGIN_TYPE = "Normal";
    private const string GUEST_LOGIN_TYPE = "Guest";
    private const string FACEBOOK_LOGIN_TYPE = "Facebook";
    private const string ODNOKLASSNIKI_LOGIN_TYPE = "Odnoklassniki";

    private AndroidSharedPreferences m_Settings;
    private AndroidSharedPreferences m_LoginSettings;

    /// <summary>
    /// Set by AuthToken when a token is stored, and cleared by the next EnableMultiview read
    /// whatever that read returns.
    /// </summary>
    private static bool m_Upgrading = false;

    /// <summary>
    /// Per-account key: an account ID of 42 gives "ProfessionalMode42", so each account has its own
    /// multiview setting.
    /// </summary>
    public string MultiviewKey
    {
        get { return MULTISCREEN_KEY + Account.instance.ID; }
    }

    public AndroidSharedPreferences Settings
    {
        get
        {
            if (m_Settings == null)
                m_Settings = new AndroidSharedPreferences(AppConfig.SHARED_PREFERENCE_NAMES.POKERIST);

            return m_Settings;
        }
    }

    public AndroidSharedPreferences LoginSettings
    {
        get
        {
            if (m_LoginSettings == null)
                m_LoginSettings = new AndroidSharedPreferences(AppConfig.SHARED_PREFERENCE_NAMES.LOGIN);

            return m_LoginSettings;
        }
    }


    /// <summary>
    /// Builds a new wrapper on every access and reads the account flags each time. A filter
    /// property calls this twice, once for ContainsKey and once for GetInt, so both calls go to the
    /// same file only while the flags stay unchanged.
    /// </summary>
    public AndroidSharedPreferences LobbySettings
    {
        get
        {
            if (Account.instance.EnableMultiview)
            {
                if (Account.instance.EnableVip)
                    return new AndroidSharedPreferences(AppConfig.SHARED_PREFERENCE_NAMES.VIP_MULTIVIEW);
                return new AndroidSharedPreferences(AppConfig.SHARED_PREFERENCE_NAMES.MULTIVIEW);
            }
            else if (Account.instance.EnableVip)
                return new AndroidSharedPreferences(AppConfig.SHARED_PREFERENCE_NAMES.VIP);

            return new AndroidSharedPreferences(AppConfig.SHARED_PREFERENCE_NAMES.EMPTY);
        }
    }

    public int? BonusEarned
    {
        get { return null; }
    }

    public string AuthToken
    {
        get
        {
            // Finding a token arms m_Upgrading, which lets EnableMultiview return a value even
            // when its own key is missing.
            if (LoginSettings.ContainsKey(AUTH_TOKEN_KEY))
            {
                m_Upgrading = true;
                return LoginSettings.GetString(AUTH_TOKEN_KEY, null);
            }
            return null;
        }
    }

    public string Login
    {
        get { return LoginSettings.ContainsKey(LOGIN_KEY) ? LoginSettings.GetString(LOGIN_KEY, null) : null; }
    }

    public string Password
    {
        get { return null; }
    }

    public float? Volume
    {
        get { return null; }
    }

    public int? PokerTableSeats
    {
        get { return LobbySettings.ContainsKey(SITS_FILTER_KEY) ? (int?)LobbySettings.GetInt(SITS_FILTER_KEY, 0) : null; }
    }

    public int? PokerTableSpeed
    {
        get { return LobbySettings.ContainsKey(SPEED_FILTER_KEY) ? (int?)LobbySettings.GetInt(SPEED_FILTER_KEY, 0) : null; }
    }

    public int? PokerTableVIP
    {
        get { return LobbySettings.ContainsKey(VIP_FILTER_KEY) ? (int?)LobbySettings.GetInt(VIP_FILTER_KEY, 0) : null; }
    }

    /// <summary>
    /// Accepts only stored values 0 to 2: a stored 3 or -1 becomes null.
    /// </summary>
    public int? PokerTableDifficulty
    {
        get
        {
            var result = LobbySettings.ContainsKey(BET_FILTER_KEY) ? (int?)LobbySettings.GetInt(BET_FILTER_KEY, 0) : null;
            if (result.HasValue)
            {
                if ((result.HasValue && result.Value > 2) || (result.HasValue && result.Value < 0))
                {
                    result = null;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Reads the same key as PokerTableDifficulty but with no range check, so a stored 3 comes back
    /// as 3 here.
    /// </summary>
    public int? PokerDeskCategory
    {
        get { return LobbySettings.ContainsKey(BET_FILTER_KEY) ? (int?)LobbySettings.GetInt(BET_FILTER_KEY, 0) : null; }
    }

    public int? PokerTableFull
    {
        // Inverts the stored flag: a stored 1 gives 0, and any other stored value, such as 0 or 2,
        // gives 1.
        get { return LobbySettings.ContainsKey(FULL_FILTER_KEY) ? (int?)(LobbySettings.GetInt(FULL_FILTER_KEY, 0) == 1 ? 0 : 1) : null; }
    }

    /// <summary>
    /// Maps the stored method string to a numeric type (0, 100, 1 or 12). A missing, empty or
    /// unknown string gives null.
    /// </summary>
    public int? LoginType
    {
        get
        {
            if (!LoginSettings.ContainsKey(LOGIN_METHOD_KEY))
                return null;

            var method = LoginSettings.GetString(LOGIN_METHOD_KEY, null);
            if (string.IsNullOrEmpty(method))
                return null;

            if (method == POKERIST_LOGIN_TYPE)
                return 0;
            if (method == GUEST_LOGIN_TYPE)
                return 100;
            if (method == FACEBOOK_LOGIN_TYPE)
                return 1;
            if (method == ODNOKLASSNIKI_LOGIN_TYPE)
                return 12;

            return null;
        }
    }

    public string VRSpeechLanguage
    {
        get { return null; }
    }

    public int? VREnabled
    {
        get { return null; }
    }

    public int? EnableMultiview
    {
        get 
        {
            // With the key absent but m_Upgrading set, GetBoolean falls back to its default. For
            // example, a level of 10 against a restriction of 5 returns 1, and a level of 3
            // returns 0.
            var result = Settings.ContainsKey(MultiviewKey) || m_Upgrading
                       ? (int?)(Settings.GetBoolean(MultiviewKey, Account.instance.Info.Level >= RemoteConfig.MultiscreenLevelRestriction) ? 1 : 0)
                       : null;
            // Clearing here means only the first EnableMultiview read after AuthToken uses the
            // level-based fallback. Later reads return null again when the key is missing.
            m_Upgrading = false;
            return result;
        }
    }

    public int? EnableCardHints
    {
        // Stored booleans come back as 1 or 0, and a missing key comes back as null, as in the two
        // properties below.
        get { return Settings.ContainsKey(CARD_HINTS_KEY) ? (int?)(Settings.GetBoolean(CARD_HINTS_KEY, false) ? 1 : 0) : null; }
    }

    public int? EnableGifts
    {
        get { return null; }
    }

    public int? EnableFriendsOnlineStatuses
    {
        get { return Settings.ContainsKey(FRIENDS_STATUS_KEY) ? (int?)(Settings.GetBoolean(FRIENDS_STATUS_KEY, false) ? 1 : 0) : null; }
    }

    public int? EnableVibration
    {
        get { return Settings.ContainsKey(VIBRATON_KEY) ? (int?)(Settings.GetBoolean(VIBRATON_KEY, false) ? 1 : 0) : null; }
    }
}
