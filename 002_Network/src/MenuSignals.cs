/// <summary>
/// The screen of the player's signals (messages and requests) in the main menu.
/// </summary>
public class MenuSignals : MultiviewNode
{
	/// <summary>
	/// Removes the screen, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuSignals>();
	}
}
