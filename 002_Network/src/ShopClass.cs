/// <summary>
/// A group of the shop (see ShopManager's catalogue).
/// </summary>
public class ShopClass
{
	public ShopClass(int _ID)
	{
		ID = _ID;
	}

	public int ID { get; private set; }
}
