/*
 * Covers device plugins: Android permission requests, push registration and queued notifications,
 * the Tapjoy connect result and the SponsorPay warning text. Each test sets static switches on the
 * plugin classes to choose the outcome, then reads back what the callback, event or property
 * received.
 */
using System;
using System.IO;
using System.Linq;
using Device;
using Xunit;

public class PlatformTests
{
	[Fact]
	public void PermissionsReportTheUngrantedNames()
	{
		// Granted is static, so it is cleared to start from a known set.
		PermissionManager.Granted.Clear();
		PermissionManager.Granted.Add(AndroidPermissionManager.READ_EXTERNAL_STORAGE);
		string[] _Both = { AndroidPermissionManager.WRITE_EXTERNAL_STORAGE, AndroidPermissionManager.READ_EXTERNAL_STORAGE };
		string[] _Ungranted = null;
		Action<string[]> _Keep = a => _Ungranted = a;
		AndroidPermissionManager _Manager = AndroidPermissionManager.Instance;
		Assert.False(_Manager.CheckPermissionGranted(AndroidPermissionManager.WRITE_EXTERNAL_STORAGE));

		PermissionManager.UserGrants = false;
		_Manager.RequestPermissions(_Both, _Keep);
		// A refusal reports only the name that had not already been granted.
		Assert.Equal(new[] { AndroidPermissionManager.WRITE_EXTERNAL_STORAGE }, _Ungranted);

		PermissionManager.UserGrants = true;
		_Manager.RequestPermissions(_Both, _Keep);
		// Once the user grants, nothing is left ungranted, and the permission stays recorded for
		// later checks.
		Assert.Empty(_Ungranted);
		Assert.True(_Manager.CheckPermissionGranted(AndroidPermissionManager.WRITE_EXTERNAL_STORAGE));

		PermissionManager.Interrupted = true;
		_Manager.RequestPermissions(_Both, _Keep);
		// _Ungranted held an empty array before this request, so the null proves the callback ran
		// and received null. The flag is reset before the assert so that a failure does not leave
		// it set.
		PermissionManager.Interrupted = false;
		Assert.Null(_Ungranted);
	}

	[Fact]
	public void PushRegistrationAndNotifications()
	{
		TestSetup.StartGame();
		Prime31.AbstractManager.initialize(typeof(GoogleCloudMessagingManager));
		GoogleCloudMessagingManager _Gcm = GoogleCloudMessagingManager.Instance;
		string _Id = null, _Error = null;
		_Gcm.RegisterSuccess += id => _Id = id;
		_Gcm.RegisterFail += e => _Error = e;
		_Gcm.Register("123456789");
		Assert.StartsWith("APA91", _Id);
		_Gcm.Register("not-a-project");
		Assert.Equal("INVALID_SENDER", _Error);

		_Gcm.InvokeNotification("pushed");
		GCMManager.Push("waiting");
		// GetNotificaions(false) leaves out the notification pushed through GCMManager, while true
		// adds it after the invoked one.
		Assert.Equal(new[] { "pushed" }, _Gcm.GetNotificaions(false));
		Assert.Equal(new[] { "pushed", "waiting" }, _Gcm.GetNotificaions(true).ToArray());
		_Gcm.ClearNotifications();
		Assert.Empty(_Gcm.GetNotificaions(true));
	}

	[Fact]
	public void TapjoyConnectResultReachesThePlugin()
	{
		TapjoyPluginWP8.RequestTapjoyConnect("key", "secret");
		Assert.True(TapjoyPlugin.instance.Connected);
		// Empty credentials fail the connect and set LastError.
		TapjoyPluginWP8.RequestTapjoyConnect("", "");
		Assert.False(TapjoyPlugin.instance.Connected);
		Assert.NotNull(TapjoyPlugin.instance.LastError);
	}

	[Fact]
	public void SponsorPayWarningNamesItsCaller()
	{
		TextWriter _Out = Console.Out;
		StringWriter _Log = new StringWriter();
		Console.SetOut(_Log);
		// Console output is restored in finally so that a throwing call does not leave other tests
		// writing into the StringWriter.
		try { SponsorPay.SPUtils.printWarningMessage(); }
		finally { Console.SetOut(_Out); }
		// The warning names the method that called printWarningMessage, which here is this test.
		Assert.Contains("the \"" + nameof(SponsorPayWarningNamesItsCaller) + "\" method does not do anything", _Log.ToString());
	}
}
