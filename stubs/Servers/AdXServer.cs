// Stand-in for the AdX ad-tracking server (ad service, plain stand-in) on 127.0.0.1: records every request it gets.
// An app open (/atrk/andrdapp) needs clientid and udid; it answers the device's attributed referral (set by a test's
// Attribute call) and, on the first open of a device that has none, asks for a swish. An event
// (/API/androidevent.php) needs oursecret, udid and event. A referral (/ad/) applies c=applyreferral&ads_referral=R,
// R a referral it attributed. Anything else, or a missing field, is refused with 400.
using System.Collections.Generic;

namespace Servers
{
	public class AdXServer : HttpStandIn
	{
		private readonly object m_Lock = new object();
		private readonly Dictionary<string, string> m_Referrals = new Dictionary<string, string>();
		private readonly HashSet<string> m_Opened = new HashSet<string>();
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> Requests = new List<KeyValuePair<string, Dictionary<string, string>>>();

		/// <summary>The device with this udid installed through a tracked link.</summary>
		public void Attribute(string _Udid, string _Referral) { lock (m_Lock) m_Referrals[_Udid] = _Referral; }

		protected override string Handle(string _Path, Dictionary<string, string> _Query, Dictionary<string, string> _Form, ref int _Status)
		{
			lock (m_Lock)
			{
				Requests.Add(new KeyValuePair<string, Dictionary<string, string>>(_Path, _Query));
				string _Udid;
				_Query.TryGetValue("udid", out _Udid);
				if (_Path == "/atrk/andrdapp" && Has(_Query, "clientid") && !string.IsNullOrEmpty(_Udid))
				{
					string _Referral;
					m_Referrals.TryGetValue(_Udid, out _Referral);
					bool _Swish = _Referral == null && m_Opened.Add(_Udid);
					return "<adx><Success>true</Success><Referral>" + _Referral + "</Referral><Swish>" + (_Swish ? "true" : "false") + "</Swish></adx>";
				}
				if (_Path == "/API/androidevent.php" && Has(_Query, "oursecret") && Has(_Query, "event") && !string.IsNullOrEmpty(_Udid))
				{
					return "<adx><Success>true</Success></adx>";
				}
				string _Applied;
				if (_Path == "/ad/" && _Query.GetValueOrDefault("c") == "applyreferral" && _Query.TryGetValue("ads_referral", out _Applied) && m_Referrals.ContainsValue(_Applied))
				{
					return "<adx><Success>true</Success></adx>";
				}
				_Status = 400;
				return "bad request";
			}
		}

		private static bool Has(Dictionary<string, string> _Query, string _Key)
		{
			string _V;
			return _Query.TryGetValue(_Key, out _V) && _V.Length > 0;
		}
	}
}
