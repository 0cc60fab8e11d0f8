// Stand-in for the Android system classes that the program calls through the Java bridge: the engine's
// activity (com.unity3d.player.UnityPlayer.currentActivity) with its package manager, window, permissions and
// content resolver, android.os.Build$VERSION and java.util.Locale (this machine's culture). The installed package is
// this program; its version is the engine's Application.version.
using System.Globalization;
using UnityEngine;

namespace Device
{
	[JavaClass("com.unity3d.player.UnityPlayer")]
	public static class UnityPlayer
	{
		public static Activity currentActivity = new Activity();

		/// <summary>Native code calling a script: the method of the named object's components, with one string.</summary>
		public static void UnitySendMessage(string _Object, string _Method, string _Args)
		{
			GameObject _Go = GameObject.Find(_Object);
			if (_Go == null) Debug.LogError("UnitySendMessage: no object " + _Object);
			else _Go.SendMessage(_Method, _Args);
		}
	}

	public class Activity
	{
		public static string PackageName = "com.example.cardgame";
		public static string Label = "Card Game";
		/// <summary>Surface.ROTATION_90: a phone held sideways for a landscape game.</summary>
		public static int Rotation = 1;

		public Activity getApplicationContext() { return this; }
		public string getPackageName() { return PackageName; }
		public PackageManager getPackageManager() { return new PackageManager(); }
		public object getSystemService(string _Name) { return _Name == "window" ? new Display() : null; }
		public PermissionManager getPermissionManager() { return PermissionManager.Instance; }
		public ContentResolver getContentResolver() { return new ContentResolver(); }
	}

	public class PackageManager
	{
		private static void Check(string _Package)
		{
			if (_Package != Activity.PackageName) throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + _Package);
		}

		public PackageInfo getPackageInfo(string _Package, int _Flags) { Check(_Package); return new PackageInfo(); }
		public PackageInfo getApplicationInfo(string _Package, int _Flags) { Check(_Package); return new PackageInfo(); }
		public string getApplicationLabel(AndroidJavaObject _Info) { return Activity.Label; }
	}

	/// <summary>The package's info (also its application info).</summary>
	public class PackageInfo
	{
		public string versionName = Application.version;
	}

	/// <summary>The window manager and its default display.</summary>
	public class Display
	{
		public Display getDefaultDisplay() { return this; }
		public int getRotation() { return Activity.Rotation; }
	}

	[JavaClass("android.os.Build$VERSION")]
	public static class BuildVersion
	{
		public static string RELEASE = "13";
	}
}

namespace Device
{
	/// <summary>The device locale: this machine's culture (no country for the invariant one).</summary>
	[JavaClass("java.util.Locale"), JavaClass("java/util/Locale")]
	public class Locale
	{
		private readonly CultureInfo m_Culture;
		public Locale(CultureInfo _Culture) { m_Culture = _Culture; }

		public static Locale getDefault() { return new Locale(CultureInfo.CurrentCulture); }
		public string getCountry() { return m_Culture.Name.Contains('-') ? new RegionInfo(m_Culture.Name).TwoLetterISORegionName : string.Empty; }
	}
}
