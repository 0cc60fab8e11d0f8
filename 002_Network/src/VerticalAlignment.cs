/// <summary>
/// Where nodes are placed down an area.
/// </summary>
public enum VerticalAlignment
{
	Up,
	Center,
	Down
}
