/// <summary>
/// Base of the dialogs: what a dialog does while its holder view is hidden, and the full-screen modal flag.
/// </summary>
public class UIDialog : UINode
{
	/// <summary>The dialog covers the whole screen: nothing below gets touches and a touch outside its content closes it.</summary>
	public const bool FullScreenModal = true;

	public enum BehaviourType
	{
		/// <summary>The dialog stays shown whatever its holder does.</summary>
		Nothing,
		/// <summary>The dialog is hidden while its holder view is hidden.</summary>
		HideIfHidden,
	}
}
