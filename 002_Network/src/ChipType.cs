/// <summary>
/// The kinds of chips, from the smallest denomination of a chip set to the largest.
/// </summary>
public enum ChipType
{
	White,
	Red,
	Green,
	Black,
	Purple,
	Yellow,
	Blue,
	Orange,
}
