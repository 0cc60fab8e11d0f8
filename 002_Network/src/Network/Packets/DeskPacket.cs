using System;
using System.Linq;
using System.Xml.Linq;

namespace Network.Packets
{
	/// <summary>
	/// A request about a table answered with the table (a DESK node) and the players seated at it (its PLAYER
	/// nodes with their PLACE).
	/// </summary>
	public abstract class DeskPacket : Packet
	{
		#region Variables
		private readonly Action<DeskPacket> m_Success;
		#endregion

		protected DeskPacket(ulong _TableID, Action<DeskPacket> _Success, Action<string> _Error)
			: base(null, _Error)
		{
			m_Success = _Success;
			if (_TableID != 0)
				Params.SetAttributeValue("DESKID", _TableID);
		}

		#region Properties
		public TableInfo Table { get; private set; }

		/// <summary>The players seated, with their place.</summary>
		public Tuple<int, PlayerInfo>[] Seats { get; private set; }
		#endregion

		public override void ResponseParser(XContainer _Packet)
		{
			try
			{
				if (!HeadIsOK(_Packet))
					return;
				XElement desk = _Packet.SelectSingleElement("/R/P/DESK");
				Table = TableInfo.Parse(desk, false);
				Seats = desk.Elements("PLAYER").Select(p => Tuple.Create(p.GetIntAttr("PLACE", -1), PlayerInfo.Parse(p))).ToArray();
				IsOK = true;
			}
			catch (Exception e)
			{
				Print.LogException(e);
				ErrorMSG = Language.Get("ERROR_INVALID_RESPONSE_FORMAT");
			}
		}

		protected override void OnSuccess()
		{
			if (m_Success != null)
				m_Success(this);
		}
	}
}
