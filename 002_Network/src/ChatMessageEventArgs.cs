/// <summary>
/// Carries a table's chat text as a game event; Clone copies it through the copy constructor, and
/// Invoke hands it to EventSink's chat-message dispatch.
/// </summary>
public class ChatMessageEventArgs : GameEventArgs
{
	public ChatMessageEventArgs(ulong _TableID, ChatText _Text) : base(_TableID)
	{
		this.Text = _Text;
	}

	public ChatMessageEventArgs(ChatMessageEventArgs _Original) : base(_Original)
	{
		this.Text = _Original.Text;
	}

	public ChatText Text { get; private set; }

	public override GameEventArgs Clone()
	{
		return new ChatMessageEventArgs(this);
	}

	public override void Invoke()
	{
		EventSink.InvokeChatMessage(this);
	}
}
