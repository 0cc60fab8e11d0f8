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
			XElement head = _Packet.SelectSingleElement("/R/R");
			IsOK = head.GetStrAttr("CODE") == "OK";
			ErrorMSG = IsOK ? null : head.GetStrAttr("MSG", Language.Get("ERROR"));
		}
	}
}
