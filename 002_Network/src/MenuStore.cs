using UnityEngine;

/// <summary>
/// The store screen, shown over the views at a page.
/// </summary>
public class MenuStore : UINode
{
	#region Variables
	private static MenuStore s_Instance;
	#endregion

	/// <summary>The page shown.</summary>
	public UIStore.PageType Page { get; private set; }

	/// <summary>
	/// Opens the store at the page (or turns the open one to it).
	/// </summary>
	public static MenuStore Instantiate(UIStore.PageType _Page)
	{
		if (s_Instance == null)
		{
			s_Instance = UITools.CreateObject<MenuStore>(null, "MenuStore");
			UIRender.RegisterGroup(s_Instance, UICamera.viewPort, UIPriority.Dialog);
			s_Instance.Create(UICamera.viewPort);
		}
		s_Instance.Page = _Page;
		return s_Instance;
	}
}
