/*
 * Reads and writes named settings through PlayerPrefsController. When a read finds its key missing
 * from that store, it asks a platform interface object for a value, copies any non-null answer
 * into the store, and then returns the stored value or the caller's default. Setters write
 * straight to the store and never touch the platform interface. Every per-setting getter passes a
 * lambda over a private nullable property into one of three shared helpers, GetInt, GetString or
 * GetFloat. Once a key exists in the store, later reads ignore the platform value.
 */
using System;

public class MutualPlayerPrefs
{	
	public const string USE_BONUS_KEY = "UseBonus";
	public const string AUTH_TOKEN_KEY = "AuthToken";
	public const string SFX_VOLUME_KEY = "m_EffectVol";
	public const string LOGIN_KEY = "Login";
	public const string PASSWORD_KEY = "Password";
	public const string POKER_TABLE_SEATS = "POKER_TABLE_SEATS";
	public const string POKER_TABLE_SPEED = "POKER_TABLE_SPEED";
	public const string LOGIN_TYPE_KEY = "LoginType";
	public const string SPEECH_LANGUAGE_KEY = "SpeechLanguage";
	public const string ENABLE_SPEECH_KIT_KEY = "EnableSpeechKit";
	public const string ENABLE_MULTIVIEW = "EnableMultiview";
	public const string ENABLE_CARD_HINTS_KEY = "EnableCardHints";
	public const string ENABLE_GIFTS_KEY = "ENABLE_GIFTS";
	public const string ENABLE_FRIENDS_ONLINE_STATUSES_KEY = "EnableFriendsOnlineStatuses";
	public const string FIRST_LAUNCH_WITH_OLD_PREFS = "FirstLaunchWithOldPrefs";
	public const string POKER_TABLE_FULL = "POKER_TABLE_FULL";
	public const string POKER_TABLE_VIP = "POKER_TABLE_VIP";
	public const string POKER_TABLE_DIFFICULTY = "POKER_TABLE_DIFFICULTY";
	public const string POKER_TABLE_CATEGORY = "POKER_DESK_CATEGORY";
	public const string ENABLE_VIBRATION_KEY = "EnableVibration";
	
	/// <summary>
	/// Consulted only when a key is absent from PlayerPrefsController. Each private property below
	/// still checks it for null and yields null in that case, which the helpers treat as having no
	/// platform value.
	/// </summary>
	static IMutualPlayerPrefs m_PlatformInterface = new AndroidMutualPlayerPrefs();
	
	/// <summary>
	/// The getter delegates return nullable types so that "no platform value" (null) can be told
	/// apart from a real 0. A null result means nothing is copied into the store.
	/// </summary>
	delegate int? GetIntDelegate();
	delegate string GetStringDelegate();
	delegate float? GetFloatDelegate();
	
	public static int GetUseBonus(int _DefaultValue)
	{
		return GetInt(USE_BONUS_KEY, _DefaultValue, () => BonusEarned);
	}
	
	public static void SetUseBonus(int _Value)
	{
		PlayerPrefsController.SetInt(USE_BONUS_KEY, _Value);
	}
	
	/// <summary>
	/// On first read the token comes from the platform, if the platform has one, and is kept in the
	/// store from then on. Calling SetAuthToken afterwards overrides it.
	/// </summary>
	public static string GetAuthToken(string _Defaultvalue)
	{
		return GetString(AUTH_TOKEN_KEY, _Defaultvalue, () => AuthToken);
	}
	
	public static void SetAuthToken(string _Value)
	{		
		PlayerPrefsController.SetString(AUTH_TOKEN_KEY, _Value);
	}
	
	public static float GetVolume(float _DefaultValue)
	{		
		return GetFloat(SFX_VOLUME_KEY, _DefaultValue, () => Volume);
	}
			
	public static void SetVolume(float _Value)
	{		
		PlayerPrefsController.SetFloat(SFX_VOLUME_KEY, _Value);
	}	
	
	public static string GetLogin(string _DefaultValue)
	{
		return GetString(LOGIN_KEY, _DefaultValue, () => Login);
	}
			
