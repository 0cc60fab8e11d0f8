/// <summary>
/// Null checks on nodes that also work on a null reference and on a destroyed node.
/// </summary>
public static class ExtensionUINode
{
	public static bool IsNULL(this UINode _Node)
	{
		return _Node == null;
	}

	public static bool IsNotNULL(this UINode _Node)
	{
		return _Node != null;
	}
}
