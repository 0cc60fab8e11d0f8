using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// AdXTracking
/// </summary>
public class AdXTracking : Prime31.AbstractManager
{
	#region Enums

	/// <summary>
	/// State of Swish
	/// </summary>
	private enum SwishState
	{
		/// <summary>
		/// Undefined. Not defined by RC or by AdX
		/// </summary>
		Undefined,

		/// <summary>
		/// Enabled by RemoteConfig
		/// </summary>
		EndbledByRC,

		/// <summary>
		/// Disabled by RemoteConfig
		/// </summary>
		DisabledByRC,

		/// <summary>
		/// Required by AdX. Open mobile browser.
		/// </summary>
		RequredByAdX,

		/// <summary>
		/// Not required by AdX
		/// </summary>
		NotRequredByAdX
	}

	#endregion

	#region Constants

	/// <summary>
	/// Open requests append their query string here; every parameter pair from GetURLParams ends
	/// with "&amp;".
	/// </summary>
	private const string ADX_URL_CONNECT = @"http://ad-x.co.uk/atrk/andrdapp?"; // AdX Stat address 
	private const string ADX_URL_EVENT = @"http://ad-x.co.uk/API/androidevent.php?"; // AdX event address
	private const string ADX_URL_SWISH = @"http://ad-x.co.uk/atrk/Rconv.php?"; // AdX Swish address

	private const string REFERRAL_URL = "AdXInstallReferralURL";
	private const string REFERRAL = "AdXInstallReferral";
	private const string DLREFERRAL = "AdXDLReferral";

	/// <summary>
	/// DEFAULT_DATA and DEFAULT_CURRENCY are not used by the methods in this file.
	/// </summary>
	private const string DEFAULT_DATA = "0";
	private const string DEFAULT_EVENT = "Sale";
	private const string DEFAULT_CURRENCY = "USD";

	private string m_TagVersion = "2.5.3";

	#endregion

	public static AdXTracking instance;

	#region Fields

	private string m_DeviceID;
	private string m_DeviceOldId;
	private string m_DeviceType;
	private string m_DeviceOSVersion;
	private string m_AndroidID;
	private string m_AppID;
	private string m_ClientID;
	private string m_AppVersion;
	private string m_MacAddress;
	private string m_DeviceName;
	private string m_DeviceCountryCode;
	private string m_DeviceLanguage;
	private string m_IDVF;
	private bool m_AdvertisingTrackingEnabled;
	private string m_Referral;

	private string m_ReferralURL = string.Empty;

	private SwishState m_SwishState;

	#endregion

	/// <summary>
	/// Registers this type with the Prime31 manager base so an instance exists before Awake assigns
	/// the static field.
	/// </summary>
	static AdXTracking()
	{
		Prime31.AbstractManager.initialize(typeof(AdXTracking));
	}

	#region Properties

	/// <summary>
	/// Gets and sets Referral URL
	/// </summary>
	private string Referral
	{
		// The PlayerPrefs value is read once and then kept in the field; an unset key yields an
		// empty string, not null, so later reads skip storage.
		get
		{
			// If is NULL then serialized from PlayerPrefs
			if (m_Referral == null)
			{
				m_Referral = PlayerPrefsController.GetString(REFERRAL, string.Empty);
			}

			return m_Referral;
		}

		set
		{
			// Writes to PlayerPrefs only when the value changes, so repeated identical responses
			// do not touch storage.
			if (m_Referral == null || m_Referral != value)
			{
				PlayerPrefsController.SetString(REFERRAL, value);
			}

			m_Referral = value;
		}
	}

	#endregion

	#region MonoBehaviour methods

	private void Awake()
	{
		instance = this;
		// Swish waits on remote config: AllowSwish runs on every config update and resolves any
		// state left pending by an AdX response.
		RemoteConfig.OnUpdateConfig += AllowSwish;
	}

	private void OnDestroy()
	{
		RemoteConfig.OnUpdateConfig -= AllowSwish;
	}

	#endregion

	/// <summary>
	/// Reports the app open.
	/// </summary>
	/// <param name="_ClientID">Client Identifier</param>
	/// <param name="_ITunesID">ITunes Identifier</param>
	public static void ReportAppOpen(string _ClientID, string _ITunesID, string _Magic)
	{
		// The client ID must be set before GetApplicationData and GetURLParams, which both read
		// it.
		instance.m_ClientID = _ClientID;

		instance.GetApplicationData(_Magic);

		// Send Open Request
		instance.StartCoroutine(SendCoroutine(ADX_URL_CONNECT + instance.GetURLParams(), instance.HandleConnectResponse));
	}

	public static void SendAdXEvent(string _EventName, string _Valuestr, string _Currency)
	{
        // Uses the device fields filled by ReportAppOpen; calling this first sends empty values
        // for them.
        instance.StartCoroutine(SendCoroutine(ADX_URL_EVENT + instance.GetURLParams(_EventName, _Valuestr, _Currency), instance.HandleConnectResponse));
	}

