using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Linq;
using UnityEngine;

/// <summary>
/// (members are added as the files that call them come into the build)
/// </summary>
public static class Utility
{
	#region Binary
	/// <summary>
	/// Reads a struct of sequential layout from the bytes at the offset; throws when it does not fit.
	/// </summary>
	public static T StructFromBytes<T>(byte[] _Bytes, int _Offset) where T : struct
	{
		int _Size = Marshal.SizeOf(typeof(T));
		if (_Offset < 0 || _Offset + _Size > _Bytes.Length)
		{
			throw new ArgumentOutOfRangeException("_Offset", "No " + typeof(T).Name + " at offset " + _Offset);
		}
		GCHandle _Handle = GCHandle.Alloc(_Bytes, GCHandleType.Pinned);
		try
		{
			return (T)Marshal.PtrToStructure(_Handle.AddrOfPinnedObject() + _Offset, typeof(T));
		}
		finally
		{
			_Handle.Free();
		}
	}
	#endregion

	#region Objects
	/// <summary>
	/// Creates a GameObject of the given name under the parent (none: at the root) with a T component.
	/// </summary>
	public static T CreateObject<T>(Transform _Parent, string _Name) where T : Component
	{
		GameObject go = new GameObject(_Name);
		if (_Parent != null)
			go.transform.SetParent(_Parent);
		return go.AddComponent<T>();
	}
	#endregion

	#region Math
	public static double Clamp01(double _Value)
	{
		return _Value < 0.0 ? 0.0 : (_Value > 1.0 ? 1.0 : _Value);
	}

	public static Vector3 ToVector3(this Vector2 _Vector, float _Z)
	{
		return new Vector3(_Vector.x, _Vector.y, _Z);
	}

	public static Vector3 SetX(this Vector3 _Vector, float _X)
	{
		return new Vector3(_X, _Vector.y, _Vector.z);
	}

	public static Vector3 SetY(this Vector3 _Vector, float _Y)
	{
		return new Vector3(_Vector.x, _Y, _Vector.z);
	}

	/// <summary>Circular ease-in from _From to _To at _T (0..1).</summary>
	public static Vector2 EaseInCirc(Vector2 _From, Vector2 _To, float _T)
	{
		float t = Mathf.Clamp01(_T);
		return Vector2.LerpUnclamped(_From, _To, 1f - (float)Math.Sqrt(1f - t * t));
	}

	/// <summary>Circular ease-out from _From to _To at _T (0..1).</summary>
	public static Vector2 EaseOutCirc(Vector2 _From, Vector2 _To, float _T)
	{
		float t = Mathf.Clamp01(_T) - 1f;
		return Vector2.LerpUnclamped(_From, _To, (float)Math.Sqrt(1f - t * t));
	}

	/// <summary>Elastic ease-out from _From to _To at _T (0..1): overshoots and settles on _To.</summary>
	public static Vector2 LertpEaseOutElastic(Vector2 _From, Vector2 _To, float _T)
	{
		float t = Mathf.Clamp01(_T);
		float k = t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
		return Vector2.LerpUnclamped(_From, _To, k);
	}
	#endregion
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

	/// <summary>
	/// The items of _First followed by those of _Second (a null array adds none)
	/// </summary>
	public static T[] Concat<T>(T[] _First, T[] _Second)
	{
		_First = _First ?? new T[0];
		_Second = _Second ?? new T[0];
		T[] _Result = new T[_First.Length + _Second.Length];
		_First.CopyTo(_Result, 0);
		_Second.CopyTo(_Result, _First.Length);
		return _Result;
	}

	#region Text
	private static readonly Regex EMAIL = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

	/// <summary>
	/// True for an e-mail address: a name, "@", and a domain with a dot.
	/// </summary>
	public static bool IsEmailAddressValid(this string _Address)
	{
		return _Address != null && EMAIL.IsMatch(_Address);
	}

	/// <summary>
	/// string.Format; a format that does not take the arguments is given back as it is (logged).
	/// </summary>
	public static string StringFormat(string _Format, params object[] _Args)
	{
		try
		{
			return string.Format(_Format, _Args);
		}
		catch (FormatException e)
		{
			Print.LogError("StringFormat: " + _Format + ": " + e.Message);
			return _Format;
		}
	}

	/// <summary>
	/// Numbers as money is shown: thousands grouped by ",", no decimals.
	/// </summary>
	public static readonly NumberFormatInfo CurrencyFormatInfo = new NumberFormatInfo() { NumberGroupSeparator = ",", NumberDecimalSeparator = ".", NumberDecimalDigits = 0 };

	/// <summary>
	/// An amount of money for display: with the "$" sign, compact (1.5K), whole, thousands grouped, as asked.
	/// </summary>
	public static string ToDisplayCurrencyString(double _Value, bool _Sign = true, bool _Compact = false, bool _Whole = true, bool _Grouped = true)
	{
		string text;
		if (_Compact)
			text = CashToCompactString(_Value);
		else
			text = _Value.ToString((_Grouped ? "N" : "F") + (_Whole ? "0" : "2"), CurrencyFormatInfo);
		return (_Sign ? "$" : string.Empty) + text;
	}

	/// <summary>
	/// An amount in at most three digits and a suffix: 950, 1.5K, 12M, 3B.
	/// </summary>
	public static string CashToCompactString(double _Value)
	{
		string[] suffixes = { string.Empty, "K", "M", "B", "T" };
		int i = 0;
		double value = Math.Abs(_Value);
		while (value >= 1000.0 && i < suffixes.Length - 1)
		{
			value /= 1000.0;
			i++;
		}
		value = Math.Floor(value * 10.0) / 10.0;
		return (_Value < 0 ? "-" : string.Empty) + value.ToString(value >= 100.0 || i == 0 ? "0" : "0.#", CultureInfo.InvariantCulture) + suffixes[i];
	}

	/// <summary>
	/// A time span in its largest unit: 3 d, 5 h, 12 min (under a minute: 0 min).
	/// </summary>
	public static string TimeSpanToWords(TimeSpan _Span)
	{
		if (_Span.TotalDays >= 1.0)
			return (int)_Span.TotalDays + " d";
		if (_Span.TotalHours >= 1.0)
			return (int)_Span.TotalHours + " h";
		return Math.Max(0, (int)_Span.TotalMinutes) + " min";
	}
	#endregion
}
