/// <summary>
/// The panel of quick game actions at a table.
/// </summary>
public class UIFastActionsPanel : UINode
{
}
