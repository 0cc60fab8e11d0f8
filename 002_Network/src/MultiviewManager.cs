using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the views of the slots: each slot is a render group over the screen, and one slot is shown at a time
/// (SwitchToView). Attaching a view puts it under its slot's group; detaching tells the view, which goes.
/// </summary>
public class MultiviewManager : MonoBehaviour
{
	#region Variables
	private static MultiviewManager								s_Instance;
	private readonly Dictionary<MultiviewSlot, UINode>			m_Groups = new Dictionary<MultiviewSlot, UINode>();
	private readonly Dictionary<MultiviewSlot, MultiviewNode>	m_Views = new Dictionary<MultiviewSlot, MultiviewNode>();
	#endregion

	#region Properties
	/// <summary>The manager, created on first use.</summary>
	public static MultiviewManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("MultiviewManager");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<MultiviewManager>();
			}
			return s_Instance;
		}
	}

	public static bool HasInstance
	{
		get { return s_Instance != null; }
	}

	/// <summary>The attached views in slot order.</summary>
	public IEnumerable<MultiviewNode> Views
	{
		get { return m_Views.OrderBy(v => v.Key).Select(v => v.Value).Where(v => v != null).ToList(); }
	}

	/// <summary>The slot shown.</summary>
	public MultiviewSlot CurrentSlot { get; private set; }
	#endregion

	#region Views
	/// <summary>
	/// Creates a view of type T in the slot (detaching the one there) and attaches it.
	/// </summary>
	public T AttachView<T>(MultiviewSlot _Slot) where T : MultiviewNode
	{
		DetachViewFromSlot(_Slot);
		T view = UITools.CreateObject<T>(GetGroup(_Slot), typeof(T).Name);
		m_Views[_Slot] = view;
		view.OnAttachView(_Slot, GetGroup(_Slot));
		return view;
	}

	public void DetachViewFromSlot(MultiviewSlot _Slot)
	{
		MultiviewNode view;
		if (!m_Views.TryGetValue(_Slot, out view))
			return;
		m_Views.Remove(_Slot);
		if (view != null)
			view.OnDetachView();
	}

	public void DetachAllViews()
	{
		foreach (MultiviewSlot slot in m_Views.Keys.ToList())
			DetachViewFromSlot(slot);
	}

	public MultiviewNode GetViewInSlot(MultiviewSlot _Slot)
	{
		MultiviewNode view;
		return m_Views.TryGetValue(_Slot, out view) && view != null ? view : null;
	}

	public MultiviewSlot? GetSlotByView(MultiviewNode _View)
	{
		foreach (KeyValuePair<MultiviewSlot, MultiviewNode> pair in m_Views)
		{
			if (pair.Value == _View)
				return pair.Key;
		}
		return null;
	}

	/// <summary>
	/// Shows the slot's group and hides the others.
	/// </summary>
	public void SwitchToView(MultiviewSlot _Slot)
	{
		CurrentSlot = _Slot;
		foreach (KeyValuePair<MultiviewSlot, UINode> group in m_Groups)
			group.Value.gameObject.SetActive(group.Key == _Slot);
	}

	/// <summary>
	/// Opens the default view (the main menu) in the first slot, reporting the progress (0..1) to _Progress and
	/// waiting for what it gives back; _Done runs when the views are ready.
	/// </summary>
	public void InstantiateDefaultViews(Func<float, object> _Progress, Action _Done)
	{
		StartCoroutine(InstantiateDefaultViewsRoutine(_Progress, _Done));
	}

	private IEnumerator InstantiateDefaultViewsRoutine(Func<float, object> _Progress, Action _Done)
	{
		yield return _Progress(0f);
		SwitchToView(MultiviewSlot.TopLeft);
		MenuMain.Instantiate();
		yield return _Progress(1f);
		_Done();
	}

	private UINode GetGroup(MultiviewSlot _Slot)
	{
		UINode group;
		if (!m_Groups.TryGetValue(_Slot, out group) || group == null)
		{
			group = UINode.Create(null, "slot_" + _Slot, UICamera.viewPort);
			group.gameObject.SetActive(_Slot == CurrentSlot);
			m_Groups[_Slot] = group;
		}
		return group;
	}
	#endregion
}
