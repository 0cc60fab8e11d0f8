using System;

namespace Network.Packets
{
	/// <summary>
	/// Takes a seat at a table (place -1: any free seat).
	/// </summary>
	public class Join : DeskPacket
	{
		public Join(ulong _TableID, int _Place, Action<DeskPacket> _Success, Action<string> _Error)
			: base(_TableID, _Success, _Error)
		{
			Params.SetAttributeValue("PLACE", _Place);
		}
	}
}
