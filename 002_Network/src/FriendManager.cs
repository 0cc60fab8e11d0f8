using System;

/// <summary>
/// The account's dealings with its friends.
/// </summary>
public class FriendManager
{
	#region Variables
	public static FriendManager instance { get; } = new FriendManager();
	#endregion

	/// <summary>
	/// Invites the player to a table the account plays at; _Success or _Error runs on the server's answer.
	/// </summary>
	public void InviteToTable(PlayerInfo _Player, Table _Table, Action _Success, Action<string> _Error)
	{
		GameClient.instance.Send(new Network.Packets.Invite(_Player.ID, _Table.Session.Table.ID, _Packet =>
		{
			if (_Success != null)
				_Success();
		}, _Error));
	}
}
