/*
 * Drives RemoteConfig against a served settings map. It checks how typed getters parse values and
 * fall back to defaults, how the cached copy in PlayerPrefs is kept when the answer is not JSON or
 * the request fails, and that a failure is retried after 60 seconds of game time when no usable
 * config exists. The constructor starts the servers and hooks an update counter for each test.
 * Dispose unhooks the counter, maps the config host back to the RemoteConfig server and clears
 * ABTest, because tests change all three. Serve swaps the settings returned for this client type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

public class RemoteConfigTests : IDisposable
{
	/// <summary>
	/// PlayerPrefs key under which the last good config answer is kept.
	/// </summary>
	const string CACHE_KEY = "REMOTE_CONFIG_1";
	const string HOST = "base.automation.standin.test";
	/// <summary>
	/// Counts OnUpdateConfig events. xUnit creates a new instance for each test, so the count
	/// starts at 0 every time.
	/// </summary>
	int m_Updates;

	/// <summary>A server that answers every request with a page that is no JSON (as a captive portal does).</summary>
	class PortalServer : HttpStandIn
	{
		/// <summary>
		/// Every path gets the same HTML, so parsing fails whatever is requested.
		/// </summary>
		protected override string Handle(string _Path, Dictionary<string, string> _Query, Dictionary<string, string> _Form, ref int _Status) { return "<html>login first</html>"; }
	}

	public RemoteConfigTests()
	{
		StandInServers.StartAll();
		RemoteConfig.OnUpdateConfig += Count;
	}

	public void Dispose()
	{
		RemoteConfig.OnUpdateConfig -= Count;
		StandInServers.MapHost(HOST, StandInServers.RemoteConfig.Address);
		Account.instance.ABTest = null;
	}

	void Count() { m_Updates++; }

	static void Serve(Dictionary<string, object> _Settings)
	{
		// The lock is taken because the server may read Settings while it serves a request.
		lock (StandInServers.RemoteConfig.Settings)
		{
			// null removes this client's entry, leaving the server nothing to answer with.
			if (_Settings == null) StandInServers.RemoteConfig.Settings.Remove(AppConfig.CLIENT_TYPE);
			else StandInServers.RemoteConfig.Settings[AppConfig.CLIENT_TYPE] = _Settings;
		}
	}

	[Fact]
	public void LoadsFromTheStartAndGettersFallBackToDefaults()
	{
		Serve(new Dictionary<string, object> {
			{ "rc_upload_avatar_size", 64 }, { "rc_irate_koeff", "0.5" }, { "rc_send_chips_mode", "SendOnly" },
			{ "rc_store_error_handler_gp", "ignore" }, { "rc_store_error_handler_ios", "bogus" }, { "rc_avaible_login_types", "0,100" },
			{ "rc_roulette_bets_log_enabled", 1 }, { "rc_log_http_scheme", true }, { "rc_download_voice_bundles", 2 }, { "rc_tournament_rating_overall_skip_screens", 1.25 },
			{ "rc_minibutton_base_weights", new Dictionary<string, object> { { "store", 5 }, { "nobutton", 1 } } },
		});
		TestSetup.StartGame();
		Assert.True(EngineDriver.RunUntil(() => m_Updates == 1));
		Assert.True(RemoteConfig.Complete);

		Assert.Equal(64, RemoteConfig.UploadAvatarSize);
		// The string "0.5" is parsed to a float.
		Assert.Equal(0.5f, RemoteConfig.RateWinCoeff);
		Assert.Equal(Project.SendChipsMode.SendOnly, RemoteConfig.SendChipsMode);
		Assert.Equal(PaymentManager.ErrorHandler.Ignore, RemoteConfig.StoreErrorHandlerGP);
		// An unknown value ("bogus") falls back to Error.
		Assert.Equal(PaymentManager.ErrorHandler.Error, RemoteConfig.StoreErrorHandleriOS);
		// The comma-separated ids 0 and 100 map to Normal and Guest.
		Assert.Equal(new[] { AccountType.Normal, AccountType.Guest }, RemoteConfig.AvaibleLoginTypes);
		List<MiniButtonDesc> _Weights = RemoteConfig.MinibuttonBaseWeights;
		Assert.Equal(5, _Weights.Single(d => d.Type == MiniButtonType.Store).Weight);
		// SignIn is not in the served map and keeps its default weight of 400. The list has 10
		// entries whether served or not.
		Assert.Equal(400, _Weights.Single(d => d.Type == MiniButtonType.SignIn).Weight);
		Assert.Equal(10, _Weights.Count);

		// Get(bool): only the integer 1 is true; a JSON true or a 2 is not
		Assert.True(RemoteConfig.RouletteBetsLogEnabled);
		Assert.False(RemoteConfig.LogHttpScheme);
		Assert.False(RemoteConfig.DownloadVoiceBundles);

		// A fractional number reads the same under a decimal-comma locale
		CultureInfo _Culture = CultureInfo.CurrentCulture, _Comma = (CultureInfo)_Culture.Clone();
		_Comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = _Comma;
		// The culture is restored in finally so the comma separator does not leak into other
		// tests.
		try { Assert.Equal(1.25f, RemoteConfig.TournamentRatingOverallSkipScreens); }
		finally { CultureInfo.CurrentCulture = _Culture; }

		// Missing keys give the defaults
		Assert.Equal(3.0f, RemoteConfig.MinibuttonsMoveTimeout);
		Assert.Equal(AppConfig.PUBLIC_DOMAIN_NAME, RemoteConfig.DomainName);
		Assert.Equal(AppConfig.STATISTIC_HOSTS, RemoteConfig.StatisticUrls);
		Assert.Equal(4, RemoteConfig.TableButtonPriorities[PopupButtonType.COLLECTION]);
		// A missing permission list gives one empty string, not an empty array.
		Assert.Equal(new[] { "" }, RemoteConfig.FBReadPermissionList);

		// A low-level account in the test group hides the sign in minibutton
		Account.instance.ABTest = new ABTest() { HideSigninMinibutton = true };
		// The getter applies the current ABTest each time it is read, so the weight drops to 0
		// without a reload.
		Assert.Equal(0, RemoteConfig.MinibuttonBaseWeights.Single(d => d.Type == MiniButtonType.SignIn).Weight);
	}

	[Fact]
	public void CachedConfigIsUsedWhenTheAnswerDoesNotParseOrTheRequestFails()
	{
		Serve(new Dictionary<string, object> { { "rc_upload_avatar_size", 64 } });
		TestSetup.StartGame();
		Assert.True(EngineDriver.RunUntil(() => m_Updates == 1));
		string _Cached = PlayerPrefs.GetString(CACHE_KEY);
		// The successful load stored its answer under CACHE_KEY.
		Assert.Contains("64", _Cached);

		using (PortalServer _Portal = new PortalServer())
		{
			StandInServers.MapHost(HOST, _Portal.Address);
			Serve(new Dictionary<string, object> { { "rc_upload_avatar_size", 32 } });
			RemoteConfig.Load();
			// A non-JSON answer still raises an update, but the cached 64 is used instead of the
			// served 32, and the cache is left untouched.
			Assert.True(EngineDriver.RunUntil(() => m_Updates == 2));
			Assert.Equal(64, RemoteConfig.UploadAvatarSize);
			Assert.Equal(_Cached, PlayerPrefs.GetString(CACHE_KEY));
		}

		// A failed request keeps the config in use: no retry, no update
		StandInServers.MapHost(HOST, "127.0.0.1:" + HttpStandIn.FreePort());
		RemoteConfig.Load();
		// Runs 100 frames with no exit condition, only to give a retry or an update time to
		// happen.
		EngineDriver.RunUntil(() => false, 100);
		Assert.Equal(64, RemoteConfig.UploadAvatarSize);
		Assert.Equal(2, m_Updates);
	}

	[Fact]
	public void SupersededAnswerIsDroppedAndAFailureIsRetriedWithoutACache()
	{
		Serve(new Dictionary<string, object> { { "rc_upload_avatar_size", 64 } });
		TestSetup.StartGame();
		RemoteConfig.Load();
		// Two loads in a row give one update, because the first answer is dropped as superseded.
		Assert.True(EngineDriver.RunUntil(() => m_Updates > 0));
		EngineDriver.RunUntil(() => false, 50);
		Assert.Equal(1, m_Updates);

		// An empty config is no usable config: a failure is then retried 60 seconds (game time) later
		Serve(new Dictionary<string, object>());
		RemoteConfig.Load();
		Assert.True(EngineDriver.RunUntil(() => m_Updates == 2));
		// With an empty map served, UploadAvatarSize gives its default of 120.
		Assert.Equal(120, RemoteConfig.UploadAvatarSize);
		// Removing the settings makes the next request fail. With no usable config, that failure
		// is retried.
		Serve(null);
		float _Failed = Time.time;
		RemoteConfig.Load();
		EngineDriver.RunUntil(() => false, 100);
		Serve(new Dictionary<string, object> { { "rc_upload_avatar_size", 48 } });
		Assert.Equal(2, m_Updates);
		Assert.True(EngineDriver.RunUntil(() => m_Updates == 3, 2500, 1));
		// The retry only comes after at least 60 s of game time have passed since the failed load.
		Assert.True(Time.time - _Failed >= 60f);
		Assert.Equal(48, RemoteConfig.UploadAvatarSize);
	}
}
