/// <summary>
/// The help screen of the main menu.
/// </summary>
public class MenuHelp : MultiviewNode
{
	/// <summary>
	/// Removes the screen, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuHelp>();
	}
}
