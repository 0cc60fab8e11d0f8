/*
 * Presents keyed values as the nullable fields of IMutualPlayerPrefs, rewriting some raw numbers
 * into the interface's own codes. Every property goes through the private lookup helpers, and
 * those return fixed values: HasValue is always false. So each property, as written, returns null,
 * and the remapping branches are never reached. Three properties return null without any lookup.
 */
using UnityEngine;

public class AppleMutualPlayerPrefs : IMutualPlayerPrefs
{
    private static float AppleMutualPlayerPrefs_GetFloat(string _Key)
    {
        return 0.0f;
    }

    private static string AppleMutualPlayerPrefs_GetString(string _Key)
    {
        return null;
    }

    private static int AppleMutualPlayerPrefs_GetInt(string _Key)
    {
        return 0;
    }

    private static int AppleMutualPlayerPrefs_GetBool(string _Key)
    {
        return 0;
    }

    /// <summary>
    /// Every property checks this first, so its false result makes each one return null before any
    /// getter runs.
    /// </summary>
    private static bool AppleMutualPlayerPrefs_HasValue(string _Key)
    {
        return false;
    }

    public int? BonusEarned
    {
        // The bool getter returns an int, so BonusEarned holds 0 or 1 rather than a bool.
        get { return AppleMutualPlayerPrefs_HasValue("bonusEarned") ? (int?)AppleMutualPlayerPrefs_GetBool("bonusEarned") : null; }
    }

    public string AuthToken
    {
        get { return AppleMutualPlayerPrefs_HasValue("authToken") ? AppleMutualPlayerPrefs_GetString("authToken") : null; }
    }

    public string Login
    {
        get { return AppleMutualPlayerPrefs_HasValue("login") ? AppleMutualPlayerPrefs_GetString("login") : null; }
    }

    public string Password
    {
        get { return AppleMutualPlayerPrefs_HasValue("pass") ? AppleMutualPlayerPrefs_GetString("pass") : null; }
    }

    public float? Volume
    {
        get { return AppleMutualPlayerPrefs_HasValue("volume") ? (float?)AppleMutualPlayerPrefs_GetFloat("volume") : null; }
    }

    /// <summary>
    /// Remaps stored seat counts: 5 becomes 1, 9 becomes 2, and any other value passes through
    /// unchanged, so a stored 6 stays 6.
    /// </summary>
    public int? PokerTableSeats
    {
        get
        {
            var result = AppleMutualPlayerPrefs_HasValue("places") ? (int?)AppleMutualPlayerPrefs_GetInt("places") : null;
            if (result.HasValue)
            {
                if (result.Value == 5)
                    result = 1;
                else if (result.Value == 9)
                    result = 2;
            }
            return result;
        }
    }

    /// <summary>
    /// Rotates the speed codes: 2 becomes 0, 0 becomes 1, and 1 becomes 2. Other values pass
    /// through unchanged.
    /// </summary>
    public int? PokerTableSpeed
    {
        get
        {
            var result = AppleMutualPlayerPrefs_HasValue("speed") ? (int?)AppleMutualPlayerPrefs_GetInt("speed") : null;
            if (result.HasValue)
            {
                if (result.Value == 2)
                    result = 0;
                else if (result.Value == 0)
                    result = 1;
                else if (result.Value == 1)
                    result = 2;
            }
            return result;
        }
    }

    public int? PokerTableFull
    {
        get { return AppleMutualPlayerPrefs_HasValue("full") ? (int?)AppleMutualPlayerPrefs_GetInt("full") : null; }
    }

    public int? LoginType
    {
        get { return AppleMutualPlayerPrefs_HasValue("loginType") ? (int?)AppleMutualPlayerPrefs_GetInt("loginType") : null; }
    }

    public string VRSpeechLanguage
    {
        get { return AppleMutualPlayerPrefs_HasValue("vrLanguage") ? AppleMutualPlayerPrefs_GetString("vrLanguage") : null; }
    }

    public int? VREnabled
    {
        get { return AppleMutualPlayerPrefs_HasValue("vrEnabled") ? (int?)AppleMutualPlayerPrefs_GetBool("vrEnabled") : null; }
    }

    public int? EnableMultiview
    {
        get { return AppleMutualPlayerPrefs_HasValue("multiscreen") ? (int?)AppleMutualPlayerPrefs_GetInt("multiscreen") : null; }
    }

    public int? EnableCardHints
    {
        get { return AppleMutualPlayerPrefs_HasValue("cardHints") ? (int?)AppleMutualPlayerPrefs_GetBool("cardHints") : null; }
    }

    /// <summary>
    /// The stored key records that gifts are disabled, so the value is inverted: 1 gives 0, and any
    /// other value gives 1.
    /// </summary>
    public int? EnableGifts
    {
        get
        {
            var result = AppleMutualPlayerPrefs_HasValue("giftsDisabled") ? (int?)AppleMutualPlayerPrefs_GetBool("giftsDisabled") : null;
            if (result.HasValue)
            {
                if (result.Value == 1)
                    result = 0;
                else
                    result = 1;
            }
            return result;
        }
    }

    /// <summary>
    /// Inverted the same way as EnableGifts: a stored "disabled" value of 1 means statuses are off
    /// (0), and any other value means on (1).
    /// </summary>
    public int? EnableFriendsOnlineStatuses
    {
        get
        {
            var result = AppleMutualPlayerPrefs_HasValue("notificationsDisabled") ? (int?)AppleMutualPlayerPrefs_GetBool("notificationsDisabled") : null;
            if (result.HasValue)
            {
                if (result.Value == 1)
                    result = 0;
                else
                    result = 1;
            }
            return result;
        }
    }

    /// <summary>
    /// These three are not read on this platform and always return null.
    /// </summary>
    public int? PokerTableDifficulty
    {
        get { return null; }
    }

    public int? PokerDeskCategory
    {
        get { return null; }
    }

    public int? PokerTableVIP
    {
        get { return null; }
    }

    /// <summary>
    /// The key records that vibration is disabled, so a stored 1 gives 0 and any other stored value
    /// gives 1.
    /// </summary>
    public int? EnableVibration
    {
        get
        {
            var result = AppleMutualPlayerPrefs_HasValue("disableVibration") ? (int?)AppleMutualPlayerPrefs_GetBool("disableVibration") : null;
            if (result.HasValue)
            {
                if (result.Value == 1)
                    result = 0;
                else
                    result = 1;
            }
            return result;
        }
    }
}
