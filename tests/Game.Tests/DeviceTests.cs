/*
 * Checks the device utility layer against the simulated Android side. It covers language mapping,
 * bundle and build values, install-parameter parsing, local notifications, callbacks from native
 * code and the UDID list. Language changes go through a helper that resets the cached language.
 * The callback test registers the utility class so messages sent by object name reach its static
 * receivers.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using Device;
using Miravel;
using UnityEngine;
using Xunit;

public class DeviceTests
{
	/// <summary>
	/// Sets the device language and clears the private cached code by reflection, so
	/// getLanguageCode works it out again instead of returning the value from an earlier call.
	/// </summary>
	private static string Language(string _DeviceLanguage)
	{
		HWUtilsJava.Language = _DeviceLanguage;
		typeof(HWUtils).GetField("m_CurrentLanguage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return HWUtils.getLanguageCode();
	}

	[Fact]
	public void UtilitiesComputeFromTheDevice()
	{
		TestSetup.StartGame();
		string _Saved = HWUtilsJava.Language;
		// A Russian language name maps to "ru"; anything unrecognised falls back to "en".
		Assert.Equal("ru", Language("Русский"));
		Assert.Equal("en", Language("Klingon"));
		// Restores the saved language so later tests see the starting one.
		Language(_Saved);

		Assert.Equal(Application.version, HWUtils.getBundleVersion());
		Assert.Equal(Activity.PackageName, HWUtils.getBundleIdentifier());
		Assert.Equal(Activity.Label, HWUtils.getBundleDisplayName());
		Assert.Equal("local-build", HWUtils.getBuildHash());
		Assert.Equal("2026-12-14", HWUtils.getBundleDate());
		Assert.Equal("020000000000", HWUtils.getMacAddr());
		Assert.Equal("02:00:00:00:00:00", GenericParams.GetMacAddress());
		// The offset in minutes is rounded, turned into hours and printed with one decimal in the
		// invariant culture; for example, 330 minutes gives "5.5".
		Assert.Equal((Math.Round(TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes) / 60).ToString("F1", CultureInfo.InvariantCulture), HWUtils.getTimeZone());

		HWUtilsJava.InstallUrl = "utm_source=ads&utm_term=a=b&flag";
		Hashtable _Install = HWUtils.getInstallParametersUrl();
		// Pairs split on "&": "utm_term=a=b" keeps only "a", and "flag" with no "=" maps to an
		// empty string.
		Assert.Equal(3, _Install.Count);
		Assert.Equal("ads", _Install["utm_source"]);
		Assert.Equal("a", _Install["utm_term"]);
		Assert.Equal(string.Empty, _Install["flag"]);
		HWUtilsJava.InstallUrl = null;
		// With no install URL the table is empty rather than null.
		Assert.Empty(HWUtils.getInstallParametersUrl());

		int _First = HWUtils.ScheduleNotification(60, "Bonus", "Come back");
		int _Second = HWUtils.ScheduleNotification(120, "Gift", "A gift", "gift_icon");
		HWUtils.CancelNotification(_First);
		Assert.False(HWUtilsJava.Notifications.ContainsKey(_First));
		// The stored entry keeps the delay as a long, then the title, text and icon in call order.
		Assert.Equal(new object[] { 120L, "Gift", "A gift", "gift_icon" }, HWUtilsJava.Notifications[_Second]);
	}

	[Fact]
	public void CallbacksRaiseTheirEvents()
	{
		TestSetup.StartGame();
		// Registers HWUtils so UnitySendMessage can reach it by its object name.
		Prime31.AbstractManager.initialize(typeof(HWUtils));
		int _Calls = 0;
		HWUtils.ShowLinkifyDialog("Rules", "See http://example.com", "OK", () => _Calls++);
		HWUtilsJava.TapDialogButton();
		Assert.Equal(1, _Calls);

		string _Log = string.Empty;
		HWUtils.MemoryWarning += () => _Log += "memory;";
		HWUtils.UpdateFromBackground += () => _Log += "background;";
		HWUtils.StoreProductViewOnShow += s => _Log += "store " + s + ";";
		HWUtils.CropImageSuccess += p => _Log += "crop " + p + ";";
		HWUtils.CropImageFailure += () => _Log += "cropfail;";
		UnityPlayer.UnitySendMessage("HWUtils", "InvokeMemoryWarning", string.Empty);
		UnityPlayer.UnitySendMessage("HWUtils", "InvokeStoreProductView", "no store");
		UnityPlayer.UnitySendMessage("HWUtils", "InvokeCropSuccess", "/tmp/a.png");
		UnityPlayer.UnitySendMessage("HWUtils", "InvokeCropFail", string.Empty);
		// Native code reaches the static receivers by name.
		typeof(HWUtils).GetMethod("InvokeUpdateFromBackground", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		typeof(HWUtils).GetMethod("InvokeStoreProductViewOnShow", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });
		// The log follows the call order; a "no store" argument logs False and a null one logs
		// True.
		Assert.Equal("memory;store False;crop /tmp/a.png;cropfail;background;store True;", _Log);
	}

	[Fact]
	public void UdidListNamesTheDevicesOneAndroidId()
	{
		TestSetup.StartGame();
		string _AndroidId = new AndroidJavaClass("android.provider.Settings$Secure").CallStatic<string>("getString", null, "android_id");
		string _List = HWUtils.getUDIDList("m");
		Assert.StartsWith("AndroidId:" + _AndroidId + "SerialId:" + HWUtils.getSerial() + "UUID:", _List);
		Assert.Contains("magic:m", _List);
	}
}
