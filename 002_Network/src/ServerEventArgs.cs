/// <summary>
/// An event the server tells the account about, live or replayed from the server's history.
/// </summary>
public abstract class ServerEventArgs : EventArgs
{
	protected ServerEventArgs()
	{
	}

	protected ServerEventArgs(bool _Replay)
	{
		Replay = _Replay;
	}

	/// <summary>
	/// True when the event comes from the history rather than as it happens.
	/// </summary>
	public bool Replay { get; set; }

	public virtual ServerEventType Type
	{
		get { return ServerEventType.NotLoggable; }
	}
}
