/// <summary>
/// Animates gifts flying between players at a table.
/// </summary>
public class GUIGiftAnimator : UINode
{
}
