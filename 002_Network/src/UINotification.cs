using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the notifications: a node with up to three containers (icon, content, control) that its style asks for,
/// filled by modificators; the kind of notification lays them out, shows and closes it.
/// </summary>
public abstract class UINotification : UINode
{
	#region Variables
	private NotificationStyle m_Style;
	#endregion

	#region Properties
	public bool HasIcon
	{
		get { return (m_Style & NotificationStyle.Icon) != 0; }
	}

	public bool HasContent
	{
		get { return (m_Style & NotificationStyle.Content) != 0; }
	}

	public bool HasControl
	{
		get { return (m_Style & NotificationStyle.Control) != 0; }
	}

	public UINode IconContainer { get; private set; }
	public UINode ContentContainer { get; private set; }
	public UINode ControlContainer { get; private set; }

	/// <summary>Rects of the parts, in their container.</summary>
	public abstract Rect IconRect { get; }
	public abstract Rect ContentRect { get; }
	public abstract Rect ControlRect { get; }

	/// <summary>Rects of the containers, in the notification.</summary>
	protected abstract Rect IconContainerRect { get; }
	protected abstract Rect ContentContainerRect { get; }
	protected abstract Rect ControlContainerRect { get; }

	public abstract UIStyle TitleStyle { get; }
	public abstract UIStyle TextStyle { get; }
	public abstract UIStyle ButtonAcceptStyle { get; }
	public abstract UIStyle ButtonDeclineStyle { get; }
	public abstract UIStyle ButtonDisabledStyle { get; }
	#endregion

	/// <summary>
	/// Shows the notification.
	/// </summary>
	public abstract void Notify();

	/// <summary>
	/// Hides the notification and removes it.
	/// </summary>
	public abstract void Close();

	protected void ApplyStyle(NotificationStyle _Style)
	{
		m_Style = _Style;
	}

	/// <summary>
	/// Runs the modificators that fill the notification, in order.
	/// </summary>
	protected void ApplyModificators(Action<UINotification>[] _Modificators)
	{
		if (_Modificators == null)
			return;
		foreach (Action<UINotification> modificator in _Modificators)
		{
			if (modificator != null)
				modificator(this);
		}
	}

	#region Containers
	protected void CreateIconContainer()
	{
		if (HasIcon)
			IconContainer = UINode.Create(this, "icon_container", IconContainerRect);
	}

	protected void CreateContentContainer()
	{
		if (HasContent)
			ContentContainer = UINode.Create(this, "content_container", ContentContainerRect);
	}

	protected void CreateControlContainer()
	{
		if (HasControl)
			ControlContainer = UINode.Create(this, "control_container", ControlContainerRect);
	}
	#endregion

	/// <summary>
	/// Removes the notification after _Delay seconds; at once when the delay is not positive.
	/// </summary>
	public void Remove(float _Delay)
	{
		if (_Delay > 0f)
			StartCoroutine(RemoveRoutine(_Delay));
		else
			base.Remove();
	}

	private IEnumerator RemoveRoutine(float _Delay)
	{
		yield return new WaitForSeconds(_Delay);
		base.Remove();
	}
}
