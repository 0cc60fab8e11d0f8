/*
 * Holds the string pieces the SDK joins into request URLs (host, port and paths), along with
 * shared query parameter names and the offer count limit.
 */
namespace Miravel
{
	public class Constants
	{
		/// <summary>
		/// A request URL is HOST, then PORT, then a path such as SESSION or FETCH, then the encoded
		/// query after the path's trailing question mark.
		/// </summary>
		public static readonly string HOST = "https://workers.offers.example";
		public static readonly string PORT = ":443";
		public static readonly string SESSION = "/session?";
		public static readonly string FETCH = "/fetch?";
		public static readonly string PREF_SESSIONS = "Sessions";
		public static readonly string PREF_ACTIONS = "Actions";
		public static readonly string OFFERS_LIMIT = "10";
		public static readonly string PARAM_RESOLUTION = "resolution";
		public static readonly string PARAM_DPI = "dpi";
		public static readonly string PARAM_USER_RATE = "user_rate";
		public static readonly string PARAM_ACTION = "actionId";
		public static readonly string PARAM_SECRET = "secret";
	}
}
