/*
 * Collects device, app and user details into a dictionary of query parameters and encodes that
 * dictionary as a URL query string. The app id and user id live in static fields that the setters
 * fill and GenericParameters reads, so their values must be set before a request is built;
 * MiravelSDK.StartSession sets the app id first. Identifiers come from HWUtils, Unity's SystemInfo
 * and Application, and empty optional ones are left out of the map. UrlEncodeUTF8 then escapes
 * every key and value and joins them with ampersands.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace Miravel
{
	public class GenericParams
	{
		private static string m_AppId;
		private static string m_UserId;
		
		private static readonly string PARAM_PROTOCOL_NAME = "zentavo_sdk";
		private static readonly string PARAM_PROTOCOL_VERSION = "2.4";
		private static readonly string PARAM_SDK = "sdk_type";
		private static readonly string PARAM_SDK_TYPE = "Unity";
		private static readonly string PARAM_APP_ID = "app_id";
		private static readonly string PARAM_IDFA = "idfa";
		private static readonly string PARAM_OPEN_UDID = "open_udid";
		private static readonly string PARAM_MAC_ADDR = "mac_addr";
		private static readonly string PARAM_DEVICE_ID = "device_id";
		private static readonly string PARAM_IMEI = "imei";
		private static readonly string PARAM_ANDROID_ID = "android_id";
		private static readonly string PARAM_DEVICE_SERIAL = "device_serial";
		private static readonly string PARAM_APP_VERSION = "app_version";
		private static readonly string PARAM_OS_VERSION = "os_version";
		private static readonly string PARAM_DEVICE_TYPE = "device_type";
		private static readonly string PARAM_LOCALE = "locale";
		private static readonly string PARAM_TIMESTAMP = "timestamp";
		private static readonly string PARAM_INTERNET = "internet";
		private static readonly string PARAM_USER_ID = "uid";
		
		public static void SetUserID(string uid)
		{
			m_UserId = uid;
		}
		
		public static void SetAppId(string appId)
		{
			m_AppId = appId;
		}
		
		public static string GetsAppId()
		{
			return m_AppId;
		}
		
		/// <summary>
		/// Groups the raw address into colon-separated pairs, so "a1b2c3" gives "a1:b2:c3". A null,
		/// empty or one-character value returns null.
		/// </summary>
		public static string GetMacAddress()
		{
			string macAddress = HWUtils.getMacAddr();
			if (string.IsNullOrEmpty(macAddress) || macAddress.Length < 2)
				return null;
			
			string valueWithColons = string.Empty;
			// The counter advances by two per pass, so each Substring takes one two-character
			// pair. For "a1b2c3", i runs 0, 2, 4 and appends "a1:", "b2:", "c3:".
			for (int i = 0; i < macAddress.Length; i++,i++)
				valueWithColons += macAddress.Substring(i, 2) + ":";
			
			// Drops the trailing colon left by the last pass.
			valueWithColons = valueWithColons.Substring(0, valueWithColons.Length - 1);
			return valueWithColons;
		}
		
		public static string GetOpenUdid()
		{
			return HWUtils.getOpenUDID();
		}
		
		public static string GetIdfa()
		{
			return HWUtils.getAdsID();
		}
		
		public static string GetLocale()
		{
			return HWUtils.getLanguageCode();
		}
		
		/// <summary>
		/// Maps Unity's reachability state to the server's labels. Any carrier data connection is
		/// reported as "3G", and no reachability gives "none".
		/// </summary>
		public static string GetInternetValue()
		{
			switch (Application.internetReachability)
			{
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				return "wifi";
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				return "3G";
			default:
				return "none";
			}
		}
		
		public static string GetAppVersion()
		{
			return HWUtils.getBundleVersion();
		}
		
		public static string GetOSVersion()
		{
			return HWUtils.getOSVersion();
		}
		
		public static string GetDeviceID()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
		
		public static string GetAndroidID()
		{
			return HWUtils.getAndroidId();
		}
		
		public static string GetIMEI()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
		
		public static string GetSerial()
		{
			return HWUtils.getSerial();
		}
		
		/// <summary>
		/// Seconds since the Unix epoch in UTC. The cast to long truncates the fractional part.
		/// </summary>
		public static long CurrentTimeSeconds()
		{
			return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		}
		
		/// <summary>
		/// Builds a fresh map on every call. Optional identifiers, versions, locale, user id and
		/// internet are added only when non-empty. device_type, app_id, timestamp, protocol and sdk
		/// keys are always added. Dictionary.Add throws on a duplicate key, so callers adding their
		/// own keys afterwards must avoid these names.
		/// </summary>
		public static Dictionary<string, string> GenericParameters()
		{
			var openUDID = GetOpenUdid();
			var macAddress = GetMacAddress();
			var internet = GetInternetValue();
			var timeStamp = Convert.ToString(CurrentTimeSeconds());
			var locale = GetLocale();
			var appVersion = GetAppVersion();
			var osVersion = GetOSVersion();
			var imei = GetIMEI();
			var androidId = GetAndroidID();
			var device_id = GetDeviceID();
			var idfa = GetIdfa();
			var device_serial = GetSerial();
			
			var _map = new Dictionary<string, string>();
			
			if (!string.IsNullOrEmpty(androidId))
				_map.Add(PARAM_ANDROID_ID, androidId);
			
			if (!string.IsNullOrEmpty(macAddress))
				_map.Add(PARAM_MAC_ADDR, macAddress);
			
			if (!string.IsNullOrEmpty(openUDID))
				_map.Add(PARAM_OPEN_UDID, openUDID);
			
			if (!string.IsNullOrEmpty(idfa))
				_map.Add(PARAM_IDFA, idfa);
			
			if (!string.IsNullOrEmpty(device_id))
				_map.Add(PARAM_DEVICE_ID, device_id);
			
			if (!string.IsNullOrEmpty(imei))
				_map.Add(PARAM_IMEI, imei);
			
			if (!string.IsNullOrEmpty(device_serial))
				_map.Add(PARAM_DEVICE_SERIAL, device_serial);
			
			if (!string.IsNullOrEmpty(osVersion))
				_map.Add(PARAM_OS_VERSION, osVersion);
			
			if (!string.IsNullOrEmpty(locale))
				_map.Add(PARAM_LOCALE, locale);
			
			if (!string.IsNullOrEmpty(appVersion))
				_map.Add(PARAM_APP_VERSION, appVersion);
			
			// Keeps only the text before the first comma of the device model, so "Model,rev"
			// becomes "Model".
			_map.Add(PARAM_DEVICE_TYPE, SystemInfo.deviceModel.Split(new char[]{','})[0]);
			
			_map.Add(PARAM_APP_ID, m_AppId);
			
			if (!string.IsNullOrEmpty(m_UserId))
				_map.Add(PARAM_USER_ID, m_UserId);
			
			_map.Add(PARAM_TIMESTAMP, timeStamp);
			
			if (!string.IsNullOrEmpty(internet))
				_map.Add(PARAM_INTERNET, internet);
			
			// The protocol name is itself the key and its version the value, producing
			// zentavo_sdk=2.4 in the query.
			_map.Add(PARAM_PROTOCOL_NAME, PARAM_PROTOCOL_VERSION);
			_map.Add(PARAM_SDK, PARAM_SDK_TYPE);
			
			return _map;
		}
		
		/// <summary>
		/// Builds the query string of a GET request in the form key=value&amp;key2=another_value.
		/// @param _map hashMap containing all the necessary keys/values for our GET request
		/// @return a String containing the encoded query
		/// </summary>
		public static string UrlEncodeUTF8(Dictionary<string, string> _map)
		{
			// Pairs appear in the dictionary's enumeration order. An ampersand is inserted before
			// every pair except the first, so an empty map yields an empty string.
			var _query = string.Empty;
			foreach (var _entry in _map)
			{
				if (_query.Length > 0)
					_query += "&";
				
				_query += string.Format("{0}={1}", UrlEncodeUTF8(_entry.Key), UrlEncodeUTF8(_entry.Value));
			}
			return _query;
		}
		
		/// <summary>
		/// Escapes the given string for use in a URL.
		/// </summary>
		/// <param name="_s">The string to be converted</param>
		/// <returns>The escaped string</returns>
		private static string UrlEncodeUTF8(string _s)
		{
			try
			{
				return WWW.EscapeURL(Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(_s), 0, Encoding.UTF8.GetByteCount(_s)));
			}
			catch (System.Text.EncoderFallbackException)
			{
				return string.Empty;
			}
		}
	}
}
