using System.Linq;
using UnityEngine;

/// <summary>
/// (members are added as the files that call them come into the build)
/// </summary>
public static class Utility
{
	/// <summary>
	/// The client's common request parameters: version, platform, device model and id ("a=1&amp;b=2", no leading
	/// separator); values are URL-escaped when _Escaped is set.
	/// </summary>
	public static string GetRequestParams(bool _Escaped)
	{
		string[,] _Params = {
			{ "version", Application.version },
			{ "platform", Application.platform.ToString() },
			{ "device", SystemInfo.deviceModel },
			{ "udid", SystemInfo.deviceUniqueIdentifier },
		};
		string _Result = string.Empty;
		for (int i = 0; i < _Params.GetLength(0); i++)
		{
			_Result += (i == 0 ? string.Empty : "&") + _Params[i, 0] + "=" + (_Escaped ? WWW.EscapeURL(_Params[i, 1]) : _Params[i, 1]);
		}
		return _Result;
	}

	/// <summary>
	/// The strings of _Array that are neither null nor empty
	/// </summary>
	public static string[] RemoveEmptyStrings(string[] _Array)
	{
		return _Array == null ? null : _Array.Where(_S => !string.IsNullOrEmpty(_S)).ToArray();
	}
}
