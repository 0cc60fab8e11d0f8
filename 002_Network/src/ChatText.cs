/// <summary>
/// One chat line at a table: who wrote it and what.
/// </summary>
public class ChatText : ChatEntity
{
	public ulong PlayerID;
	public string Nick;
	public string Text;
}
