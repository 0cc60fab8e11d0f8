/// <summary>
/// Order of render groups: a higher one is drawn over and gets events before a lower one.
/// </summary>
public enum UIPriority
{
	Default			= 0,
	Dialog			= 100,
	Splash			= 200,
	BatteryWarning	= 300,
}
