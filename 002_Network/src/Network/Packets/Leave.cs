using System;
using System.Xml.Linq;

namespace Network.Packets
{
	/// <summary>
	/// Leaves a table: the seat is freed and its money goes back to the balance.
	/// </summary>
	public class Leave : Packet
	{
		public Leave(ulong _TableID, Action _Success, Action<string> _Error)
			: base(_Success, _Error)
		{
			Params.SetAttributeValue("DESKID", _TableID);
		}

		public override void ResponseParser(XContainer _Packet)
		{
			IsOK = HeadIsOK(_Packet);
		}
	}
}
