using System.Collections.Generic;

/// <summary>
/// A product of the store: a pack of chips.
/// </summary>
public class StoreItem
{
	/// <summary>
	/// Picks the item the store opens at from its items; null for none.
	/// </summary>
	public delegate StoreItem Select(List<StoreItem> _Items);

	public double Amount;
}
