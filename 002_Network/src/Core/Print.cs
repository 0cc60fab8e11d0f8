using System;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// The program's logging, written through the engine's Debug. The global name Print reaches this class
	/// (GlobalUsings.cs).
	/// </summary>
	public static class Print
	{
		public static void Log(object _Message)
		{
			Debug.Log(_Message);
		}

		public static void LogWarning(object _Message)
		{
			Debug.LogWarning(_Message);
		}

		public static void LogError(object _Message)
		{
			Debug.LogError(_Message);
		}

		public static void LogException(Exception _Exception, object _Context = null)
		{
			Debug.LogError((_Context == null ? string.Empty : _Context + ": ") + _Exception);
		}
	}
}
