/// <summary>
/// An entry of a table's chat history.
/// </summary>
public abstract class ChatEntity
{
}
