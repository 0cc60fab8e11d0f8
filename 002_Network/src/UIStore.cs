/// <summary>
/// The store screen's content.
/// </summary>
public class UIStore : UINode
{
	/// <summary>
	/// The store's pages.
	/// </summary>
	public enum PageType
	{
		Chips,
		Gold,
	}
}
