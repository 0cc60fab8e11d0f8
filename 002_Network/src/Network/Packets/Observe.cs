using System;

namespace Network.Packets
{
	/// <summary>
	/// Watches a table without a seat.
	/// </summary>
	public class Observe : DeskPacket
	{
		public Observe(ulong _TableID, Action<DeskPacket> _Success, Action<string> _Error)
			: base(_TableID, _Success, _Error)
		{
		}
	}
}
