/// <summary>
/// A player's portrait view at a table.
/// </summary>
public class GUIPlayerViewPortrait : UINode
{
	public const float DEFAULT_WIDTH = 140f;
	public const float DEFAULT_HEIGHT = 180f;
}
