/// <summary>
/// Game event carrying a gift id, a sender id and a player id for a table; Invoke dispatches it to
/// EventSink, while Clone is not overridden and so returns null.
/// </summary>
public class GameGiftReceivedEventArgs : GameEventArgs
{
	public GameGiftReceivedEventArgs(ulong _TableID, string _GiftID, ulong _FromID, ulong _PlayerID)
		: base(_TableID)
	{
		GiftID = _GiftID;
		FromID = _FromID;
		PlayerID = _PlayerID;
	}

	public string GiftID { get; private set; }
	public ulong FromID { get; private set; }
	public ulong PlayerID { get; private set; }



	public override void Invoke()
	{
		EventSink.InvokeGameGiftReceived(this);
	}
}
