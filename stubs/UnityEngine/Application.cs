// Stand-in for the Unity engine's platform and device facades (Application, Screen, SystemInfo, Debug,
// PlayerPrefs) with their enums. Values come from this machine; the platform is Android unless set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	/// <summary>
	/// Unlike Unity's enum, which also has NotReachable (0) before these two (1 and 2), this one
	/// numbers them 0 and 1 and can never say the network is offline.
	/// </summary>
	public enum NetworkReachability { ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Android by default (the build whose classes are complete); settable by the host or a test.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string version = "1.0";
		/// <summary>URLs the program asked to open, newest last (nothing is opened here).</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string temporaryCachePath
		{
			get
			{
				string _Path = Environment.GetEnvironmentVariable("UNITY_CACHE_PATH") ?? Path.Combine(Path.GetTempPath(), "game-cache");
				Directory.CreateDirectory(_Path);
				return _Path;
			}
		}

		/// <summary>
		/// Only logs and records the URL, while Unity opens it in a browser or app.
		/// </summary>
		public static void OpenURL(string _URL) { Debug.Log("OpenURL " + _URL); OpenedURLs.Add(_URL); }
		/// <summary>
		/// Only sets EngineDriver.QuitRequested, while Unity's player would exit.
		/// </summary>
		public static void Quit() { EngineDriver.QuitRequested = true; }
	}

	public struct Resolution { public int width, height; }

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in Device";
		public static string deviceUniqueIdentifier = Environment.MachineName.ToLowerInvariant() + "-0000";
		public static int supportsStencil = 8;
	}

	public static class Debug
	{
		public static void Log(object _Message) { Console.WriteLine(_Message); }
		public static void LogWarning(object _Message) { Console.WriteLine("Warning: " + _Message); }
		public static void LogError(object _Message) { Console.Error.WriteLine("Error: " + _Message); }
	}

	/// <summary>Saved preferences, kept in memory for the process.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string _Key, int _Value) { s_Values[_Key] = _Value; }
		public static void SetFloat(string _Key, float _Value) { s_Values[_Key] = _Value; }
		public static void SetString(string _Key, string _Value) { s_Values[_Key] = _Value; }
		public static int GetInt(string _Key, int _Default = 0) { return s_Values.TryGetValue(_Key, out object v) && v is int i ? i : _Default; }
		public static float GetFloat(string _Key, float _Default = 0f) { return s_Values.TryGetValue(_Key, out object v) && v is float f ? f : _Default; }
		public static string GetString(string _Key, string _Default = "") { return s_Values.TryGetValue(_Key, out object v) && v is string s ? s : _Default; }
		public static bool HasKey(string _Key) { return s_Values.ContainsKey(_Key); }
		public static void DeleteKey(string _Key) { s_Values.Remove(_Key); }
		public static void DeleteAll() { s_Values.Clear(); }
		/// <summary>
		/// Does nothing, and values live only in memory until the process ends, while Unity writes
		/// them to disk.
		/// </summary>
		public static void Save() { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string _Name) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string _Menu) { } }
}
