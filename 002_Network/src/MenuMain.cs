/// <summary>
/// The main menu view (the lobby the player returns to from a table).
/// </summary>
public class MenuMain : MultiviewNode
{
	/// <summary>
	/// Shows the main menu in the slot shown, attaching it there when the slot holds another view or none.
	/// </summary>
	public static MenuMain Instantiate()
	{
		MultiviewSlot slot = MultiviewManager.instance.CurrentSlot;
		MenuMain view = MultiviewManager.instance.GetViewInSlot(slot) as MenuMain;
		if (view == null)
			view = MultiviewManager.instance.AttachView<MenuMain>(slot);
		MultiviewManager.instance.SwitchToView(slot);
		return view;
	}

	/// <summary>
	/// Removes the main menu, detaching it from its slot.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuMain>();
	}
}
