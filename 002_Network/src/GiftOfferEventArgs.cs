/// <summary>
/// A player offers the account a gift.
/// </summary>
public class GiftOfferEventArgs : ServerEventArgs
{
	/// <summary>
	/// Keeps the offer's ID, the gift's type and the sender's ID, nick and avatar; only the replay
	/// flag goes to ServerEventArgs.
	/// </summary>
	public GiftOfferEventArgs(bool _Replay, ulong _OfferID, string _TypeID, ulong _FromID, string _FromNick, string _FromAvatar) : base(_Replay)
	{
		OfferID = _OfferID;
		TypeID = _TypeID;
		FromID = _FromID;
		FromNick = _FromNick;
		FromAvatar = _FromAvatar;
	}

	/// <summary>
	/// Private setters mean these values stay as the constructor left them.
	/// </summary>
	public ulong OfferID { get; private set; }
	public string TypeID { get; private set; }
	public ulong FromID { get; private set; }
	public string FromNick { get; private set; }
	public string FromAvatar { get; private set; }
}
