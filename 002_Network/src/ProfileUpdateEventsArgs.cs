/// <summary>
/// The account's profile changed.
/// </summary>
public class ProfileUpdateEventsArgs : EventArgs
{
	public ProfileUpdateEventsArgs(PlayerInfo _Player)
	{
		Player = _Player;
	}

	public PlayerInfo Player { get; private set; }
}
