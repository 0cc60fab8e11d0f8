/// <summary>
/// The tables whose game events the client listens to: this version keeps no list of them.
/// </summary>
public static class EventBuffer
{
	public static void FinishListenTable(ulong _TableID)
	{
	}
}
