/// <summary>
/// The player's profile screen of the main menu.
/// </summary>
public class MenuProfile : MultiviewNode
{
	/// <summary>
	/// Removes the screen, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuProfile>();
	}
}
