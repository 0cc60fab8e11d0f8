using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The UI root: keeps the render groups (root nodes by priority), the default skin, the control that holds the
/// touch (HotControl) and the focused view, and each frame turns the engine's Input into UIEvents dispatched to
/// the topmost node under the touch that supports them (keys and typed text go to the focused node first).
/// </summary>
public class UIRender : MonoBehaviour
{
	#region Variables
	private const string						DEFAULT_SKIN = "Skins/Default";
	private static UIRender						s_Instance;
	private static UISkin						s_DefaultSkin;
	private static readonly List<Group>			s_Groups = new List<Group>();
	private static int							s_GroupOrder;
	private static UINode						s_Captured;
	private static Vector2						s_LastTouch;

	private class Group
	{
		public UINode		Node;
		public UIPriority	Priority;
		public int			Order;
	}
	#endregion

	#region Properties
	/// <summary>The UI root object, created on first use.</summary>
	public static UIRender instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("UIRender");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<UIRender>();
			}
			return s_Instance;
		}
	}

	/// <summary>UniqueID of the node that owns the current touch (0: none).</summary>
	public static int HotControl { get; set; }

	/// <summary>UniqueID of the node that gets keys and typed text first (0: none).</summary>
	public static int FocusControl { get; set; }
	#endregion

	#region Skins
	/// <summary>
	/// A style of the default skin; a missing one is reported and given as an empty style.
	/// </summary>
	public static UIStyle GetStyle(string _Name)
	{
		if (s_DefaultSkin == null)
			s_DefaultSkin = Resources.Load<UISkin>(DEFAULT_SKIN);
		UIStyle style = s_DefaultSkin == null ? null : s_DefaultSkin.GetStyle(_Name);
		if (style == null)
		{
			Print.LogWarning("UIRender: no style " + _Name + " in the default skin");
			style = new UIStyle() { Name = _Name };
		}
		return style;
	}

	/// <summary>
	/// Checks that a loaded skin has styles; reports the ones without a name.
	/// </summary>
	public static bool ValidateSkin(UISkin _Skin)
	{
		if (_Skin == null || _Skin.Styles == null || _Skin.Styles.Length == 0)
		{
			Print.LogError("UIRender: skin is empty: " + (_Skin == null ? "null" : _Skin.name));
			return false;
		}
		bool valid = true;
		foreach (UIStyle style in _Skin.Styles.Where(s => string.IsNullOrEmpty(s.Name)))
		{
			Print.LogError("UIRender: a style without a name in skin " + _Skin.name);
			valid = false;
		}
		return valid;
	}
	#endregion

	#region Groups
	public static void RegisterGroup(UINode _Node, Rect _Rect, UIPriority _Priority)
	{
		UIRender root = instance;
		Group group = s_Groups.FirstOrDefault(g => g.Node == _Node);
		if (group == null)
		{
			group = new Group() { Node = _Node };
			s_Groups.Add(group);
		}
		group.Priority	= _Priority;
		group.Order		= ++s_GroupOrder;
		_Node.Rect		= _Rect;
	}

	public static void UnregisterGroup(UINode _Node)
	{
		s_Groups.RemoveAll(g => ReferenceEquals(g.Node, _Node));
	}

	public static bool HasGroup(UINode _Node)
	{
		return s_Groups.Any(g => ReferenceEquals(g.Node, _Node));
	}
	#endregion

	#region Dispatch
	private void Update()
	{
		Vector2 touch = UICamera.ScreenToUI(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
			Dispatch(new UIEvent(UIEventType.TouchDown, touch));
		else if (Input.GetMouseButton(0) && touch != s_LastTouch)
			Dispatch(new UIEvent(UIEventType.TouchMove, touch));
		if (Input.GetMouseButtonUp(0))
			Dispatch(new UIEvent(UIEventType.TouchUp, touch));
		s_LastTouch = touch;

		foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
		{
			if (key != KeyCode.None && Input.GetKeyDown(key))
				Dispatch(new UIEvent(UIEventType.Input, touch, key));
		}
		if (!string.IsNullOrEmpty(Input.inputString))
			Dispatch(new UIEvent(UIEventType.Input, touch, KeyCode.None, Input.inputString));
	}

	/// <summary>
	/// Hands the event to the node holding the touch, or the focused node for input, then to the groups from the
	/// topmost down until a node uses it.
	/// </summary>
	private static void Dispatch(UIEvent _Event)
	{
		UINode first = _Event.Type == UIEventType.Input ? FindNode(FocusControl) : s_Captured;
		if (first != null && first.isActiveAndEnabled && (first.CachedSupportEvents & _Event.Type) != 0)
			first.OnProcessEvent(_Event);

		if (!_Event.Used && _Event.Type != UIEventType.TouchUp)
		{
			foreach (Group group in s_Groups.Where(g => g.Node != null && g.Node.transform.parent == null).OrderByDescending(g => g.Priority).ThenByDescending(g => g.Order).ToList())
			{
				if (DispatchNode(group.Node, _Event))
					break;
			}
		}
		if (_Event.Type == UIEventType.TouchUp)
			s_Captured = null;
	}

	private static bool DispatchNode(UINode _Node, UIEvent _Event)
	{
		if (_Node == null || !_Node.isActiveAndEnabled)
			return false;
		bool touch = _Event.Type != UIEventType.Input;
		if (touch && _Node.HasAttribute(UIAttributeClipping.ID) && !_Node.RectInWCS.Contains(_Event.Position))
			return false;

		List<UINode> children = _Node.GetChilds();
		for (int i = children.Count - 1; i >= 0; i--)
		{
			if (DispatchNode(children[i], _Event))
				return true;
		}

		if (_Node.IgnoreEvents || (_Node.CachedSupportEvents & _Event.Type) == 0)
			return false;
		if (touch && !_Node.RectInWCS.Contains(_Event.Position))
			return false;

		_Node.OnProcessEvent(_Event);
		if (_Event.Used && _Event.Type == UIEventType.TouchDown)
			s_Captured = _Node;
		return _Event.Used;
	}

	private static UINode FindNode(int _UniqueID)
	{
		if (_UniqueID == 0)
			return null;
		return s_Groups.Where(g => g.Node != null).SelectMany(g => g.Node.GetComponentsInChildren<UINode>()).FirstOrDefault(n => n.UniqueID == _UniqueID);
	}
	#endregion
}
