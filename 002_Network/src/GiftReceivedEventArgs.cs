/// <summary>
/// A gift arrived for the account.
/// </summary>
public class GiftReceivedEventArgs : ServerEventArgs
{
	/// <summary>
	/// Keeps the gift's type, the sender's ID, nick and avatar, and the Bonus flag; unlike
	/// GiftOfferEventArgs it carries no offer ID.
	/// </summary>
	public GiftReceivedEventArgs(bool _Replay, string _TypeID, ulong _FromID, string _FromNick, string _Avatar, bool _Bonus) : base(_Replay)
	{
		TypeID = _TypeID;
		FromID = _FromID;
		FromNick = _FromNick;
		Avatar = _Avatar;
		Bonus = _Bonus;
	}

	public string TypeID { get; private set; }
	public ulong FromID { get; private set; }
	public string FromNick { get; private set; }
	public string Avatar { get; private set; }
	public bool Bonus { get; private set; }
}
