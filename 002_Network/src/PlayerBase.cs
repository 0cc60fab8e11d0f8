using UnityEngine;

/// <summary>
/// A player seated at a table: the player's view at the seat.
/// </summary>
public class PlayerBase : UINode
{
	#region Variables
	private Table m_Table;
	#endregion

	/// <summary>
	/// Creates the player's view at the place, under the table's root for player views.
	/// </summary>
	public static PlayerBase Create(Table _Table, PlayerInfo _Info, int _PlaceIndex)
	{
		PlayerBase player = UITools.CreateObject<PlayerBase>(_Table.UIRootForPlayerChat, "player_" + _PlaceIndex);
		player.m_Table = _Table;
		player.Info = _Info;
		player.PlaceIndex = _PlaceIndex;
		Rect rect = new Rect();
		if (_Table.GetRectForPlayer(player, ref rect))
			player.Create(rect);
		return player;
	}

	#region Properties
	public PlayerInfo Info { get; private set; }

	/// <summary>The seat, -1 when not seated.</summary>
	public int PlaceIndex { get; set; }

	/// <summary>The player is leaving the table.</summary>
	public bool Leave { get; set; }

	/// <summary>The account muted the player's chat at this table.</summary>
	public bool Muted
	{
		get { return m_Table != null && m_Table.IsPlayerMuted(Info.ID); }
	}
	#endregion
}
