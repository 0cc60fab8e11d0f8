/// <summary>
/// Places of the views of the multiview screen (up to four tables at once).
/// </summary>
public enum MultiviewSlot
{
	INVALID = -1,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight,
}
