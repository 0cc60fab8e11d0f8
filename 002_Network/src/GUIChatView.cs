/// <summary>
/// A view showing chat lines at a table.
/// </summary>
public class GUIChatView : UINode
{
}
