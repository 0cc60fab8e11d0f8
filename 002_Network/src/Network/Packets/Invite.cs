using System;

namespace Network.Packets
{
	/// <summary>
	/// Invites a player to a table; the server hands the invitation on to him and answers the table.
	/// </summary>
	public class Invite : DeskPacket
	{
		public Invite(ulong _PlayerID, ulong _TableID, Action<DeskPacket> _Success, Action<string> _Error)
			: base(_TableID, _Success, _Error)
		{
			Params.SetAttributeValue("PLAYERID", _PlayerID);
		}
	}
}
