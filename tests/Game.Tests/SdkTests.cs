/*
 * Checks the Facebook wrapper, AdX tracking and the version label against the served config and
 * the local servers. It covers login and permissions taken from remote settings, dialog parameters
 * turned into a game request, AdX open, sale and referral reports, and the text the version label
 * writes each frame. StartWithConfig serves the settings, starts the game and waits for the first
 * config update, so the getters read the served values. FacebookAndroid.SignedInUser is a static
 * switch that decides whether login succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using Device;
using Prime31;
using Servers;
using UnityEngine;
using Xunit;

public class SdkTests
{
	/// <summary>Starts the game with these remote settings served and waits for the config to load.</summary>
	static void StartWithConfig(Dictionary<string, object> _Settings)
	{
		StandInServers.StartAll();
		// The lock is held while writing because the server may be reading the map.
		lock (StandInServers.RemoteConfig.Settings) StandInServers.RemoteConfig.Settings[AppConfig.CLIENT_TYPE] = _Settings;
		bool _Updated = false;
		System.Action _Mark = () => _Updated = true;
		RemoteConfig.OnUpdateConfig += _Mark;
		TestSetup.StartGame();
		Assert.True(EngineDriver.RunUntil(() => _Updated));
		// The handler is removed after the wait so it does not stay hooked for later tests.
		RemoteConfig.OnUpdateConfig -= _Mark;
	}

	[Fact]
	public void FacebookLoginFollowsTheServiceAndTheConfig()
	{
		// The empty item between the commas is dropped, so the session gets public_profile and
		// email.
		StartWithConfig(new Dictionary<string, object> { { "rc_fb_read_permission_list", "public_profile,,email" }, { "rc_fb_write_permission_list", "user_photos" } });
		string _Opened = null, _Failed = null;
		FacebookManager.sessionOpenedEvent += t => _Opened = t;
		FacebookManager.loginFailedEvent += e => _Failed = e;
		FacebookAndroid.SignedInUser = null;
		// logout first so that login starts with no session.
		FacebookWrapper.logout();
		FacebookWrapper.login();
		Assert.Equal("not signed in", _Failed);
		Assert.False(FacebookWrapper.isSessionValid());

		FacebookAndroid.SignedInUser = "Ann";
		FacebookWrapper.login();
		Assert.Equal(FacebookWrapper.getAccessToken(), _Opened);
		Assert.Equal(new object[] { "public_profile", "email" }, FacebookWrapper.getSessionPermissions());
		_Opened = null;
		// Logging in again while already signed in reports the token again.
		FacebookWrapper.login();
		Assert.Equal(FacebookWrapper.getAccessToken(), _Opened);

		// Reauthorizing gives the write list from config plus the non-empty names asked for; the
		// empty string is skipped.
		FacebookWrapper.reauthorizeWithReadPermissions(new[] { "", "publish_actions" });
		Assert.Equal(new object[] { "user_photos", "publish_actions" }, FacebookWrapper.getSessionPermissions());

		FacebookAndroid.SignedInUser = null;
		_Failed = null;
		FacebookWrapper.login();
		Assert.Equal("not signed in", _Failed);

		// With no settings served, the default email and user_friends are asked for.
		StartWithConfig(new Dictionary<string, object>());
		FacebookAndroid.SignedInUser = "Ann";
		FacebookWrapper.logout();
		FacebookWrapper.login();
		Assert.Equal(new object[] { "email", "user_friends" }, FacebookWrapper.getSessionPermissions());
		FacebookWrapper.logout();
		FacebookAndroid.SignedInUser = null;
	}

	[Fact]
	public void FacebookGameRequestIsBuiltFromTheDialogParameters()
	{
		string _Done = null;
		// The comma-separated "to" is split into recipients, and the callback gets an empty string
		// once the dialog is shown.
		FacebookWrapper.showDialog(FacebookWrapper.SocialDialogType.GameDialog, new Dictionary<string, object> { { "title", "Play" }, { "message", "Join" }, { "to", "11,12" } }, s => _Done = s);
		FacebookGameRequestContent _Request = (FacebookGameRequestContent)FacebookAndroid.ShownDialogs.Last();
		Assert.Equal(new[] { "11", "12" }, _Request.recipients);
		Assert.Equal("Join", _Request.message);
		Assert.Equal(string.Empty, _Done);
		FacebookWrapper.showDialog(FacebookWrapper.SocialDialogType.ShareDialog, null);
		// A null parameter map is shown as an empty dictionary.
		Assert.Empty((Dictionary<string, object>)FacebookAndroid.ShownDialogs.Last());
	}

	[Fact]
	public void AdXReportsOpenEventsAndReferral()
	{
		StartWithConfig(new Dictionary<string, object> { { "adx_browser_allowed", 1 } });
		// Both referral keys are deleted so a value from an earlier run cannot satisfy the checks.
		PlayerPrefs.DeleteKey("AdXInstallReferral");
		PlayerPrefs.DeleteKey("AdXInstallReferralURL");
		HWUtilsJava.InstallUrl = "utm_source=mail&utm_medium=cpc&utm_campaign=spring";
		Prime31.AbstractManager.initialize(typeof(AdXTracking));
		AdXServer _AdX = StandInServers.AdX;
		string _Udid = SystemInfo.deviceUniqueIdentifier.ToLowerInvariant();
		// Only requests sent after this point are awaited.
		int _Sent = _AdX.Requests.Count;

		// refused: no client id; the answer is not handled
		AdXTracking.ReportAppOpen(string.Empty, "1", "magic");
		Assert.True(EngineDriver.RunUntil(() => _AdX.Requests.Count > _Sent));
		// Extra frames give any answer time to be handled before the referral is checked to be
		// still empty.
		EngineDriver.RunUntil(() => false, 20);
		Assert.Empty(PlayerPrefs.GetString("AdXInstallReferral"));

		// first open of an unattributed device: AdX asks for a swish, done once the config allows it
		Application.OpenedURLs.Clear();
		AdXTracking.ReportAppOpen("client1", "1", "magic");
		// Reloading the config is what allows the pending swish URL to open.
		RemoteConfig.Load();
		Assert.True(EngineDriver.RunUntil(() => Application.OpenedURLs.Count > 0));
		Assert.Equal("http://ad-x.co.uk/atrk/Rconv.php?&appid=" + HWUtils.getBundleIdentifier() + "&adxid=magic&idfa=" + _Udid, Application.OpenedURLs[0]);
		Dictionary<string, string> _Open = _AdX.Requests.Last(r => r.Key == "/atrk/andrdapp").Value;
		Assert.Equal("utm_source=mail&utm_medium=cpc&utm_campaign=spring", _Open["referrer"]);

		// Once the server attributes the device to ref42, the next open stores that referral.
		_AdX.Attribute(_Udid, "ref42");
		AdXTracking.ReportAppOpen("client1", "1", "magic");
		Assert.True(EngineDriver.RunUntil(() => PlayerPrefs.GetString("AdXInstallReferral") == "ref42"));

		AdXTracking.SendAdXSaleEvent("4.99", "USD");
		Assert.True(EngineDriver.RunUntil(() => _AdX.Requests.Last().Key == "/API/androidevent.php"));
		Dictionary<string, string> _Event = _AdX.Requests.Last().Value;
		// The client id passed to ReportAppOpen is sent as oursecret.
		Assert.Equal(new[] { "client1", "Sale", "4.99", "USD" }, new[] { _Event["oursecret"], _Event["event"], _Event["data"], _Event["currency"] });

		// ads.game.test is routed to the AdX server so the referral request is captured there.
		StandInServers.MapHost("ads.game.test", _AdX.Address);
		AdXTracking.ReportReferral("game.test", "src=test");
		Assert.True(EngineDriver.RunUntil(() => _AdX.Requests.Last().Key == "/ad/"));
		// The referral request carries the stored ref42 as ads_referral.
		Assert.Equal(new[] { "applyreferral", "ref42" }, new[] { _AdX.Requests.Last().Value["c"], _AdX.Requests.Last().Value.GetValueOrDefault("ads_referral") });
	}

	[Fact]
	public void VersionWritesItsTextEveryFrame()
	{
		// Reset gives a bare engine, so the Version component runs without the game started.
		EngineDriver.Reset();
		GameObject _Go = new GameObject("version");
		GUIText _Text = _Go.AddComponent<GUIText>();
		_Go.AddComponent<Version>();
		EngineDriver.Step();
		Assert.Contains("ver:" + HWUtils.getBundleVersion() + " build:" + HWUtils.getBundleDate(), _Text.text);
		// The text begins with today's date and also holds the bundle version and build date.
		Assert.StartsWith("time:" + System.DateTime.Now.ToString("dd.MM.yyyy"), _Text.text);
	}
}
