/// <summary>
/// Game event wrapping a table's info, keyed by that table's ID.
/// </summary>
public class PlayNowEventArgs : GameEventArgs
{
	public PlayNowEventArgs(TableInfo _TableInfo)
		: base(_TableInfo.ID)
	{
		TableInfo = _TableInfo;
	}

	public TableInfo TableInfo { get; private set; }
}
