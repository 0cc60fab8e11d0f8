using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A UI node: a component on its own GameObject whose transform holds its offset in the parent node. Its rect is
/// known in the parent's coordinates (<see cref="Rect"/>), in its own local coordinates (<see cref="RectInLCS"/>,
/// origin at the node) and on the screen (<see cref="RectInWCS"/>). Children are the nodes under its transform.
/// UIRender hands it the events it supports (<see cref="SupportEvents"/>) in <see cref="OnProcessEvent"/>.
/// </summary>
public class UINode : MonoBehaviour
{
	#region Variables
	private static int				s_NextID;
	private Vector2					m_Size;
	private Color					m_Color = Color.white;
	private readonly HashSet<int>	m_Attributes = new HashSet<int>();
	private UIEventType?			m_SupportEvents;
	#endregion

	#region Properties
	/// <summary>Unique id of the node (HotControl and focus owners).</summary>
	public int UniqueID { get; private set; }

	/// <summary>A node that ignores events never gets them; its children still do.</summary>
	public bool IgnoreEvents { get; set; }

	/// <summary>Offset of the node in its parent's coordinates.</summary>
	public Vector2 Offset
	{
		get { return transform.localPosition; }
		set { transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z); }
	}

	/// <summary>The node's rect in its parent's coordinates.</summary>
	public Rect Rect
	{
		get { return new Rect(Offset, m_Size); }
		set { Offset = value.position; m_Size = value.size; }
	}

	/// <summary>The node's rect in its own coordinates; setting it moves the origin by the rect's position.</summary>
	public Rect RectInLCS
	{
		get { return new Rect(Vector2.zero, m_Size); }
		set { Offset = Offset + value.position; m_Size = value.size; }
	}

	/// <summary>The node's rect in screen (UI) coordinates.</summary>
	public Rect RectInWCS
	{
		get { return new Rect(transform.position, m_Size); }
		set { transform.position = new Vector3(value.x, value.y, transform.position.z); m_Size = value.size; }
	}

	/// <summary>Colour the node is tinted with (its alpha is the node's opacity).</summary>
	public Color Color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	public float Alpha
	{
		get { return m_Color.a; }
		set { m_Color.a = value; }
	}

	public bool IsActiveSelf
	{
		get { return gameObject.activeSelf; }
	}

	/// <summary>Events this node takes; subclasses add theirs to the base value.</summary>
	public virtual UIEventType SupportEvents
	{
		get { return UIEventType.Invalid; }
	}

	/// <summary>The supported events as last computed (see <see cref="InvalidateSupportEvents"/>).</summary>
	public UIEventType CachedSupportEvents
	{
		get
		{
			if (!m_SupportEvents.HasValue)
				m_SupportEvents = SupportEvents;
			return m_SupportEvents.Value;
		}
	}
	#endregion

	#region Creation
	public static UINode Create(UINode _Parent, string _ID)
	{
		return Create(_Parent, _ID, new Rect());
	}

	public static UINode Create(UINode _Parent, string _ID, Rect _Rect, bool Append = true)
	{
		UINode node = UITools.CreateObject<UINode>(_Parent, _ID, Append);
		node.Create(_Rect);
		return node;
	}

	public static T Create<T>(UINode _Parent, string _ID, Rect _Rect) where T : UINode
	{
		T node = UITools.CreateObject<T>(_Parent, _ID);
		node.Create(_Rect);
		return node;
	}

	public void Create(Rect _Rect)
	{
		Rect = _Rect;
	}
	#endregion

	#region Lifecycle
	private void Awake()
	{
		UniqueID = ++s_NextID;
		DoAwake();
	}

	private void OnDisable()
	{
		DoDisable();
	}

	private void OnDestroy()
	{
		DoDestroy();
	}

	protected virtual void DoAwake()
	{
	}

	protected virtual void DoDisable()
	{
	}

	protected virtual void DoDestroy()
	{
		if (UIRender.HotControl == UniqueID)
			UIRender.HotControl = 0;
		UIRender.UnregisterGroup(this);
	}

	/// <summary>
	/// Removes the node with its children.
	/// </summary>
	public void Remove()
	{
		UIRender.UnregisterGroup(this);
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
	#endregion

	#region Children
	public List<UINode> GetChilds()
	{
		List<UINode> result = new List<UINode>();
		foreach (Transform child in transform)
		{
			UINode node = child.GetComponent<UINode>();
			if (node != null)
				result.Add(node);
		}
		return result;
	}

	public void RemoveAllNodes()
	{
		foreach (UINode child in GetChilds())
			child.Remove();
	}

	/// <summary>
	/// Fits the node's rect to the bounds of its children, keeping the children where they are on screen.
	/// </summary>
	public void ApplyBoundChildRectToSelf()
	{
		List<UINode> children = GetChilds();
		if (children.Count == 0)
			return;
		Rect bounds = children[0].Rect;
		foreach (UINode child in children)
			bounds = Rect.MinMaxRect(Mathf.Min(bounds.xMin, child.Rect.xMin), Mathf.Min(bounds.yMin, child.Rect.yMin), Mathf.Max(bounds.xMax, child.Rect.xMax), Mathf.Max(bounds.yMax, child.Rect.yMax));
		foreach (UINode child in children)
			child.Offset = child.Offset - bounds.position;
		Rect = new Rect(Offset + bounds.position, bounds.size);
	}
	#endregion

	#region Attributes and look
	public void EnableAttribute(int _ID, bool _Enable)
	{
		if (_Enable)
			m_Attributes.Add(_ID);
		else
			m_Attributes.Remove(_ID);
	}

	/// <summary>
	/// Tints the node with its children as a whole by the attribute's colour.
	/// </summary>
	public void EnableAttribute(UIAttributeColor _Attribute)
	{
		ColorAttribute = _Attribute;
	}

	public UIAttributeColor ColorAttribute { get; private set; }

	public bool HasAttribute(int _ID)
	{
		return m_Attributes.Contains(_ID);
	}

	public void SetAlpha(float _Alpha)
	{
		Alpha = _Alpha;
	}
	#endregion

	#region Events
	/// <summary>
	/// Recomputes the supported events (call when what SupportEvents returns changes).
	/// </summary>
	protected void InvalidateSupportEvents()
	{
		m_SupportEvents = null;
	}

	public virtual void OnProcessEvent(UIEvent _Event)
	{
	}

	/// <summary>
	/// Marks the event used: it goes to no other node.
	/// </summary>
	protected void UseEvent(UIEvent _Event)
	{
		_Event.Used = true;
	}
	#endregion
}
