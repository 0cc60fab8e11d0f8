/// <summary>
/// The settings screen of the main menu.
/// </summary>
public class MenuSettings : MultiviewNode
{
	/// <summary>
	/// Removes the screen, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuSettings>();
	}
}
