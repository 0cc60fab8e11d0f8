/// <summary>
/// Node attribute: children are cut to the node's rect (drawing and touches).
/// </summary>
public static class UIAttributeClipping
{
	public const int ID = 1;
}
