using System;
using System.Xml.Linq;

namespace Network.Packets
{
	/// <summary>
	/// Claims today's marathon prize: the reply carries the new balance and the new daily-bonus state, which the
	/// account takes.
	/// </summary>
	public class TakeDailyBonus : BalancePacket
	{
		#region Variables
		private DailyBonusInfo m_DailyBonus;
		#endregion

		public TakeDailyBonus(Action _Success, Action<string> _Error)
			: base(_Success, _Error, null)
		{
		}

		public override void ResponseParser(XContainer _Packet)
		{
			base.ResponseParser(_Packet);
			if (IsOK)
				m_DailyBonus = new DailyBonusInfo(_Packet.SelectSingleElement("/R/P/DAILY_BONUS"));
		}

		protected override void OnSuccess()
		{
			Account.instance.DailyBonusInfo = m_DailyBonus;
			base.OnSuccess();
		}
	}
}