	public static void SetLogin(string _Value)
	{
		PlayerPrefsController.SetString(LOGIN_KEY, _Value);
	}	
	
	/// <summary>
	/// There is no setter here. The stored password can only come from the platform copy in
	/// GetString, and DeleteFirstLaunchWithOldPrefs removes it.
	/// </summary>
	public static string GetPassword(string _DefaultValue)
	{
		return GetString(PASSWORD_KEY, _DefaultValue, () => Password);
	}
	
	public static int GetPokerTableSeats(int _DefaultValue)
	{
		return GetInt(POKER_TABLE_SEATS, _DefaultValue, () => PokerTableSeats);
	}
	
	public static void SetPokerTableSeats(int _Value)
	{
		PlayerPrefsController.SetInt(POKER_TABLE_SEATS, _Value);
	}
	
	public static int GetPokerTableDifficulty(int _DefaultValue)
	{
		return GetInt(POKER_TABLE_DIFFICULTY, _DefaultValue, () => PokerTableDifficulty);
	}
	
	public static void SetPokerTableDifficulty(int _Value)
	{
		PlayerPrefsController.SetInt(POKER_TABLE_DIFFICULTY, _Value);
	}
	
	public static int GetPokerDeskCategory(int _DefaultValue)
	{
		return GetInt(POKER_TABLE_CATEGORY, _DefaultValue, () => PokerDeskCategory);
	}
	
	public static void SetPokerDeskCategory(int _Value)
	{
		PlayerPrefsController.SetInt(POKER_TABLE_CATEGORY, _Value);
	}
	
	public static int GetPokerTableVIP(int _DefaultValue)
	{
		return GetInt(POKER_TABLE_VIP, _DefaultValue, () => PokerTableVIP);
	}
	
	public static void SetPokerTableVIP(int _Value)
	{
		PlayerPrefsController.SetInt(POKER_TABLE_VIP, _Value);
	}

	public static int GetPokerTableSpeed(int _DefaultValue)
	{
		return GetInt(POKER_TABLE_SPEED, _DefaultValue, () => PokerTableSpeed);
	}
	
	public static void SetPokerTableSpeed(int _Value)
	{
		PlayerPrefsController.SetInt(POKER_TABLE_SPEED, _Value);
	}

	/// <summary>
	/// Checks only the store, without asking the platform. This tells a caller whether a login type
	/// has been saved or copied yet, whereas GetLoginType would copy it as a side effect.
	/// </summary>
	public static bool UnityPrefsHasLoginType()
	{
		return PlayerPrefsController.HasKey(LOGIN_TYPE_KEY);
	}
	
	public static string GetLoginType(string _DefaultValue)
	{
		return GetString(LOGIN_TYPE_KEY, _DefaultValue, () => LoginType);
	}
	
	public static void SetLoginType(string _Value)
	{
		PlayerPrefsController.SetString(LOGIN_TYPE_KEY, _Value);
	}
	
	public static string GetVRSpeechLanguage(string _DefaultValue)
	{
		return GetString(SPEECH_LANGUAGE_KEY, _DefaultValue, () => VRSpeechLanguage);
	}
	
	public static void SetVRSpeechLanguage(string _Value)
	{
		PlayerPrefsController.SetString(SPEECH_LANGUAGE_KEY, _Value);
	}
	
	public static int GetVREnabled(int _DefaultValue)
	{
		return GetInt(ENABLE_SPEECH_KIT_KEY, _DefaultValue, () => VREnabled);
	}
	
	public static void SetVREnabled(int _Value)
	{
		PlayerPrefsController.SetInt(ENABLE_SPEECH_KIT_KEY, _Value);
	}
	
	//multiview
	public static int GetEnableMultiview(int _DefaultValue)
	{
		return GetInt(ENABLE_MULTIVIEW, _DefaultValue, () => EnableMultiview);
	}
	
	public static void SetEnableMultiview(int _Value)
	{
		PlayerPrefsController.SetInt(ENABLE_MULTIVIEW, _Value);
	}
	
