/// <summary>
/// Carries the card array of a table's collection update as a game event; Clone builds a copy that
/// shares the same array reference, and Invoke passes it to EventSink.
/// </summary>
public class CollectionUpdatedEventArgs : GameEventArgs
{
	public CollectionUpdatedEventArgs(ulong _TableID, CardInfo[] _Cards) : base(_TableID)
	{
		this.Cards = _Cards;
	}

	public CollectionUpdatedEventArgs(CollectionUpdatedEventArgs _Original) : base(_Original)
	{
		this.Cards = _Original.Cards;
	}

	public CardInfo[] Cards { get; private set; }

	public override GameEventArgs Clone()
	{
		return new CollectionUpdatedEventArgs(this);
	}

	public override void Invoke()
	{
		EventSink.InvokeCollectionUpdated(this);
	}
}
