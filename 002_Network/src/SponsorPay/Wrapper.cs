/*
 * Defines SponsorPay response and location data types, each response carrying a success flag.
 * SPUtils logs warnings that the plugin is unavailable on this platform, naming the calling
 * method.
 */
using UnityEngine;

namespace SponsorPay {
	public class SPLocation {
		public double Long { get; set; }
		public double Lat { get; set; }
	}

	public class SPUtils {
		public static void printWarningMessage() {
		UnityEngine.Debug.Log("WARNING: SponsorPay plugin is not available on this platform.");
		UnityEngine.Debug.Log("WARNING: the \"" + GetMethodName() + "\" method does not do anything");
	}
		
	private static string GetMethodName() {
			var st = new System.Diagnostics.StackTrace();
			// Frame 0 is GetMethodName and frame 1 is printWarningMessage, so frame 2 is the
			// method that called printWarningMessage.
			var sf = st.GetFrame(2);
			return sf.GetMethod().Name;
		}
	}

	public class BrandEngageResponse : AbstractResponse {
		public string error  { get; set; }
		public bool offersAvailable { get; set; }
	}

	public class InterstitialResponse : AbstractResponse {
		public string error { get; set; }
		public bool adsAvailable { get; set; }
	}

	public class InterstitialAdStatus : AbstractResponse {
		public string error { get; set; }
		public string closeReason { get; set; }
	}

	public class VCSResponse : AbstractResponse {
		public RequestError error { get; set; }
		public SuccessfulCurrencyResponse transaction { get; set; }
	}

	/// <summary>
	/// Base of every response type here; success is the only shared field.
	/// </summary>
	public class AbstractResponse {
		public bool success { get; set; }
	}
}
