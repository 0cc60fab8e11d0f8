using System;

/// <summary>
/// One stay at a table: the table, whether the account only watches, and the choices made there.
/// </summary>
public class Session
{
	#region Variables
	private bool m_Spectate;
	#endregion

	public Session(TableInfo _Table, bool _Spectate, Action _Return)
	{
		Table = _Table;
		m_Spectate = _Spectate;
		Return = _Return;
		Tournament = _Table is PokerTournamentTableInfo;
	}

	#region Properties
	/// <summary>Raised with the new value when the account starts or stops only watching.</summary>
	public event Action<bool> SpectateChanged;

	public TableInfo Table { get; set; }

	/// <summary>Where the player goes when leaving the table; null for the main menu.</summary>
	public Action Return { get; private set; }

	public bool Tournament { get; private set; }

	public bool AutoRebuyEnabled { get; set; }

	/// <summary>A hand is being played.</summary>
	public bool GameInProcess { get; set; }

	public bool Spectate
	{
		get { return m_Spectate; }
		set
		{
			if (m_Spectate == value)
				return;
			m_Spectate = value;
			if (SpectateChanged != null)
				SpectateChanged(value);
		}
	}
	#endregion
}
