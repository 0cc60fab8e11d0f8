using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the program's events to the statistics server (the first of RemoteConfig.StatisticUrls).
/// </summary>
public class MetricsManager
{
	#region Variables
	public static MetricsManager instance { get; } = new MetricsManager();
	#endregion

	/// <summary>
	/// Sends a metrics event with its parameters.
	/// </summary>
	public void Send(MetricsEventType _Type, Dictionary<string, string> _Params)
	{
		Post("metrics", _Type.ToString().ToLower(), _Params);
	}

	/// <summary>
	/// Posts an event and its parameters to the path of the statistics server; the request runs on its own.
	/// </summary>
	public WWW Post(string _Path, string _Event, Dictionary<string, string> _Params)
	{
		WWWForm form = new WWWForm();
		form.AddField("event", _Event);
		if (_Params != null)
		{
			foreach (KeyValuePair<string, string> param in _Params)
				form.AddField(param.Key, param.Value ?? string.Empty);
		}
		Print.Log("Metrics: " + _Path + " " + _Event);
		return new WWW(AppConfig.DEFAULT_HTTP_SCHEME + RemoteConfig.StatisticUrls[0] + "/" + _Path, form);
	}
}
