using System;
using System.Xml.Linq;

namespace Network.Packets
{
	/// <summary>
	/// A request that moves the account's money; the reply carries the new balance, which the account takes.
	/// _Finally runs after the success or the error.
	/// </summary>
	public abstract class BalancePacket : Packet
	{
		#region Variables
		private readonly Action m_Finally;
		private double m_Balance;
		#endregion

		protected BalancePacket(Action _Success, Action<string> _Error, Action _Finally)
			: base(_Success, _Error)
		{
			m_Finally = _Finally;
		}

		public override void ResponseParser(XContainer _Packet)
		{
			IsOK = HeadIsOK(_Packet);
			if (IsOK)
				m_Balance = _Packet.SelectSingleElement("/R/P/BALANCE").GetDoubleAttr("AMOUNT");
		}

		protected override void OnSuccess()
		{
			Account.instance.Info.Amount = Account.instance.Info.RealAmount = m_Balance;
			base.OnSuccess();
			if (m_Finally != null)
				m_Finally();
		}

		protected override void OnError(string _Error)
		{
			base.OnError(_Error);
			if (m_Finally != null)
				m_Finally();
		}
	}
}
