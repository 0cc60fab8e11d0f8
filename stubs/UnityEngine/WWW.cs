// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through System.Net.Http. A host name that the code
// names is pointed at this machine by the setting UNITY_HOST_MAP ("host=127.0.0.1:port;other=127.0.0.1:port"),
// read at each request; the stand-ins there speak plain HTTP, so a mapped request goes over http.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string _Name, string _Value) { Fields.Add(new KeyValuePair<string, string>(_Name, _Value)); }
		public byte[] data { get { return new FormUrlEncodedContent(Fields).ReadAsByteArrayAsync().Result; } }
	}

	public class WWW
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		private volatile bool m_Done;
		private string m_Error;
		private byte[] m_Bytes = new byte[0];

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string _URL) : this(_URL, (byte[])null) { }
		public WWW(string _URL, WWWForm _Form) : this(_URL, _Form.data, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }) { }
		public WWW(string _URL, byte[] _PostData) : this(_URL, _PostData, null) { }
		public WWW(string _URL, byte[] _PostData, Dictionary<string, string> _Headers)
		{
			url = _URL;
			Task.Run(() => Send(_PostData, _Headers));
		}

		/// <summary>Rewrites the URL's host through the UNITY_HOST_MAP setting.</summary>
		public static string MapHost(string _URL)
		{
			string _Map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
			if (string.IsNullOrEmpty(_Map) || !Uri.TryCreate(_URL, UriKind.Absolute, out Uri _Uri)) return _URL;
			foreach (string _Pair in _Map.Split(';'))
			{
				string[] _KV = _Pair.Split('=');
				if (_KV.Length == 2 && string.Equals(_KV[0].Trim(), _Uri.Host, StringComparison.OrdinalIgnoreCase))
				{
					// A matched host is replaced by the mapped host and port, the scheme becomes
					// http and the URL's own port and fragment are dropped, unlike Unity, which
					// requests the URL as given.
					return "http://" + _KV[1].Trim() + _Uri.PathAndQuery;
				}
			}
			return _URL;
		}

		private async Task Send(byte[] _PostData, Dictionary<string, string> _Headers)
		{
			try
			{
				HttpRequestMessage _Request = new HttpRequestMessage(_PostData == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url));
				string _ContentType = null;
				if (_Headers != null) _Headers.TryGetValue("Content-Type", out _ContentType);
				if (_PostData != null)
				{
					_Request.Content = new ByteArrayContent(_PostData);
					_Request.Content.Headers.TryAddWithoutValidation("Content-Type", _ContentType ?? "application/x-www-form-urlencoded");
				}
				if (_Headers != null) foreach (KeyValuePair<string, string> _H in _Headers) if (_H.Key != "Content-Type") _Request.Headers.TryAddWithoutValidation(_H.Key, _H.Value);
				HttpResponseMessage _Response = await s_Client.SendAsync(_Request);
				m_Bytes = await _Response.Content.ReadAsByteArrayAsync();
				if (!_Response.IsSuccessStatusCode) m_Error = (int)_Response.StatusCode + " " + _Response.ReasonPhrase;
			}
			catch (Exception _E)
			{
				m_Error = _E.Message;
			}
			m_Done = true;
		}

		public static string EscapeURL(string _S) { return Uri.EscapeDataString(_S ?? string.Empty).Replace("%20", "+"); }
		public static string UnEscapeURL(string _S) { return Uri.UnescapeDataString((_S ?? string.Empty).Replace("+", " ")); }
	}
}
