// Stand-in for the Android player activity (com.unity3d.player.UnityPlayer and its currentActivity): hands out the
// activity's services (permissions, content resolver) and delivers UnitySendMessage calls from the device to a
// named GameObject's method.
using UnityEngine;

namespace Device
{
	[JavaClass("com.unity3d.player.UnityPlayer")]
	public class UnityPlayer
	{
		public static readonly Activity currentActivity = new Activity();

		/// <summary>Java's way back into the scripts: the method of the named object gets the message.</summary>
		public static void UnitySendMessage(string _Object, string _Method, string _Message)
		{
			GameObject _Go = GameObject.Find(_Object);
			if (_Go != null) _Go.SendMessage(_Method, _Message);
		}
	}

	public class Activity
	{
		public PermissionManager getPermissionManager() { return PermissionManager.Instance; }
		public ContentResolver getContentResolver() { return new ContentResolver(); }
	}
}
