/// <summary>
/// A message the server sends to every player.
/// </summary>
public class BroadcastEventArgs : ServerEventArgs
{
	public BroadcastEventArgs(bool _Replay, string _Message) : base(_Replay)
	{
		Message = _Message;
	}

	public string Message { get; private set; }
}
