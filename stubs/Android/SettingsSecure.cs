// Stand-in for the device's secure settings (android.provider.Settings$Secure) read through a content resolver:
// android_id is the device's one android id (the one com.casino.utils.UDID gives).
using UnityEngine;

namespace Device
{
	public class ContentResolver { }

	[JavaClass("android.provider.Settings$Secure")]
	public class SettingsSecure
	{
		public static string getString(AndroidJavaObject _Resolver, string _Name)
		{
			return _Name == "android_id" ? UDID.AndroidId : null;
		}
	}
}
