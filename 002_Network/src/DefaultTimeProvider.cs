/// <summary>
/// The engine's game time, for tables that run in real time.
/// </summary>
public class DefaultTimeProvider : ITimeProvider
{
	public static readonly DefaultTimeProvider Instance = new DefaultTimeProvider();
}