	//cards hints
	public static int GetEnableCardHints(int _DefaultValue)
	{
		return GetInt(ENABLE_CARD_HINTS_KEY, _DefaultValue, () => EnableCardHints);
	}
	
	public static void SetEnableCardHints(int _Value)
	{
		PlayerPrefsController.SetInt(ENABLE_CARD_HINTS_KEY, _Value);
	}
	
	public static int GetEnableGifts(int _DefaultValue)
	{
		return GetInt(ENABLE_GIFTS_KEY, _DefaultValue, () => EnableGifts);
	}
	
	public static void SetEnableGifts(int _Value)
	{
		PlayerPrefsController.SetInt(ENABLE_GIFTS_KEY, _Value);
	}

	public static int GetEnableFriendsOnlineStatuses(int _DefaultValue)
	{
		return GetInt(ENABLE_FRIENDS_ONLINE_STATUSES_KEY, _DefaultValue, () => EnableFriendsOnlineStatuses);
	}
	
	public static void SetEnableFriendsOnlineStatuses(int _Value)
	{
		PlayerPrefsController.SetInt(ENABLE_FRIENDS_ONLINE_STATUSES_KEY, _Value);
	}
	
	public static int GetPokerTableFull(int _DefaultValue)
	{
		return GetInt(POKER_TABLE_FULL, _DefaultValue, () => PokerTableFull);
	}
	
	public static void SetPokerTableFull(int _Value)
	{
		PlayerPrefsController.SetInt(POKER_TABLE_FULL, _Value);
	}

