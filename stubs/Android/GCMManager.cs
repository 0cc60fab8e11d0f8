// Stand-in for the push-messaging service behind com.casino.service.GCMManager: register answers through
// UnitySendMessage to the GoogleCloudMessagingManager object (a registration id made from the sender and the device,
// or an error for a sender id that is not a project number); pushed payloads wait until checkForNotification.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Device
{
	[JavaClass("com.casino.service.GCMManager")]
	public class GCMManager
	{
		private const string LISTENER = "GoogleCloudMessagingManager";
		private static readonly List<string> s_Pending = new List<string>();

		public static void register(string _SenderId)
		{
			if (string.IsNullOrEmpty(_SenderId) || !_SenderId.All(char.IsDigit))
			{
				UnityPlayer.UnitySendMessage(LISTENER, "InvokeRegisterFail", "INVALID_SENDER");
				return;
			}
			string _Id = "APA91" + (_SenderId + SystemInfo.deviceUniqueIdentifier).GetHashCode().ToString("x8");
			UnityPlayer.UnitySendMessage(LISTENER, "InvokeRegisterSuccess", _Id);
		}

		/// <summary>A payload arrives while the app is not listening.</summary>
		public static void Push(string _Payload) { s_Pending.Add(_Payload); }

		public static string[] checkForNotification()
		{
			string[] _Result = s_Pending.ToArray();
			s_Pending.Clear();
			return _Result;
		}
	}
}
