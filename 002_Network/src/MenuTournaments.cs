/// <summary>
/// The tournaments screen of the main menu.
/// </summary>
public class MenuTournaments : MultiviewNode
{
	/// <summary>
	/// Removes the screen, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuTournaments>();
	}
}
