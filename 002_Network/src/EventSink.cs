/// <summary>
/// The program's events: each notification is raised through its Invoke method and reaches every handler added
/// to its event.
/// </summary>
public static class EventSink
{
	public static event System.Action<ChatMessageEventArgs> ChatMessage;
	public static void InvokeChatMessage(ChatMessageEventArgs _Args) { if (ChatMessage != null) ChatMessage(_Args); }

	public static event System.Action<CollectionUpdatedEventArgs> CollectionUpdated;
	public static void InvokeCollectionUpdated(CollectionUpdatedEventArgs _Args) { if (CollectionUpdated != null) CollectionUpdated(_Args); }

	public static event System.Action<GameGiftReceivedEventArgs> GameGiftReceived;
	public static void InvokeGameGiftReceived(GameGiftReceivedEventArgs _Args) { if (GameGiftReceived != null) GameGiftReceived(_Args); }
}