	static int? EnableVibration
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.EnableVibration; }
	}

	public static int GetEnableVibration(int _DefaultValue)
	{
		return GetInt(ENABLE_VIBRATION_KEY, _DefaultValue, () => EnableVibration);
	}
	
	public static void SetEnableVibration(int _Value)
	{
		PlayerPrefsController.SetInt(ENABLE_VIBRATION_KEY, _Value);
	}

	/// <summary>
	/// Reads the flag that the LoginType property sets when the platform reports a login type.
	/// </summary>
	public static bool GetFirstLaunchWithOldPrefs(bool _DefaultValue)
	{
		// Only a stored 1 reads as true. With no key, a default of true converts to 1 and gives
		// true, and false converts to 0 and gives false. A stored 2 gives false.
		return PlayerPrefsController.GetInt(FIRST_LAUNCH_WITH_OLD_PREFS, Convert.ToInt32(_DefaultValue)) == 1;
	}
	
	public static void DeleteFirstLaunchWithOldPrefs()
	{
		// The password and the first-launch flag are removed together. A later read of
		// PASSWORD_KEY then finds the key absent and asks the platform again.
		PlayerPrefsController.DeleteKey(PASSWORD_KEY);
		PlayerPrefsController.DeleteKey(FIRST_LAUNCH_WITH_OLD_PREFS);
	}
	
	static int? BonusEarned
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.BonusEarned; }
	}
	
	static string AuthToken
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.AuthToken; }
	}
	
	static float? Volume
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.Volume; }
	}
	
	static string Login
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.Login; }
	}
	
	static string Password
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.Password; }
	}
	
	static int? PokerTableSeats
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.PokerTableSeats; }
	}

	static int? PokerTableSpeed
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.PokerTableSpeed; }
	}
	
	static int? PokerTableFull
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.PokerTableFull; }
	}
	
	static string LoginType
	{
		get
		{
			// The platform reports the login type as an int. It is turned into the name of the
			// matching AccountType member so that it can be stored as a string.
			int? at = m_PlatformInterface == null ? null : m_PlatformInterface.LoginType;
			if ( at != null )
			{
				try
				{
					// The flag is written before the conversion. It is therefore set whenever the
					// platform reports any login type, even if the conversion fails afterwards.
					PlayerPrefsController.SetInt(FIRST_LAUNCH_WITH_OLD_PREFS, 1);
					// Casting an int that matches no named AccountType member does not throw.
					// ToString then gives the number's digits, for example "7".
					return ((AccountType)at.Value).ToString();
				}
				catch ( Exception )
				{
					// Any exception is turned into null. GetString treats null as no platform
					// value, so the caller's default is returned.
					return null;
				}
			}
			return null;
		}
	}
	
	static string VRSpeechLanguage
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.VRSpeechLanguage; }
	}
	
	static int? VREnabled
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.VREnabled; }
	}
	
	static int? EnableMultiview
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.EnableMultiview; }
	}
	
	static int? EnableCardHints
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.EnableCardHints; }
	}
	
	static int? EnableGifts
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.EnableGifts; }
	}
		
	static int? EnableFriendsOnlineStatuses
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.EnableFriendsOnlineStatuses; }
	}
	
	static int? PokerTableDifficulty
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.PokerTableDifficulty; }
	}
	
	static int? PokerDeskCategory
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.PokerDeskCategory; }
	}
	static int? PokerTableVIP
	{
		get { return m_PlatformInterface == null ? null : m_PlatformInterface.PokerTableVIP; }
	}

	/// <summary>
	/// Trace: if the key is absent and the getter returns 3, then 3 is stored and returned. If the
	/// getter returns null, nothing is stored and _DefaultValue is returned. If the key is present,
	/// the getter is never called.
	/// </summary>
	static int GetInt(string _Key, int _DefaultValue, GetIntDelegate _Getter)
	{
		Print.Log("[MPP] GetInt " + _Key);
		if ( PlayerPrefsController.HasKey(_Key) )
		{
			Print.Log("[MPP] has unity key");
		}
		else
		{
			// A null delegate counts the same as a getter that has no value.
			int? t = _Getter == null ? null : _Getter();
			Print.Log("[MPP] native value: " + (t == null ? "null" : t.Value.ToString()));
			if ( t != null )
			{
				Print.Log("[MPP] override unity value: " + t.Value.ToString());
				PlayerPrefsController.SetInt(_Key, t.Value);
			}
		}
		// The default applies only when neither the store nor the platform supplied a value.
		return PlayerPrefsController.GetInt(_Key, _DefaultValue);
	}
	
	static string GetString(string _Key, string _DefaultValue, GetStringDelegate _Getter)
	{
		Print.Log("[MPP] GetString " + _Key);
		if ( PlayerPrefsController.HasKey(_Key) )
		{
			Print.Log("[MPP] has unity key");
		}
		else
		{
			string t = _Getter == null ? null : _Getter();
			// Password and token values are masked in the log. A null platform value still logs as
			// empty text, because there is nothing to hide.
			bool secret = _Key == PASSWORD_KEY || _Key == AUTH_TOKEN_KEY;
			Print.Log("[MPP] native value: " + (secret && t != null ? "***" : t));
			if ( t != null )
			{
				Print.Log("[MPP] override unity value: " + (secret ? "***" : t));
				// Unlike the int and float helpers, the string is stored as is. An empty string is
				// not null, so it is copied into the store and then returned in place of the
				// default.
				PlayerPrefsController.SetString(_Key, t);
			}
		}
		return PlayerPrefsController.GetString(_Key, _DefaultValue);
	}
	
	static float GetFloat(string _Key, float _DefaultValue, GetFloatDelegate _Getter)
	{
		Print.Log("[MPP] GetFloat " + _Key);
		if ( PlayerPrefsController.HasKey(_Key) )
		{
			Print.Log("[MPP] has unity key");
		}
		else
		{
			// Same flow as GetInt. A volume of 0 from the platform is a real value: it is stored
			// and then returned instead of the default.
			float? t = _Getter == null ? null : _Getter();
			Print.Log("[MPP] native value: " + (t == null ? "null" : t.Value.ToString()));
			if ( t != null )
			{
				Print.Log("[MPP] override unity value: " + t.Value.ToString());
				PlayerPrefsController.SetFloat(_Key, t.Value);
			}
		}
		return PlayerPrefsController.GetFloat(_Key, _DefaultValue);
	}
}
