/// <summary>
/// A message from the server to the account, maybe a warning.
/// </summary>
public class ServerMessageEventArgs : ServerEventArgs
{
	public ServerMessageEventArgs(bool _Replay, string _Title, string _Message, bool _Warning) : base(_Replay)
	{
		Title = _Title;
		Message = _Message;
		Warning = _Warning;
	}

	public string Title { get; private set; }
	public string Message { get; private set; }
	public bool Warning { get; private set; }
}
