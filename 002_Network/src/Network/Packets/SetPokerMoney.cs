using System;

namespace Network.Packets
{
	/// <summary>
	/// Buys in at a poker table where the account is seated: the amount goes from the balance to the seat.
	/// </summary>
	public class SetPokerMoney : BalancePacket
	{
		public SetPokerMoney(ulong _TableID, long _Amount, bool _AutoRebuy, Action _Success, Action<string> _Error, Action _Finally)
			: base(_Success, _Error, _Finally)
		{
			Params.SetAttributeValue("DESKID", _TableID);
			Params.SetAttributeValue("AMOUNT", _Amount);
			Params.SetAttributeValue("AUTOREBUY", _AutoRebuy ? 1 : 0);
		}
	}
}
