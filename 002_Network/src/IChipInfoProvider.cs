/// <summary>
/// The chip set that chip math splits amounts over.
/// </summary>
public interface IChipInfoProvider
{
	/// <summary>
	/// The denominations, smallest first.
	/// </summary>
	long[] ChipCategories();

	long GetChipCostByType(ChipType _Type);

	ChipType GetChipTypeByCost(long _Cost);
}
