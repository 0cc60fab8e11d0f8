using System;

namespace Network.Packets
{
	/// <summary>
	/// Lets the server pick a table of the game with a free seat the balance can buy in at, and seats the account there.
	/// </summary>
	public class PlayNow : DeskPacket
	{
		public PlayNow(GameID _GameID, Action<DeskPacket> _Success, Action<string> _Error)
			: base(0, _Success, _Error)
		{
			Params.SetAttributeValue("GID", (int)_GameID);
		}
	}
}
