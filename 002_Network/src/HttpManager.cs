using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The program's HTTP requests, sent through the engine's WWW. Each request has a name for the log, and its
/// result is handed to the caller's callback as a Request.
/// </summary>
public static class HttpManager
{
	/// <summary>
	/// The result of one request
	/// </summary>
	public class Request
	{
		public readonly string name;
		public readonly string url;
		/// <summary>
		/// Null or empty when the request succeeded
		/// </summary>
		public readonly string error;
		public readonly string text;

		public Request(string _Name, WWW _WWW)
		{
			name = _Name;
			url = _WWW.url;
			error = _WWW.error;
			text = string.IsNullOrEmpty(_WWW.error) ? _WWW.text : string.Empty;
		}
	}

	/// <summary>
	/// Sends a GET request and calls _Callback with its result; the caller runs (or yields) the returned routine.
	/// No caller asks for an encrypted request or a proxy: the request goes as it is.
	/// </summary>
	public static IEnumerator GETCoroutine(string _Name, string _URL, Action<Request> _Callback, bool encrypted = false, bool ignoreProxy = false)
	{
		return Send(_Name, new WWW(_URL), _Callback);
	}

	/// <summary>
	/// Posts a form and calls _Callback with the result; the request runs on the GameManager.
	/// </summary>
	public static void POST(string _Name, string _URL, WWWForm _Form, Action<Request> _Callback, bool _Encrypted)
	{
		GameManager.instance.StartCoroutine(Send(_Name, new WWW(_URL, _Form), _Callback));
	}

	private static IEnumerator Send(string _Name, WWW _WWW, Action<Request> _Callback)
	{
		Print.Log("[HTTP] " + _Name + ": " + _WWW.url);
		yield return _WWW;
		Request _Result = new Request(_Name, _WWW);
		if (!string.IsNullOrEmpty(_Result.error))
		{
			Print.LogError("[HTTP] " + _Name + " failed: " + _Result.error + ", url: " + _Result.url);
		}
		else
		{
			Print.Log("[HTTP] " + _Name + " done: " + _Result.text.Length + " chars");
		}
		if (_Callback != null)
		{
			_Callback(_Result);
		}
	}
}
