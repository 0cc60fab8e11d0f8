/// <summary>
/// The lobby screen: the tables of a game to choose from.
/// </summary>
public class MenuLobby : MultiviewNode
{
	/// <summary>
	/// Removes the screen, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuLobby>();
	}
}
