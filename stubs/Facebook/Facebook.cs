// Stand-in for the Prime31 Facebook plug-in and the Facebook service behind it (a sign-in service: plain stand-in).
// Nobody is signed in to the service unless a test's own call sets SignedInUser; a login then opens a session with
// the asked permissions, else it fails with "not signed in". Graph requests work on a small in-memory graph ("me" is
// the signed-in user); logged events and shown dialogs are recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public enum HTTPVerb { GET, POST }

	public class FacebookGameRequestContent
	{
		public string title;
		public string message;
		public List<string> recipients;
	}

	public static class FacebookAndroid
	{
		/// <summary>The user signed in to the service on this device; null: not signed in.</summary>
		public static string SignedInUser;
		/// <summary>The user closes the sign-in dialog: the login fails with no message.</summary>
		public static bool UserCancels;
		internal static string s_Token;
		private static List<object> s_Permissions = new List<object>();
		public static readonly List<KeyValuePair<string, object>> LoggedEvents = new List<KeyValuePair<string, object>>();
		public static readonly List<object> ShownDialogs = new List<object>();
		public static void init(bool _LogEvents) { }

		public static void loginWithReadPermissions(string[] _Permissions)
		{
			if (SignedInUser == null || UserCancels)
			{
				FacebookManager.instance.loginFailed(UserCancels ? string.Empty : "not signed in");
				return;
			}
			s_Token = Guid.NewGuid().ToString("N");
			s_Permissions = _Permissions.Cast<object>().ToList();
			FacebookManager.instance.sessionOpened(s_Token);
		}

		public static void logout() { s_Token = null; s_Permissions = new List<object>(); }
		public static bool isSessionValid() { return s_Token != null; }
		public static string getAccessToken() { return s_Token ?? string.Empty; }
		public static List<object> getSessionPermissions() { return new List<object>(s_Permissions); }
		public static void logEvent(string _Event, Dictionary<string, object> _Parameters) { LoggedEvents.Add(new KeyValuePair<string, object>(_Event, _Parameters)); }
		public static void logPurchaseEvent(double _Amount, string _Currency) { LoggedEvents.Add(new KeyValuePair<string, object>("purchase", _Amount + " " + _Currency)); }
		public static void showFacebookShareDialog(Dictionary<string, object> _Parameters) { ShownDialogs.Add(_Parameters); }
		public static void showGameRequestDialog(FacebookGameRequestContent _Content) { ShownDialogs.Add(_Content); }
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();
		public bool debugRequests;
		private readonly Dictionary<string, Dictionary<string, object>> m_Graph = new Dictionary<string, Dictionary<string, object>>();

		/// <summary>The service accepts the token while its user stays signed in.</summary>
		public void checkSessionValidityOnServer(Action<bool> _Callback)
		{
			_Callback(FacebookAndroid.s_Token != null && FacebookAndroid.SignedInUser != null);
		}

		/// <summary>Calls back (error, result): GET reads an object, POST writes its fields ("me" is the signed-in user).</summary>
		public void graphRequest(string _Path, HTTPVerb _Verb, Dictionary<string, object> _Parameters, Action<string, object> _Callback)
		{
			if (FacebookAndroid.s_Token == null)
			{
				_Callback("no session", null);
				return;
			}
			string _Key = _Path.Trim('/');
			if (_Key == "me") m_Graph[_Key] = new Dictionary<string, object> { { "id", FacebookAndroid.SignedInUser.GetHashCode().ToString("x") }, { "name", FacebookAndroid.SignedInUser } };
			Dictionary<string, object> _Node;
			m_Graph.TryGetValue(_Key, out _Node);
			if (_Verb == HTTPVerb.POST)
			{
				if (_Node == null) m_Graph[_Key] = _Node = new Dictionary<string, object>();
				foreach (KeyValuePair<string, object> _P in _Parameters ?? new Dictionary<string, object>()) _Node[_P.Key] = _P.Value;
			}
			if (_Node == null) _Callback("unknown path " + _Path, null);
			else _Callback(null, new Dictionary<string, object>(_Node));
		}
	}

	public class FacebookManager
	{
		public static readonly FacebookManager instance = new FacebookManager();
		public static event Action<string> sessionOpenedEvent;
		public static event Action<string> loginFailedEvent;

		public void sessionOpened(string _Token) { sessionOpenedEvent?.Invoke(_Token); }
		public void loginFailed(string _Error) { loginFailedEvent?.Invoke(_Error); }
	}
}
