/// <summary>
/// Moves between the menu screens.
/// </summary>
public static class MenuUtils
{
	/// <summary>
	/// Detaches every view, attaches a new view of type T in the slot and shows it.
	/// </summary>
	public static T DetachAllAndAttachNew<T>(MultiviewSlot _Slot) where T : MultiviewNode
	{
		MultiviewManager.instance.DetachAllViews();
		T view = MultiviewManager.instance.AttachView<T>(_Slot);
		MultiviewManager.instance.SwitchToView(_Slot);
		return view;
	}
}
