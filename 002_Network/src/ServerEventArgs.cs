using UnityEngine;

/// <summary>
/// An event the server tells the account about, live or replayed from the server's history.
/// </summary>
public abstract class ServerEventArgs : EventArgs
{
	protected ServerEventArgs()
	{
	}

	protected ServerEventArgs(bool _Replay)
	{
		Replay = _Replay;
	}

	/// <summary>
	/// True when the event comes from the history rather than as it happens.
	/// </summary>
	public bool Replay { get; set; }

	public virtual ServerEventType Type
	{
		get { return ServerEventType.NotLoggable; }
	}

	/// <summary>
	/// True once the event is deleted: it is not to be shown again.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public bool IsDeleted { get; private set; }

	#region View
	/// <summary>
	/// True when the event has a view of the style; none by default.
	/// </summary>
	public virtual bool HasValidView(UIContentStyle _Style)
	{
		return false;
	}

	/// <summary>
	/// Creates the event's view of the style in the group; null when it has none.
	/// </summary>
	public virtual UINode CreateView(UINode _Group, Rect _Rect, UIContentStyle _Style)
	{
		return null;
	}

	/// <summary>
	/// Deletes the event, so that it is not shown again.
	/// </summary>
	protected void DeleteEvent()
	{
		IsDeleted = true;
	}
	#endregion
}
