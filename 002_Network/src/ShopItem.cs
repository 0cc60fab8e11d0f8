using System.Xml.Linq;

/// <summary>
/// An item of the shop: its class, its icon, and whether it is a property (kept) or a gift (given).
/// </summary>
public class ShopItem
{
	public ShopItem(int _ClassID, XElement _Item)
	{
		ClassID = _ClassID;
		Icon = _Item.GetStrAttr("ICON");
		IsProperty = _Item.GetBoolAttr("PROPERTY", false);
	}

	public int ClassID { get; private set; }
	public string Icon { get; private set; }
	public bool IsProperty { get; private set; }
}
