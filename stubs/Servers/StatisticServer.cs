// Stand-in for the statistics server: takes the events posted to /metrics (MetricsManager) and /statistic
// (StatisticManager), each a form with its "event" name, and keeps them in the order received.
using System.Collections.Generic;

namespace Servers
{
	public class StatisticServer : HttpStandIn
	{
		/// <summary>The events received: the path and its form.</summary>
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

		protected override string Handle(string _Path, Dictionary<string, string> _Query, Dictionary<string, string> _Form, ref int _Status)
		{
			if ((_Path != "/metrics" && _Path != "/statistic") || !_Form.ContainsKey("event"))
			{
				_Status = 400;
				return "unknown event";
			}
			lock (Events) Events.Add(new KeyValuePair<string, Dictionary<string, string>>(_Path, _Form));
			return "{\"result\":\"ok\"}";
		}
	}
}
