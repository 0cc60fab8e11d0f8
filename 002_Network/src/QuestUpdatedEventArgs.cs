/// <summary>
/// A quest's progress changed.
/// </summary>
public class QuestUpdatedEventArgs : ServerEventArgs
{
	public QuestUpdatedEventArgs(bool _Replay, QuestInfo _Quest) : base(_Replay)
	{
		Quest = _Quest;
	}

	public QuestInfo Quest { get; private set; }
}
