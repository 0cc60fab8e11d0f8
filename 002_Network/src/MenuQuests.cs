/// <summary>
/// The daily quests screen of the main menu.
/// </summary>
public class MenuQuests : MultiviewNode
{
	/// <summary>
	/// Removes the screen, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuQuests>();
	}
}
