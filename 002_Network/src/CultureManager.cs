using System.Globalization;

/// <summary>
/// Dates and numbers in the device's culture.
/// </summary>
public static class CultureManager
{
	/// <summary>
	/// The device culture's short date format (e.g. M/d/yyyy).
	/// </summary>
	public static string ShortDatePattern
	{
		get { return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern; }
	}
}
