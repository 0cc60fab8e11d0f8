using System;

namespace Network.Packets
{
	/// <summary>
	/// Opens a new table like the one given and seats the account there.
	/// </summary>
	public class CreateDesk : DeskPacket
	{
		public CreateDesk(TableInfo _Table, Action<DeskPacket> _Success, Action<string> _Error)
			: base(0, _Success, _Error)
		{
			Params.SetAttributeValue("GID", (int)_Table.GameID);
			Params.SetAttributeValue("NAME", _Table.Name);
			Params.SetAttributeValue("MINBUYIN", _Table.Buyin.MinBuyin);
			Params.SetAttributeValue("MAXBUYIN", _Table.Buyin.MaxBuyin);
		}
	}
}
