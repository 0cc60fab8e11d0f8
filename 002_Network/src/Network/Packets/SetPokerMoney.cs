using System;
using System.Xml.Linq;

namespace Network.Packets
{
	/// <summary>
	/// Buys in at a poker table where the account is seated: the amount goes from the balance to the seat. The
	/// reply carries the new balance; _Finally runs after the success or the error.
	/// </summary>
	public class SetPokerMoney : Packet
	{
		#region Variables
		private readonly Action m_Finally;
		private double m_Balance;
		#endregion

		public SetPokerMoney(ulong _TableID, long _Amount, bool _AutoRebuy, Action _Success, Action<string> _Error, Action _Finally)
			: base(_Success, _Error)
		{
			m_Finally = _Finally;
			Params.SetAttributeValue("DESKID", _TableID);
			Params.SetAttributeValue("AMOUNT", _Amount);
			Params.SetAttributeValue("AUTOREBUY", _AutoRebuy ? 1 : 0);
		}

		public override void ResponseParser(XContainer _Packet)
		{
			XElement head = _Packet.SelectSingleElement("/R/R");
			IsOK = head.GetStrAttr("CODE") == "OK";
			ErrorMSG = IsOK ? null : head.GetStrAttr("MSG", Language.Get("ERROR"));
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
