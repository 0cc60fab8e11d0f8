/// <summary>
/// A view that MultiviewManager attaches to one of its slots (a screen, a table).
/// </summary>
public class MultiviewNode : UINode
{
	/// <summary>The slot the view is attached to (INVALID while detached).</summary>
	public MultiviewSlot Slot { get; private set; } = MultiviewSlot.INVALID;

	/// <summary>
	/// Called when the manager attaches the view to the slot, under the slot's group node.
	/// </summary>
	public virtual void OnAttachView(MultiviewSlot _Slot, UINode _Group)
	{
		Slot = _Slot;
	}

	/// <summary>
	/// Called when the manager detaches the view from its slot.
	/// </summary>
	public virtual void OnDetachView()
	{
		Slot = MultiviewSlot.INVALID;
	}
}
