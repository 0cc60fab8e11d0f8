/// <summary>
/// Look of a dialog's content page.
/// </summary>
public enum UIContentStyle
{
	Modal,
}
