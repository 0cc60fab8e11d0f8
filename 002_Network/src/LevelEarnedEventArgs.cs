/// <summary>
/// The account reached a new level.
/// </summary>
public class LevelEarnedEventArgs : ServerEventArgs
{
	public LevelEarnedEventArgs(bool _Replay, int _Level) : base(_Replay)
	{
		Level = _Level;
	}

	public int Level { get; private set; }
}
