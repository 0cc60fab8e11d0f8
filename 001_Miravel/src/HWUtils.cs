/*
 * Gathers Android device, app and locale information, mostly by calling static methods on one Java
 * helper class held in m_Class. The static constructor sets that class, starts two device-ID
 * helpers, and computes the tablet flag and screen diagonal. On other platforms it returns early
 * and leaves m_Class null, so the methods that call through it depend on Android. Values that
 * cannot change while the app runs are cached in static fields on their first call. Native
 * callbacks re-enter through the Invoke methods, which raise static events that game code
 * subscribes to.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

public class HWUtils : Prime31.AbstractManager
{
    /// <summary>
    /// Name of a TextAsset under Resources that holds JSON with the build hash and date.
    /// </summary>
    private const string PLAYER_SETTINGS_FILE = "PlayerSettings";
    public const string ANDROID_NOTIFICATION_ICON = "notification_icon";
    
    static string m_BundleDate = null;
    static string m_BundleVersion = null;
    static string m_BundleIdentifier = null;
    static string m_BundleDisplayName = null;
    static string m_CurrentLanguage = null;
    static string m_BuildHash = null;
    static bool m_IsTablet = false;
    static float m_Diagonal = 0;

    //need to set static while unity runs
    static AndroidJavaClass m_Class;

    /// <summary>
    /// For these two caches an empty string means not yet fetched, unlike the null used by the
    /// other caches.
    /// </summary>
    static string m_MacAddr = string.Empty;
    static string m_OpenUDID = string.Empty;

    static HWUtils() {
        initialize(typeof(HWUtils));

        if (Application.platform != RuntimePlatform.Android) {
            return;
        }

        //init
        m_Class = new AndroidJavaClass("com.casino.utils.HWUtils");

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {

                // Both ID helpers are started here, so later getUDIDList and getOpenUDID calls
                // find them ready. The second helper's sync takes the activity itself rather than
                // the application context.
                var udid = new AndroidJavaClass("com.casino.utils.UDID");
                udid.CallStatic("initialize", jo.Call<AndroidJavaObject>("getApplicationContext"));
            
                var openUDID = new AndroidJavaClass("org.OpenUDID.OpenUDID_manager");
                openUDID.CallStatic("sync", jo, null);

                var windowService = jo.Call<AndroidJavaObject>("getSystemService", "window");
                var defaultDisplay = windowService.Call<AndroidJavaObject>("getDefaultDisplay");
                // A display rotation of 0 or 2 (0 or 180 degrees from the natural orientation)
                // sets the tablet flag, while 1 or 3 does not. It is read only once, when the
                // class loads.
                int rotation = defaultDisplay.Call<int>("getRotation");
                m_IsTablet = (rotation == 0 || rotation == 2);
            }
        }

        // Pixels divided by dots per inch give inches. For example, 1080x1920 at 480 dpi gives
        // 2.25 by 4 inches, a diagonal of about 4.59. A dpi of 0 means unknown, so the diagonal
        // stays 0 instead of becoming infinite.
        if (Screen.dpi != 0) {
            float wInches = Screen.width/Screen.dpi;
            float hInches = Screen.height/Screen.dpi;
            m_Diagonal = Mathf.Sqrt(wInches*wInches + hInches*hInches);
        } else {
            m_Diagonal = 0;
        }
    }

    #region Callback

    public static event Action UpdateFromBackground;
    public static event Action MemoryWarning;
    public static event Action<bool> StoreProductViewOnShow;
    public static event Action<Texture2D> SelectImageSuccess;
    public static event Action<string> SelectImageFailure;
    public static event Action<string> CropImageSuccess;
    public static event Action CropImageFailure;

    /// <summary>
    /// Finds a scene object by name and calls a method on it with one string argument. A missing
    /// object is logged, not thrown.
    /// </summary>
    static void InvokeSendMessage(string _Obj, string _Method, string _Args) {
        GameObject obj = GameObject.Find(_Obj);
        if (obj != null) {
            obj.SendMessage(_Method, _Args);
        } else {
            Print.LogError("InvokeSendMEssage obj is null: " + _Obj + ", method: " + _Method + ", args: " + _Args);
        }
    }
    
    static void InvokeMemoryWarning() {
        if (MemoryWarning != null) {
            MemoryWarning();
        }
    }
    
    static void InvokeUpdateFromBackground() {
        if (UpdateFromBackground != null) {
            UpdateFromBackground();
        }
    }

    /// <summary>
    /// A null or empty error string counts as the view having shown, so subscribers get true.
    /// </summary>
    static void InvokeStoreProductViewOnShow(string _Error) {
        if (StoreProductViewOnShow != null) {
            StoreProductViewOnShow(string.IsNullOrEmpty(_Error));
        }
    }

    /// <summary>
    /// These instance versions of the static callbacks take a single string; this one ignores it.
    /// </summary>
    void InvokeMemoryWarning(string _Unused) {
        if (MemoryWarning != null) {
            MemoryWarning();
        }
    }
    
    void InvokeStoreProductView(string _Error) {
        if (StoreProductViewOnShow != null) {
            StoreProductViewOnShow(string.IsNullOrEmpty(_Error));
        }
    }

    #endregion

    public static float getChargeLevel() {
        return m_Class.CallStatic<float>("getBatteryChargeLevel");
    }

    public static void CopyToClipboard(string _Text) {
        m_Class.CallStatic("copyToClipboard", _Text);
    }

    /// <summary>
    /// These clipboard variants do nothing here. Only CopyToClipboard reaches Java, and
    /// getClipboardDataWithKey always returns an empty string.
    /// </summary>
    public static void copyClipboard(string _Text) {
    }

    public static void copyClipboardWithKey(string _Data, string _Key, string _BoardName) {
    }

    public static string getClipboardDataWithKey(string _Key, string _BoardName) {
        return string.Empty;
    }

    public static bool canOpenUrl(string _Text) {
        return m_Class.CallStatic<bool>("canOpenUrl", _Text);
    }

    public static void cropImage(string _Path, string _Save, string _Cancel) {
        m_Class.CallStatic("cropImage", _Path, _Save, _Cancel);
    }
    
    /// <summary>
    /// Splits the Java-side install URL string on &amp; and then on =, keeping only the text
    /// between the first and second =. For example, "a=1&amp;b&amp;c=x=y" gives a="1", b="" and
    /// c="x". A repeated key keeps its last value, values are not URL-decoded, and a null or empty
    /// string gives an empty table.
    /// </summary>
    public static Hashtable getInstallParametersUrl() {
        string urlStr = m_Class.CallStatic<string>("getInstallUrl");
        Print.Log("Install parameters saved: \"" + urlStr + "\"");
        Hashtable parameters = new Hashtable();

        if (string.IsNullOrEmpty(urlStr)) {
            return parameters;
        }

        string[] pairs = urlStr.Split('&');
        foreach (string pair in pairs) {
            string[] vals = pair.Split('=');
            parameters[vals[0]] = vals.Length > 1 ? vals[1] : string.Empty;
        }

        return parameters;
    }

    public static void setLastLoginInfo(string _LoginToken, string _LoginType) {
        // Does nothing in the editor.
        if (!Application.isEditor) {
            m_Class.CallStatic("setLastLoginInfo", _LoginToken, _LoginType);
        }
    }
    
    public static string getLastLoginToken(string[] _ExternalApps) {
        // The array is wrapped in an object[] so it reaches Java as one String[] argument instead
        // of being spread into separate arguments. Appending string.Empty turns a null result into
        // "", and the editor always gets "".
        return !Application.isEditor ? m_Class.CallStatic<string>("getLastLoginToken", new object[]{_ExternalApps}) + string.Empty : string.Empty;
    }

    public static string getLastLoginType(string[] _ExternalApps) {
        return !Application.isEditor ? m_Class.CallStatic<string>("getLastLoginType", new object[]{_ExternalApps}) + string.Empty : string.Empty;
    }

    public static string getCurrentLanguage() {
        // Computed once: the Java language name is lower-cased and looked up in the platform's
        // native-to-code table, and an unknown name falls back to "en".
        if (m_CurrentLanguage == null) {
            string lang = getLanguage();
            string code;
            if (LanguageCodes.GetNativeToCode(Application.platform).TryGetValue(lang.ToLowerInvariant(), out code)) {
                m_CurrentLanguage = code.ToLowerInvariant();
            } else {
                m_CurrentLanguage = "en";
            }
        }
        return m_CurrentLanguage;
    }

    //Needed for ControlInterface
    public static string getLanguageCode() {
        return getCurrentLanguage();
    }
    
    public static string getCountryCode() {
        using (AndroidJavaClass jLocaleC = new AndroidJavaClass("java/util/Locale")) {
            using (AndroidJavaObject jLocale = jLocaleC.CallStatic<AndroidJavaObject>("getDefault")) {
                string country = jLocale.Call<string>("getCountry");
                // Reads the JVM default locale on every call, with no cache, and upper-cases the
                // region.
                return country.ToUpper();
            }
        }
    }

    public static void SetupApplicationWindow(bool _FirstRun) {
    }

    public static void SetupApplicationMenu() {
    }

    public static void ToggleFullscreen() {
    }

    /// <summary>
    /// Screen.currentResolution is the display's resolution, which can differ from the window's
    /// size.
    /// </summary>
    public static int getCurrentScreenHeight() {
        return Screen.currentResolution.height;
    }

    public static int getCurrentScreenWidth() {
        return Screen.currentResolution.width;
    }

    public static string getTimeZone() {
        // Local time minus UTC gives the offset, so zones east of UTC come out positive.
        DateTime local = getTime();
        DateTime gmt = DateTime.UtcNow;
        TimeSpan span = local.Subtract(gmt);
        // Rounded to whole minutes first so tiny clock differences between the two reads vanish
        // (adding 0 turns the negative zero of UTC into 0); e.g. 330 minutes gives "5.5".
        double hourOffset = Math.Round(span.TotalMinutes) + 0.0;
        return (hourOffset / 60).ToString("F1", CultureInfo.InvariantCulture);
    }

    public static DateTime getTime() {
        return DateTime.Now;
    }

    /// <summary>
    /// Both values are fixed by the static constructor; on other platforms they keep false and 0.
    /// </summary>
    public static bool isTablet() {
        return m_IsTablet;
    }

    public static float getDeviceDiagonal() {
        return m_Diagonal;
    }

    /// <summary>
    /// Parses the JSON settings asset once. A missing asset or an unparsable text throws inside the
    /// try and is cached as "Unknown", as is JSON without a hash key.
    /// </summary>
    public static string getBuildHash() {
        if (m_BuildHash == null) {
            try {
                string text = (Resources.Load(PLAYER_SETTINGS_FILE) as TextAsset).text;
                Dictionary<string, object> values = MiniJSON.Deserialize(text) as Dictionary<string, object>;
                if (values.ContainsKey("hash")) {
                    m_BuildHash = values["hash"] as string;
                } else {
                    m_BuildHash = "Unknown";
                }
            } catch (Exception e) {
                Print.LogError("Obtain build hash exception: " + e.Message);
                m_BuildHash = "Unknown";
            }
        }
        return m_BuildHash;
    }

    public static string getBundleDisplayName() {
        if (m_BundleDisplayName == null) {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                    using (AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager")) {
                        string packageName = jo.Call<string>("getPackageName");
                        using (AndroidJavaObject ai = pm.Call<AndroidJavaObject>("getApplicationInfo", packageName, 0)) {
                            return pm.Call<string>("getApplicationLabel", ai);
                        }
                    }
                }
            }
        }
        return m_BundleDisplayName;
    }

    public static string getBundleVersion() {
        // Computed once: versionName is read from the package info of this app's own package.
        if (m_BundleVersion == null) {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                    AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");
                    string name = jo.Call<string>("getPackageName");

                    AndroidJavaObject i = pm.Call<AndroidJavaObject>("getPackageInfo", name, 0);
                    m_BundleVersion = i.Get<string>("versionName");
                }
            }
        }
        return m_BundleVersion;
    }

    public static string getBundleIdentifier() {
        if (m_BundleIdentifier == null) {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                    m_BundleIdentifier = jo.Call<string>("getPackageName");
                }
            }
        }
        return m_BundleIdentifier;
    }

    public static string getBundleDate() {
        if (m_BundleDate == null) {
            // Set to empty before loading, so a missing asset or a parse failure is cached as ""
            // and not retried.
            m_BundleDate = string.Empty;

            try {
                TextAsset settings = Resources.Load<TextAsset>(PLAYER_SETTINGS_FILE);
                if (settings != null) {
                    string text = settings.text;
                    IDictionary values = MiniJSON.Deserialize(text) as IDictionary;
                    m_BundleDate = values["date"] as string;
                } else {
                    Print.LogError("Couldn't load settings at path: " + PLAYER_SETTINGS_FILE);
                }
            } catch (Exception e) {
                Print.LogError("Obtain settings date exception: " + e.Message);
            }
        }
        return m_BundleDate;
    }

    /// <summary>
    /// Labels and values are joined with no separator, as in
    /// "AndroidId:&lt;id&gt;SerialId:&lt;serial&gt;UUID:&lt;uuid&gt;magic:&lt;magic&gt;googleAID:&lt;aid&gt;".
    /// The telephony and device IDs are appended only when non-empty, so the number of fields
    /// varies.
    /// </summary>
    public static string getUDIDList(string _Magic) {
        StringBuilder sb = new StringBuilder();
        using (AndroidJavaClass jUDID = new AndroidJavaClass("com.casino.utils.UDID")) {
            sb.Append("AndroidId:").Append(jUDID.CallStatic<string>("getAndroidId"))
              .Append("SerialId:").Append(jUDID.CallStatic<string>("getSerial"))
              .Append("UUID:").Append(jUDID.CallStatic<string>("getUUID"))
              .Append("magic:").Append(_Magic)
              .Append("googleAID:").Append(jUDID.CallStatic<string>("getGoogleAID"));
            string telephonyId = jUDID.CallStatic<string>("getTelephonyId");
            if (!string.IsNullOrEmpty(telephonyId)) {
                sb.Append("TelephonyId:").Append(telephonyId);
            }
            string deviceId = jUDID.CallStatic<string>("getDeviceId");
            if (!string.IsNullOrEmpty(deviceId)) {
                sb.Append("deviceID:").Append(deviceId);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// A null icon name selects the three-argument Java overload instead of passing null to the
    /// four-argument one. The returned int comes from the Java side.
    /// </summary>
    public static int ScheduleNotification(long _Seconds, string _Title, string _Text, string _IconName = null) {
        return _IconName == null ?
            m_Class.CallStatic<int>("scheduleNotification", new object[]{_Seconds, _Title, _Text}) :
            m_Class.CallStatic<int>("scheduleNotification", new object[]{_Seconds, _Title, _Text, _IconName});
    }

    public static void CancelNotification(int _Id) {
        m_Class.CallStatic("cancelNotification", new object[]{_Id});
    }

    /// <summary>
    /// Crop results arrive as instance calls carrying a string; the failure call ignores its
    /// argument.
    /// </summary>
    public void InvokeCropSuccess(string _Path) {
        if (CropImageSuccess != null) {
            CropImageSuccess(_Path);
        }
    }

    public void InvokeCropFail(string _Empty) {
        if (CropImageFailure != null) {
            CropImageFailure();
        }
    }

    //!!!!!!!!!!! ANDROID SPECIFIC
    public static string getLanguage() {
        return m_Class.CallStatic<string>("getLanguage");
    }

    public static AndroidJavaObject getBestLocation() {
        return m_Class.CallStatic<AndroidJavaObject>("getBestLocation");
    }

    public static bool isSystemApp() {
        return m_Class.CallStatic<bool>("isSystemApp");
    }

    public static string getTelephonyId() {
        using (AndroidJavaClass jClass = new AndroidJavaClass("com.casino.utils.UDID")) {
            return jClass.CallStatic<string>("getTelephonyId");
        }
    }

    public static string getAndroidId() {
        using (AndroidJavaClass jClass = new AndroidJavaClass("com.casino.utils.UDID")) {
            return jClass.CallStatic<string>("getAndroidId");
        } 
    }

    public static string getSerial() {
        using (AndroidJavaClass jClass = new AndroidJavaClass("com.casino.utils.UDID")) {
            return jClass.CallStatic<string>("getSerial");
        }
    }

    public static int GetBundleVersionCode() {
        return m_Class.CallStatic<int>("getBundleVersionCode");
    }

    public static bool IsGooglePlayInstalled() {
        return m_Class.CallStatic<bool>("isGooglePlayInstalled");
    }

    public static long GetAvailableMemory() {
        return m_Class.CallStatic<long>("getAvailableMemory");
    }

    public static bool GetLowMemoryFlag() {
        return m_Class.CallStatic<bool>("isLowMemory");
    }

    public static long GetTotalRAM() {
        return m_Class.CallStatic<long>("readTotalRam");
    }

    public static void ShowLinkifyDialog(string _Title, string _Message, string _ButtonText, Action _Action) {
        // The proxy implements the Java dialog click interface, so a button click runs _Action on
        // the C# side.
        AlertDialogOnClickJavaListener listener = new AlertDialogOnClickJavaListener(_Action);
        m_Class.CallStatic("showLinkifyDialog", _Title, _Message, _ButtonText, listener);
    }

    public static float GetBogoMips() {
        return m_Class.CallStatic<float>("getBogoMips");
    }

    public static long GetMaxCPUFreq() {
        return m_Class.CallStatic<long>("getMaxCpuFreq");
    }

    /// <summary>
    /// Returns the raw Java object that AndroidSharedPreferences wraps. The name goes in an
    /// object[] as the single argument.
    /// </summary>
    public static AndroidJavaObject GetSharedPreferences(string _Name) {
        return m_Class.CallStatic<AndroidJavaObject>("getSharedPreferences", new object[]{_Name});
    }

    public static string getDeviceType() {
        return "Android";
    }

    public static string getMacAddr() {
        // Kept once non-empty. An empty Java result is replaced by a fixed value, so the Java side
        // is asked at most once.
        if (string.IsNullOrEmpty(m_MacAddr)) {
            using (AndroidJavaClass jClass = new AndroidJavaClass("com.casino.utils.UDID")) {
                m_MacAddr = jClass.CallStatic<string>("getMacAddr");
            }
            if (string.IsNullOrEmpty(m_MacAddr)) {
                m_MacAddr = "020000000000";
            }
        }
		return m_MacAddr;
	}
	

    public static bool IsImageCanBeLoaded(string _Path) {
        
        return m_Class.CallStatic<bool>("isImageCanBeLoaded", new object[]{_Path});
    }
	

    public static string ResizeImage(string _Path, int _DesiredWidth, int _DesiredHeight) {
        return m_Class.CallStatic<string>("resizeImage", _Path, _DesiredWidth, _DesiredHeight);
    }

    public static string getOpenUDID() {
        // Retried on each call until the Java manager reports itself initialized. Until then it
        // returns an empty string and logs an error.
        if (string.IsNullOrEmpty(m_OpenUDID)) {
            var jOpenUdid = new AndroidJavaClass("org.OpenUDID.OpenUDID_manager");
            if (jOpenUdid.CallStatic<bool>("isInitialized")) {
                m_OpenUDID = jOpenUdid.CallStatic<string>("getOpenUDID");
            } else {
                Print.LogError("HWUtils::getOpenUDID(): OpenUDID still not initialized");
            }
        }
        return m_OpenUDID;
    }

    /// <summary>
    /// Vendor and advertising IDs are always empty here.
    /// </summary>
    public static string getVendorID() {
        return String.Empty;
    }

    public static string getAdsID() {
        return String.Empty;
    }

    public static void clearAppLaunchUrl() {
        m_Class.CallStatic("clearAppLaunchUrl");
    }

    public static string getAppLaunchUrl() {
        return m_Class.CallStatic<string>("getAppLaunchUrl");
    }

    /// <summary>
    /// Does nothing here.
    /// </summary>
    public static void ShowiTunesProduct(string _AppID, float _WaitingTime) {

    }

    public static string getOSVersion() {
        // Reads Build.VERSION.RELEASE, the user-visible Android version string.
        var jVersion = new AndroidJavaClass("android.os.Build$VERSION");
        return jVersion.GetStatic<string>("RELEASE");
    }

    public static string getInstalledApplications() {
        return m_Class.CallStatic<string>("getInstalledApps");
    }
}


/// <summary>
/// A Java dialog click listener implemented in C#. It runs the same action whichever button is
/// pressed and ignores the dialog and button arguments.
/// </summary>
public class AlertDialogOnClickJavaListener : AndroidJavaProxy {
    Action m_Action;
    public AlertDialogOnClickJavaListener(Action _Action) : base("android.content.DialogInterface$OnClickListener") {
        m_Action = _Action;
    }
    void onClick(AndroidJavaObject _Dialog, int _Which) {
        if (m_Action != null) {
            m_Action();
        }
    }
}
