using LinqTools;

/// <summary>
/// Represents push notifications settings
/// </summary>
public class PushSettings {
    /// <summary>
    /// Receive Daily Bonus notifications
    /// </summary>
    public bool ReceiveDailyBonus { get; set;}

    /// <summary>
    /// Receive friends activity notifications
    /// </summary>
    public bool ReceiveFriendsActivity { get; set;}

    /// <summary>
    /// Receive gifts notifications
    /// </summary>
    public bool ReceiveGifts { get; set;}

    /// <summary>
    /// Receive friends invites recieving notifications
    /// </summary>
    public bool ReceiveInvites { get; set;}

    /// <summary>
    /// Receive messages notifications
    /// </summary>
    public bool ReceiveMessages { get; set;}
}
