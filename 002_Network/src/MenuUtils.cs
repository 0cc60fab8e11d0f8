using UnityEngine;

/// <summary>
/// Moves between the menu screens.
/// </summary>
public static class MenuUtils
{
	private const string EXIT_DIALOG_ID = "EXIT_APP";

	/// <summary>
	/// Asks whether to leave the program; yes quits it.
	/// </summary>
	public static void TryExitFromApp()
	{
		UIDialogText.Instantiate(EXIT_DIALOG_ID, Language.Get("DIALOG_EXIT_TITLE"), Language.Get("DIALOG_EXIT_TEXT"), new UIContentButton[]
		{
			new UIContentButton() { Text = Language.Get("DIALOG_QUIT_NO"), HotKey = KeyCode.Escape },
			new UIContentButton() { Text = Language.Get("DIALOG_QUIT_YES"), Type = UIContentButton.ButtonType.Positive, Delegate = GameManager.ApplicationQuit, HotKey = KeyCode.Return },
		});
	}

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

	/// <summary>
	/// Removes the node of type T when there is one; a view is first detached from its slot.
	/// </summary>
	public static void DestroyInstance<T>() where T : UINode
	{
		T node = Object.FindObjectOfType<T>();
		if (node == null)
			return;
		MultiviewNode view = node as MultiviewNode;
		if (view != null && view.Slot != MultiviewSlot.INVALID)
			MultiviewManager.instance.DetachViewFromSlot(view.Slot);
		node.Remove();
	}
}
