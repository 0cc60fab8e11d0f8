using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The shop's catalogue: its classes and the items in them, read from the Shop data file on first use.
/// </summary>
public class ShopManager
{
	#region Variables
	private const string CATALOGUE = "Shop";
	private readonly Dictionary<string, ShopItem> m_Items = new Dictionary<string, ShopItem>();
	private static ShopManager s_Instance;
	#endregion

	public static ShopManager instance
	{
		get { return s_Instance ?? (s_Instance = new ShopManager()); }
	}

	private ShopManager()
	{
		TextAsset catalogue = Resources.Load<TextAsset>(CATALOGUE);
		if (catalogue == null)
		{
			Print.LogWarning("ShopManager: no shop catalogue");
			return;
		}
		foreach (XElement shopClass in XDocument.Parse(catalogue.text).Root.Elements("CLASS"))
		{
			foreach (XElement item in shopClass.Elements("ITEM"))
			{
				m_Items[item.GetStrAttr("TYPEID")] = new ShopItem(shopClass.GetIntAttr("ID"), item);
			}
		}
	}

	/// <summary>
	/// The item of that type, null when the shop has none.
	/// </summary>
	public ShopItem GetItemByTypeID(string _TypeID)
	{
		ShopItem item;
		return _TypeID != null && m_Items.TryGetValue(_TypeID, out item) ? item : null;
	}
}
