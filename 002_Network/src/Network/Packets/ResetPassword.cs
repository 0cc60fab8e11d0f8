using System;
using System.Xml.Linq;

namespace Network.Packets
{
	/// <summary>
	/// Asks the server to mail the account of the e-mail (LOGIN) a way to set a new password; it refuses an unknown
	/// e-mail.
	/// </summary>
	public class ResetPassword : Packet
	{
		public ResetPassword(string _Login, Action _Success, Action<string> _Error)
			: base(_Success, _Error)
		{
			Params.SetAttributeValue("LOGIN", _Login);
		}

		public override void ResponseParser(XContainer _Packet)
		{
			IsOK = HeadIsOK(_Packet);
		}
	}
}
