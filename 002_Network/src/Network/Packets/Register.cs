using System;
using System.Xml.Linq;

namespace Network.Packets
{
	/// <summary>
	/// Registers a new account with an e-mail (LOGIN) and a password; the server refuses an e-mail already taken.
	/// </summary>
	public class Register : Packet
	{
		public Register(string _Login, string _Password, Action _Success, Action<string> _Error)
			: base(_Success, _Error)
		{
			Params.SetAttributeValue("LOGIN", _Login);
			Params.SetAttributeValue("PASSWORD", _Password);
		}

		public override void ResponseParser(XContainer _Packet)
		{
			IsOK = HeadIsOK(_Packet);
		}
	}
}
