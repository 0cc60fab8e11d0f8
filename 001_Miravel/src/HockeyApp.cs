/*
 * Passes an app ID to a statically linked native init function on iOS builds; elsewhere init does
 * nothing.
 */
using System.Runtime.InteropServices;

public class HockeyApp {
    [DllImport ("__Internal")]
    private static extern void hockeyApp_init (string _AppID);

	public static void init(string _AppID) {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
        	hockeyApp_init(_AppID);
        }
    }
}
