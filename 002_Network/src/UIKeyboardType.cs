/// <summary>
/// The device keyboard a text field asks for.
/// </summary>
public enum UIKeyboardType
{
	Default,
	Email,
	Password,
}
