using System.Collections.Generic;

/// <summary>
/// The tables whose game events the client listens to (the tables with an open view).
/// </summary>
public static class EventBuffer
{
	private static readonly HashSet<ulong> s_Tables = new HashSet<ulong>();

	public static void StartListenTable(ulong _TableID)
	{
		s_Tables.Add(_TableID);
	}

	public static void FinishListenTable(ulong _TableID)
	{
		s_Tables.Remove(_TableID);
	}

	public static bool IsListening(ulong _TableID)
	{
		return s_Tables.Contains(_TableID);
	}
}
