using System;

namespace Network.Packets
{
	/// <summary>
	/// Asks for a table as it is now.
	/// </summary>
	public class GetDeskInfo : DeskPacket
	{
		public GetDeskInfo(ulong _TableID, Action<DeskPacket> _Success, Action<string> _Error)
			: base(_TableID, _Success, _Error)
		{
		}
	}
}
