/// <summary>
/// The events MetricsManager sends to the statistics server.
/// </summary>
public enum MetricsEventType
{
	LOGIN_ERROR,
}
