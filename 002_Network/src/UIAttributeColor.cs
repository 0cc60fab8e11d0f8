using UnityEngine;

/// <summary>
/// Node attribute: a colour the node and its children are tinted with as a whole (on top of their own colours).
/// </summary>
public class UIAttributeColor
{
	public UINode Node { get; private set; }
	public Color Value { get; set; }

	public float Alpha
	{
		get { return Value.a; }
		set { Value = new Color(Value.r, Value.g, Value.b, value); }
	}

	public UIAttributeColor(UINode _Node)
	{
		Node	= _Node;
		Value	= Color.white;
	}
}
