/// <summary>
/// Bridges a Windows Phone Tapjoy connect API to the shared TapjoyPlugin instance:
/// RequestTapjoyConnect subscribes a result handler and then connects, and ActionComplete forwards
/// action IDs.
/// </summary>
public class TapjoyPluginWP8
{
	public static void RequestTapjoyConnect(string _appKey, string _appSecret)
	{
		TapjoyConnectWindowsPhone.ConnectAPI.TapJoyConnected += delegate( bool _Succeeded, string _ErrorMessage) 
		{
			Print.Log ("TapJoy connected with the result : "+ _Succeeded + 
				(string.IsNullOrEmpty (_ErrorMessage) ? 
				 		string.Empty : 
				 		" and Error message : " + _ErrorMessage));
			
			// A success reports an empty string to the plugin, and a failure passes along the
			// error message.
			if (_Succeeded) {
				TapjoyPlugin.instance.TapjoyConnectSuccess (string.Empty);
			} else {
				TapjoyPlugin.instance.TapjoyConnectFail (_ErrorMessage);
			}
		};
		
		TapjoyConnectWindowsPhone.ConnectAPI.Connect (_appKey, _appSecret);
	}
	
	public static void ActionComplete(string actionID)
	{
		TapjoyConnectWindowsPhone.ConnectAPI.ActionCompleted (actionID);
	}
}
