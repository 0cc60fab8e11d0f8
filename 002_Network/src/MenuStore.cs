using System.Collections;
using UnityEngine;

/// <summary>
/// The store screen, shown over the views at a page, for the account or for a gift.
/// </summary>
public class MenuStore : UINode
{
	#region Variables
	private static MenuStore s_Instance;
	#endregion

	#region Properties
	/// <summary>The page shown.</summary>
	public UIStore.PageType Page { get; private set; }

	/// <summary>The player the purchase is a gift for, null for the account.</summary>
	public PlayerInfo GiftTo { get; private set; }
	#endregion

	/// <summary>
	/// Opens the store at the page (or turns the open one to it).
	/// </summary>
	public static MenuStore Instantiate(UIStore.PageType _Page)
	{
		return Instantiate(_Page, null);
	}

	/// <summary>
	/// Opens the store at the page (the store offers no items here for _Select to pick from).
	/// </summary>
	public static MenuStore Instantiate(UIStore.PageType _Page, StoreItem.Select _Select)
	{
		return Instantiate(_Page, _Select, null, false);
	}

	/// <summary>
	/// Opens the store at the page, the purchase a gift for the player when one is given (null: for the
	/// account); an animated store fades in.
	/// </summary>
	public static MenuStore Instantiate(UIStore.PageType _Page, StoreItem.Select _Select, PlayerInfo _Player, bool _Animated)
	{
		if (s_Instance == null)
		{
			s_Instance = UITools.CreateObject<MenuStore>(null, "MenuStore");
			UIRender.RegisterGroup(s_Instance, UICamera.viewPort, UIPriority.Dialog);
			s_Instance.Create(UICamera.viewPort);
		}
		s_Instance.Page = _Page;
		s_Instance.GiftTo = _Player;
		if (_Animated)
			s_Instance.StartCoroutine(s_Instance.FadeIn());
		return s_Instance;
	}

	private IEnumerator FadeIn()
	{
		for (float t = 0f; t < 0.2f; t += Time.deltaTime)
		{
			Alpha = t / 0.2f;
			yield return null;
		}
		Alpha = 1f;
	}

	/// <summary>
	/// Removes the store.
	/// </summary>
	public static void DestroyInstance()
	{
		if (s_Instance != null)
			s_Instance.Remove();
		s_Instance = null;
	}
}

