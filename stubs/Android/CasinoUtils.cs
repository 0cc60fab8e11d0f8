// Stand-in for the device's native helper classes that the program calls through the Java bridge
// (com.casino.utils.HWUtils, com.casino.utils.UDID, org.OpenUDID.OpenUDID_manager). The values come from this
// machine (culture, machine name, free memory) or from the settable fields below; notifications and dialogs are kept,
// not shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Device
{
	[JavaClass("com.casino.utils.HWUtils")]
	public static class HWUtilsJava
	{
		/// <summary>The device language's name in itself, as Locale.getDisplayLanguage gives it.</summary>
		public static string Language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "iv" ? "English" : CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).NativeName;
		/// <summary>The query of the store's install referrer; none unless set.</summary>
		public static string InstallUrl;
		/// <summary>Scheduled notifications by id: [seconds, title, text, icon].</summary>
		public static readonly Dictionary<int, object[]> Notifications = new Dictionary<int, object[]>();
		/// <summary>The dialog on screen: [title, message, button, listener]; null when none.</summary>
		public static object[] Dialog;
		/// <summary>The battery's charge, 0 to 1: this machine's battery, full when it runs on mains.</summary>
		public static float ChargeLevel = ReadBattery();
		/// <summary>The last login token each of the casino's apps on the device saved, by package.</summary>
		public static readonly Dictionary<string, string> LastLoginTokens = new Dictionary<string, string>();
		/// <summary>The URL schemes the device's apps open (a browser and the store).</summary>
		public static readonly HashSet<string> UrlSchemes = new HashSet<string> { "http", "https", "market" };
		/// <summary>The URL the app was opened with; none unless set.</summary>
		public static string AppLaunchUrl;
		private static int s_NextId = 1;

		private static float ReadBattery()
		{
			foreach (string _Dir in System.IO.Directory.Exists("/sys/class/power_supply") ? System.IO.Directory.GetDirectories("/sys/class/power_supply", "BAT*") : new string[0])
			{
				if (int.TryParse(System.IO.File.ReadAllText(_Dir + "/capacity").Trim(), out int _Percent)) return _Percent / 100f;
			}
			return 1f;
		}

		public static float getBatteryChargeLevel() { return ChargeLevel; }
		public static string getLanguage() { return Language; }
		public static string getInstallUrl() { return InstallUrl; }
		public static SharedPreferences getSharedPreferences(string _Name) { return SharedPreferences.Open(_Name); }
		public static string getAppLaunchUrl() { return AppLaunchUrl; }
		public static void clearAppLaunchUrl() { AppLaunchUrl = null; }
		public static bool canOpenUrl(string _Url) { return _Url.Contains(':') && UrlSchemes.Contains(_Url.Substring(0, _Url.IndexOf(':'))); }

		/// <summary>The token of the first of the apps that saved one; null when none did.</summary>
		public static string getLastLoginToken(string[] _Apps)
		{
			foreach (string _App in _Apps) if (LastLoginTokens.TryGetValue(_App, out string _Token)) return _Token;
			return null;
		}

		/// <summary>The memory free for apps: this machine's available memory.</summary>
		public static long getAvailableMemory()
		{
			foreach (string _Line in System.IO.File.Exists("/proc/meminfo") ? System.IO.File.ReadAllLines("/proc/meminfo") : new string[0])
			{
				if (_Line.StartsWith("MemAvailable:")) return long.Parse(_Line.Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
			}
			return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
		}

		public static int scheduleNotification(long _Seconds, string _Title, string _Text) { return scheduleNotification(_Seconds, _Title, _Text, "notification_icon"); }
		public static int scheduleNotification(long _Seconds, string _Title, string _Text, string _Icon)
		{
			Notifications[s_NextId] = new object[] { _Seconds, _Title, _Text, _Icon };
			return s_NextId++;
		}
		public static void cancelNotification(int _Id) { Notifications.Remove(_Id); }

		public static void showLinkifyDialog(string _Title, string _Message, string _Button, AndroidJavaProxy _Listener)
		{
			Dialog = new object[] { _Title, _Message, _Button, _Listener };
		}

		/// <summary>The user taps the dialog's button: the listener gets onClick(dialog, BUTTON_POSITIVE) and the dialog closes.</summary>
		public static void TapDialogButton()
		{
			AndroidJavaProxy _Listener = (AndroidJavaProxy)Dialog[3];
			Dialog = null;
			_Listener.Invoke("onClick", new object[] { null, -1 });
		}
	}

	[JavaClass("com.casino.utils.UDID")]
	public static class UDID
	{
		/// <summary>The device's one android id (Settings$Secure's android_id too).</summary>
		public static string AndroidId = Hex(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).Substring(0, 16);
		public static string Serial = Environment.MachineName;
		/// <summary>Null: since Android 6 apps are not given the MAC address.</summary>
		public static string MacAddress;
		/// <summary>The id the helper made at its first run and keeps, and the advertising id of the device's account.</summary>
		public static string UUID = Guid.NewGuid().ToString(), GoogleAID = Guid.NewGuid().ToString();
		/// <summary>The phone's id: none on a device without a SIM, unless set.</summary>
		public static string TelephonyId;
		/// <summary>The device's id as the engine gives it.</summary>
		public static string DeviceId = SystemInfo.deviceUniqueIdentifier;

		public static void initialize(AndroidJavaObject _Context) { }
		public static string getAndroidId() { return AndroidId; }
		public static string getSerial() { return Serial; }
		public static string getMacAddr() { return MacAddress; }
		public static string getUUID() { return UUID; }
		public static string getGoogleAID() { return GoogleAID; }
		public static string getTelephonyId() { return TelephonyId; }
		public static string getDeviceId() { return DeviceId; }

		internal static string Hex(byte[] _Bytes) { return Convert.ToHexString(_Bytes).ToLowerInvariant(); }
	}

	/// <summary>OpenUDID: a random id made at the first sync and kept.</summary>
	[JavaClass("org.OpenUDID.OpenUDID_manager")]
	public static class OpenUDID
	{
		private static string s_Id;

		public static void sync(AndroidJavaObject _Context, object _Listener) { if (s_Id == null) s_Id = UDID.Hex(RandomNumberGenerator.GetBytes(20)); }
		public static bool isInitialized() { return s_Id != null; }
		public static string getOpenUDID() { return s_Id; }
	}
}
