/// <summary>
/// A game action shown in a table's chat history (a bet, a fold...).
/// </summary>
public class ChatAction : ChatEntity
{
}
