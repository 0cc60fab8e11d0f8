/// <summary>
/// The store screen, shown over the views.
/// </summary>
public class MenuStore : UINode
{
	/// <summary>
	/// Removes the store.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<MenuStore>();
	}
}
