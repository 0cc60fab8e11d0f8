/// <summary>
/// The clock a table runs its timers on.
/// </summary>
public interface ITimeProvider
{
}
