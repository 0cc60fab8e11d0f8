using System;

namespace Network.Packets
{
	/// <summary>
	/// Sends chips from the account's balance to another player.
	/// </summary>
	public class Transfer : BalancePacket
	{
		public Transfer(ulong _PlayerID, long _Amount, Action _Success, Action<string> _Error, Action _Finally)
			: base(_Success, _Error, _Finally)
		{
			Params.SetAttributeValue("PLAYERID", _PlayerID);
			Params.SetAttributeValue("AMOUNT", _Amount);
		}
	}
}
