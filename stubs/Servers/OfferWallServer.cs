// Stand-in for the offer-wall server (Constants.HOST, pointed here by the host mapping): /session counts the
// sessions of each app and device, /fetch answers up to `limit` offers of its own list as {"apps": [...]}, each
// click URL carrying the app and user. It records the query of every request it gets.
using System.Collections.Generic;
using System.Text.Json;

namespace Servers
{
	public class OfferWallServer : HttpStandIn
	{
		/// <summary>The offers served, in the fields the client reads.</summary>
		public readonly List<Dictionary<string, object>> Offers = new List<Dictionary<string, object>>
		{
			Offer("Word Quest", "com.example.wordquest", "Find all the words", true, 150000L),
			Offer("Tile Match", "com.example.tilematch", "Match three tiles", false, 300000L),
		};
		/// <summary>Each request's path and query, oldest first.</summary>
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> Requests = new List<KeyValuePair<string, Dictionary<string, string>>>();
		private readonly Dictionary<string, int> m_Sessions = new Dictionary<string, int>();

		private static Dictionary<string, object> Offer(string _Name, string _AppId, string _Desc, bool _Free, long _Payout)
		{
			return new Dictionary<string, object> { { "name", _Name }, { "appId", _AppId }, { "desc", _Desc }, { "icon", "/icon/" + _AppId + ".png" },
				{ "isFree", _Free }, { "isStimulated", !_Free }, { "cost", _Free ? "0" : "0.99" }, { "currency", "USD" }, { "payout", _Payout }, { "bid", 0.05 } };
		}

		protected override string Handle(string _Path, Dictionary<string, string> _Query, Dictionary<string, string> _Form, ref int _Status)
		{
			lock (Requests)
			{
				Requests.Add(new KeyValuePair<string, Dictionary<string, string>>(_Path, _Query));
				_Query.TryGetValue("app_id", out string _App);
				_Query.TryGetValue("uid", out string _Uid);
				switch (_Path)
				{
					case "/session":
						string _Key = _App + "/" + (_Query.TryGetValue("device_id", out string _Device) ? _Device : string.Empty);
						m_Sessions[_Key] = m_Sessions.GetValueOrDefault(_Key) + 1;
						return JsonSerializer.Serialize(new Dictionary<string, object> { { "status", "ok" }, { "sessions", m_Sessions[_Key] } });
					case "/fetch":
						int _Limit = int.TryParse(_Query.GetValueOrDefault("limit"), out int _L) ? _L : 10;
						List<Dictionary<string, object>> _Apps = new List<Dictionary<string, object>>();
						foreach (Dictionary<string, object> _Offer in Offers)
						{
							if (_Apps.Count == _Limit) break;
							Dictionary<string, object> _Item = new Dictionary<string, object>(_Offer);
							_Item["url"] = "/click?offer=" + _Offer["appId"] + "&app_id=" + _App + "&uid=" + _Uid;
							_Apps.Add(_Item);
						}
						return JsonSerializer.Serialize(new Dictionary<string, object> { { "apps", _Apps } });
				}
				_Status = 404;
				return "not found";
			}
		}
	}
}
