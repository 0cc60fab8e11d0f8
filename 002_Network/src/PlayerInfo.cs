/// <summary>
/// A player's public data
/// </summary>
public class PlayerInfo
{
	public int Level;
}
