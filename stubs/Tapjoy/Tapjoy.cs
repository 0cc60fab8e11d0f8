// Stand-in for the Tapjoy ad SDK (an ad service: plain stand-in, no network): the Windows Phone connect API raises
// its TapJoyConnected event with the result of Connect (keys given: success; else a failure message) and records
// completed actions; TapjoyPlugin keeps the connect result that the platform bridge passes on.
using System.Collections.Generic;

namespace TapjoyConnectWindowsPhone
{
	public static class ConnectAPI
	{
		public delegate void TapjoyConnected(bool _Succeeded, string _ErrorMessage);
		public static event TapjoyConnected TapJoyConnected;
		public static readonly List<string> CompletedActions = new List<string>();

		public static void Connect(string _AppKey, string _AppSecret)
		{
			bool _Ok = !string.IsNullOrEmpty(_AppKey) && !string.IsNullOrEmpty(_AppSecret);
			TapJoyConnected?.Invoke(_Ok, _Ok ? null : "app key and secret are required");
		}

		public static void ActionCompleted(string _ActionID) { CompletedActions.Add(_ActionID); }
	}
}

public class TapjoyPlugin
{
	public static readonly TapjoyPlugin instance = new TapjoyPlugin();
	/// <summary>Null until a connect result arrives, then whether it succeeded.</summary>
	public bool? Connected { get; private set; }
	public string LastError { get; private set; }

	public void TapjoyConnectSuccess(string _Message) { Connected = true; LastError = null; }
	public void TapjoyConnectFail(string _Message) { Connected = false; LastError = _Message; }
}