	public static void SendAdXSaleEvent(string _Valuestr, string _Currency)
	{
        SendAdXEvent(DEFAULT_EVENT, _Valuestr, _Currency);
	}

    /// <summary>
    /// www-requests to ad-x
    /// </summary>
    public static void ReportReferral(string _Domain, string _AdditionalAttributes)
    {
        // The referral comes from the stored value or an earlier AdX response and is empty if none
        // was received.
        instance.StartCoroutine(SendCoroutine(string.Format("https://ads.{0}/ad/?c=applyreferral&ads_referral={1}&{2}", _Domain, instance.Referral, _AdditionalAttributes), null));
    }

	private void AllowSwish()
	{
		// A swish requested by AdX before config arrived runs here only if config allows it, and
		// only once, because the state is then overwritten.
		if (instance.m_SwishState == SwishState.RequredByAdX && RemoteConfig.AdxBrowserAllowed)
		{
			instance.DoSwish();
		}

		// After any config update the RC state replaces RequredByAdX and NotRequredByAdX, so later
		// responses follow the config alone.
		instance.m_SwishState = RemoteConfig.AdxBrowserAllowed ? SwishState.EndbledByRC : SwishState.DisabledByRC;
	}

	/// <summary>
	/// Gets ReferralURL from PlayerPrefs or HWUtils to send it to AdX
	/// </summary>
	/// <returns>Referral URL or string.Empty</returns>
	private string GetReferalUrl()
	{
		// A stored URL wins, so the install parameters are looked up only until one full set has
		// been saved.
		var referal_url = PlayerPrefsController.GetString(REFERRAL_URL, string.Empty);

		// If not EMPTY from PlayerPrefs
		if (!string.IsNullOrEmpty(referal_url))
		{
			return referal_url;
		}

		// Trying to get from HWUtils
		var referal_url_hashtable = HWUtils.getInstallParametersUrl();

		// All three utm keys must be present; partial sets are neither sent nor saved.
		if (referal_url_hashtable != null && referal_url_hashtable.ContainsKey("utm_campaign") && referal_url_hashtable.ContainsKey("utm_source") && referal_url_hashtable.ContainsKey("utm_medium"))
		{
			// url
			referal_url = "referrer="
				+ "utm_source" + "%3D" + (string) referal_url_hashtable["utm_source"] + "%26"
				+ "utm_medium" + "%3D" + (string) referal_url_hashtable["utm_medium"] + "%26"
				+ "utm_campaign" + "%3D" + (string) referal_url_hashtable["utm_campaign"];

			// Save to PlayerPrefs
			PlayerPrefsController.SetString(REFERRAL_URL, referal_url);

			return referal_url;
		}

		return string.Empty;
	}

	/// <summary>
	/// Sends request via WWW to specified URL
	/// </summary>
	/// <param name="_URL">Url of resource</param>
	/// <param name="_ResultHandler">Optional. Response Handler (string in RESPONSE)</param>
	/// <returns>IEnumerator</returns>
	private static IEnumerator SendCoroutine(string _URL, Action<string> _ResultHandler)
	{
		// Runs as a coroutine on the instance; the yield waits until the request ends.
		var www = new WWW(_URL);
		yield return www;

		if (www == null)
		{
			Print.LogError("www is null in AdxTracking::SendCoroutine");
			yield break;
		}

		// On any transport error the handler is not called at all.
		if (!string.IsNullOrEmpty(www.error))
		{
			Print.LogError("Error " + www.error + " in www response. Url: " + _URL);
			yield break;
		}

		if (_ResultHandler != null)
		{
			_ResultHandler(www.text);
		}
	}

	/// <summary>
	/// Collects feted data from device to send it as URL-parameters
	/// </summary>
	private void GetApplicationData(string _Magic)
	{
		// Uses Android JNI classes directly, so this only works on an Android device.
		var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var context = unity_player.GetStatic<AndroidJavaObject>("currentActivity");
		var content_resolver = context.Call<AndroidJavaObject>("getContentResolver");
		var secure = new AndroidJavaClass("android.provider.Settings$Secure");
		m_AndroidID = secure.CallStatic<string>("getString", content_resolver, "android_id");
		m_DeviceID = SystemInfo.deviceUniqueIdentifier.ToLowerInvariant();
		m_DeviceName = SystemInfo.deviceModel;

		m_DeviceCountryCode = HWUtils.getCountryCode();
		m_DeviceLanguage = HWUtils.getLanguageCode();
		m_ReferralURL = GetReferalUrl();
		m_AppID = HWUtils.getBundleIdentifier();
		m_AppVersion = HWUtils.getBundleVersion();
		m_DeviceType = HWUtils.getDeviceType();
		m_DeviceOSVersion = HWUtils.getOSVersion();
		// The value passed as _Magic is later sent as adxid in DoSwish.
		m_DeviceOldId = _Magic;
		m_MacAddress = HWUtils.getMacAddr();
	}

