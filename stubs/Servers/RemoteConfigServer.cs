// Stand-in for the remote config server: answers /poker/automation/rc_settings.php?clientType=... with the JSON of
// the settings it keeps for that client type (404 for a client type it keeps none for).
using System.Collections.Generic;
using System.Text.Json;

namespace Servers
{
	public class RemoteConfigServer : HttpStandIn
	{
		/// <summary>The settings store: client type to its settings (key to value).</summary>
		public readonly Dictionary<string, Dictionary<string, object>> Settings = new Dictionary<string, Dictionary<string, object>>();

		protected override string Handle(string _Path, Dictionary<string, string> _Query, Dictionary<string, string> _Form, ref int _Status)
		{
			Dictionary<string, object> _Settings;
			lock (Settings)
			{
				if (_Path.EndsWith("/rc_settings.php") && _Query.TryGetValue("clientType", out string _Type) && Settings.TryGetValue(_Type, out _Settings))
				{
					return JsonSerializer.Serialize(_Settings);
				}
			}
			_Status = 404;
			return "no settings";
		}
	}
}
