/// <summary>
/// The friends screen of the main menu.
/// </summary>
public class MenuFriends : MultiviewNode
{
	/// <summary>
	/// Removes the screen, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuFriends>();
	}
}
