/// <summary>
/// (members are added as the files that call them come into the build)
/// </summary>
public static class EventSink
{
}
