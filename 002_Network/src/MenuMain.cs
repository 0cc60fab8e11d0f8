/// <summary>
/// The main menu view (the lobby the player returns to from a table).
/// </summary>
public class MenuMain : MultiviewNode
{
	/// <summary>
	/// Shows the main menu in the slot shown, attaching it there when the slot holds another view or none.
	/// </summary>
	public static void Instantiate()
	{
		MultiviewSlot slot = MultiviewManager.instance.CurrentSlot;
		if (!(MultiviewManager.instance.GetViewInSlot(slot) is MenuMain))
			MultiviewManager.instance.AttachView<MenuMain>(slot);
		MultiviewManager.instance.SwitchToView(slot);
	}

	/// <summary>
	/// Removes the main menu, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuMain>();
	}
}