	/// <summary>
	/// Collects URL-params string from all fetched data
	/// </summary>
    /// <param name="_EventId">Event id(send null to save in DB untracked event)</param>
    /// <param name="_Data"></param>
    /// <param name="_Currency"></param>
    /// <param name="_CustomData"></param>
    /// <returns>URL-params string</returns>
	string GetURLParams(string _EventId = null, string _Data = null, string _Currency = null, string _CustomData = null)
	{
		var b = new StringBuilder();

		// oursecret is added only for event requests; open requests send just clientid.
		if (!String.IsNullOrEmpty(_EventId))
		{
			b.AppendFormat("oursecret={0}&", m_ClientID);
		}

		b.AppendFormat("udid={0}&", m_DeviceID);
		b.AppendFormat("androidID={0}&", m_AndroidID);
		b.AppendFormat("macAddress={0}&", m_MacAddress);

		if (!string.IsNullOrEmpty(m_DeviceName))
		{
			b.AppendFormat("device_name={0}&", WWW.EscapeURL(m_DeviceName));
		}

		b.AppendFormat("device_type={0}&", m_DeviceType);
		b.AppendFormat("os_version={0}&", m_DeviceOSVersion);
		b.AppendFormat("country_code={0}&", m_DeviceCountryCode);
		b.AppendFormat("language={0}&", m_DeviceLanguage);
		b.AppendFormat("app_id={0}&", m_AppID);
		b.AppendFormat("clientid={0}&", m_ClientID);
		b.AppendFormat("app_version={0}&", m_AppVersion);
		b.AppendFormat("tag_version={0}&", m_TagVersion);

        if (!string.IsNullOrEmpty(_EventId))
            b.AppendFormat("event={0}&", _EventId);

        if (!string.IsNullOrEmpty(_Data))
            b.AppendFormat("data={0}&", _Data);

        if (!string.IsNullOrEmpty(_Currency))
            b.AppendFormat("currency={0}&", _Currency);

        if (!string.IsNullOrEmpty(_CustomData))
            b.AppendFormat("custom_data={0}&", _CustomData);

		// The referral is appended only on open requests and comes last because it carries no
		// trailing "&".
		if (!String.IsNullOrEmpty (m_ReferralURL) && String.IsNullOrEmpty(_EventId)) {
            b.Append(m_ReferralURL);
		}

		return b.ToString();
	}

    /// <summary>
    /// Prasing the answer from ad-x.
    /// </summary>
    /// <param name="_Response">Response from ad-x</param>
    private void HandleConnectResponse(string _Response)
	{

        // Whitespace-only responses are treated as empty.
        if (string.IsNullOrEmpty(_Response) || string.IsNullOrEmpty(_Response.Trim()))
		{
			Print.LogWarning("Empty response from AdX");
			return;
		}

		XDocument xml = null;

		try
		{
			xml = XDocument.Parse(_Response);
		}
		catch (Exception e)
		{
			Print.LogException(e, this);
		}

		if (xml != null)
		{
			var adx_element = xml.Element("adx");

			if (adx_element != null)
			{
                var referral_element = adx_element.Element("Referral");
				if (referral_element != null)
				{
					if (!string.IsNullOrEmpty(referral_element.Value))
					{
						Referral = referral_element.Value;
					}
				}

				// The root-level fallback only runs inside the branch where the root is "adx", so
				// it finds nothing there.
				var success_element = adx_element.Element("Success");
				if (success_element == null)
				{
					// Maybe response dont conains "adx" as parent element, trying to get it from the root element
					success_element = xml.Element("Success");
				}

				if (success_element != null)
				{
					if (success_element.Value == "true")
					{
						Print.Log("AdX request returned true");
					}

					if (success_element.Value == "stop")
					{
						Print.Log("AdX request returned stop");
					}
				}

				// Swish element contains url for AdX special actions
				var swish_element = adx_element.Element("Swish");

                if (swish_element != null && swish_element.Value == "true")
				{
					// Runs immediately only if config already allowed it; otherwise it is
					// remembered as RequredByAdX unless config has disabled it.
					if (m_SwishState == SwishState.EndbledByRC)
					{
						// Swish op is allowed by Remote Configuration, so we can do it right now
						DoSwish();
					}
					else if (m_SwishState != SwishState.DisabledByRC)
					{
						// Updateswish op will be done when then configuration state will be received
						m_SwishState = SwishState.RequredByAdX;
					}
				}
				else if (m_SwishState == SwishState.Undefined)
				{
					m_SwishState = SwishState.NotRequredByAdX;
				}
			}
		}
		else
		{
			Print.LogWarning("Wrong formatted response from AdX: " + _Response);
		}
	}

	/// <summary>
	/// Do an action from SWISH element from adx response
	/// </summary>
	private void DoSwish()
	{
		// ADX_URL_SWISH already ends in "?", so the first parameter follows "?&".
		Application.OpenURL(
			string.Format(
				"{0}&appid={1}&adxid={2}&idfa={3}",
				ADX_URL_SWISH,
				m_AppID,
				// Use Magic as ADXID
                m_DeviceOldId,
                m_DeviceID));
	}
}
