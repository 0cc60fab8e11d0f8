/// <summary>
/// The chat balloon over a player at a table.
/// </summary>
public class GUIPlayerChatView : UINode
{
	/// <summary>
	/// Which side of the player the balloon points from.
	/// </summary>
	public enum BaloonStyle
	{
		Left,
		Right,
	}
}
