using UnityEngine;

/// <summary>
/// Creation of UI nodes.
/// </summary>
public static class UITools
{
	/// <summary>
	/// Creates a GameObject named _ID with the node component under the parent node (appended on top of its
	/// siblings, or put below them); a node without a parent is a render group of its own.
	/// </summary>
	public static T CreateObject<T>(UINode _Parent, string _ID, bool _Append = true) where T : UINode
	{
		GameObject go = new GameObject(_ID);
		if (_Parent != null)
		{
			go.transform.SetParent(_Parent.transform);
			if (!_Append)
				go.transform.SetAsFirstSibling();
		}
		T node = go.AddComponent<T>();
		if (_Parent == null && !UIRender.HasGroup(node))
			UIRender.RegisterGroup(node, node.Rect, UIPriority.Default);
		return node;
	}
}
