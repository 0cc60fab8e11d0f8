// Starts the plain server stand-ins once, on free loopback ports, and points the program's settings at them
// (environment variables that the engine stand-in and the program read). The host and the tests call StartAll.
using System;
using System.Collections.Generic;

namespace Servers
{
	public static class StandInServers
	{
		private static bool s_Started;
		public static AdXServer AdX { get; private set; }
		private static readonly Dictionary<string, string> s_HostMap = new Dictionary<string, string>();
		/// <summary>The offer wall (Miravel Constants.HOST).</summary>
		public static OfferWallServer OfferWall { get; private set; }

		public static RemoteConfigServer RemoteConfig { get; private set; }
		public static SupportServer Support { get; private set; }
		/// <summary>The statistics server (setting GAME_STATISTIC_HOSTS names its host).</summary>
		public static StatisticServer Statistic { get; private set; }
		/// <summary>The game server stand-in (setting GAME_SERVER points the program's AppConfig at it).</summary>
		public static GameServerStandIn GameServer { get; private set; }

		public static void StartAll()
		{
			if (s_Started) return;
			s_Started = true;
			GameServer = new GameServerStandIn();
			Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + GameServer.Port);
			OfferWall = new OfferWallServer();
			MapHost("workers.offers.example", OfferWall.Address);

			// The program asks "base." + GAME_AUTOMATION_DOMAIN_NAME for its remote config, for client type "android".
			RemoteConfig = new RemoteConfigServer();
			RemoteConfig.Settings["android"] = new Dictionary<string, object> {
				{ "rc_upload_avatar_size", 200 }, { "rc_support_mail", "help@standin.test" }, { "rc_send_chips_mode", "SendOnly" },
			};
			Environment.SetEnvironmentVariable("GAME_AUTOMATION_DOMAIN_NAME", "automation.standin.test");
			MapHost("base.automation.standin.test", RemoteConfig.Address);
			Support = new SupportServer();
			Environment.SetEnvironmentVariable("GAME_SUPPORT_DOMAIN_NAME", "support.standin.test");
			MapHost("support.standin.test", Support.Address);
			Statistic = new StatisticServer();
			Environment.SetEnvironmentVariable("GAME_STATISTIC_HOSTS", "stats.standin.test");
			MapHost("stats.standin.test", Statistic.Address);
			AdX = new AdXServer();
			MapHost("ad-x.co.uk", AdX.Address);
		}

		/// <summary>Points a host name that the code names at a stand-in (UNITY_HOST_MAP, read by the engine's WWW).</summary>
		public static void MapHost(string _Host, string _Address)
		{
			s_HostMap[_Host] = _Address;
			List<string> _Pairs = new List<string>();
			foreach (KeyValuePair<string, string> _Pair in s_HostMap) _Pairs.Add(_Pair.Key + "=" + _Pair.Value);
			Environment.SetEnvironmentVariable("UNITY_HOST_MAP", string.Join(";", _Pairs));
		}
	}
}
