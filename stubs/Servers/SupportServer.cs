// Stand-in for the support server: takes the complaint forms posted to /client/report/{avatar,status,chat,trade}
// and keeps them in the order received.
using System.Collections.Generic;

namespace Servers
{
	public class SupportServer : HttpStandIn
	{
		private static readonly string[] KINDS = { "avatar", "status", "chat", "trade" };

		/// <summary>The reports received: the path and its form.</summary>
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> Reports = new List<KeyValuePair<string, Dictionary<string, string>>>();

		protected override string Handle(string _Path, Dictionary<string, string> _Query, Dictionary<string, string> _Form, ref int _Status)
		{
			if (!_Path.StartsWith("/client/report/") || System.Array.IndexOf(KINDS, _Path.Substring(15)) < 0)
			{
				_Status = 404;
				return "unknown report";
			}
			lock (Reports) Reports.Add(new KeyValuePair<string, Dictionary<string, string>>(_Path, _Form));
			return "{\"result\":\"ok\"}";
		}
	}
}
