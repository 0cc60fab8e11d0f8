/// <summary>
/// A player seated at a table.
/// </summary>
public class PlayerBase
{
	#region Variables
	private readonly Table m_Table;
	#endregion

	public PlayerBase(Table _Table, PlayerInfo _Info, int _PlaceIndex)
	{
		m_Table = _Table;
		Info = _Info;
		PlaceIndex = _PlaceIndex;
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
