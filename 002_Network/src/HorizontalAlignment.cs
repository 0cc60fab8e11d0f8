/// <summary>
/// Where nodes are placed across an area.
/// </summary>
public enum HorizontalAlignment
{
	Left,
	Center,
	Right
}
