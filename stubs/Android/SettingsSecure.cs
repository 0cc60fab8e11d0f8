// Stand-in for the device's secure settings (android.provider.Settings$Secure) read through a content resolver:
// android_id is a 16-digit hex value derived from this machine's device identifier.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Device
{
	public class ContentResolver { }

	[JavaClass("android.provider.Settings$Secure")]
	public class SettingsSecure
	{
		public static string getString(AndroidJavaObject _Resolver, string _Name)
		{
			if (_Name != "android_id") return null;
			byte[] _Hash = SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
			return Convert.ToHexString(_Hash, 0, 8).ToLowerInvariant();
		}
	}
}
