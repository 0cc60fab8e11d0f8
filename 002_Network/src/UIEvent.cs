using UnityEngine;

/// <summary>
/// An event dispatched by UIRender: a touch in UI coordinates (origin top-left, y down) or an input key / typed text.
/// </summary>
public class UIEvent
{
	#region Properties
	public UIEventType		Type { get; private set; }
	/// <summary>Touch position in UI (screen) coordinates.</summary>
	public Vector2			Position { get; private set; }
	public KeyCode			KeyCode { get; private set; }
	/// <summary>Typed text of an Input event without a key.</summary>
	public string			Text { get; private set; }
	public bool				Used { get; set; }
	#endregion

	public UIEvent(UIEventType _Type, Vector2 _Position, KeyCode _Key = KeyCode.None, string _Text = null)
	{
		Type		= _Type;
		Position	= _Position;
		KeyCode		= _Key;
		Text		= _Text;
	}

	/// <summary>
	/// The touch position in the local coordinates of the given node transform.
	/// </summary>
	public Vector2 GetLocalPosition(Transform _Transform)
	{
		Vector3 origin = _Transform.position;
		return new Vector2(Position.x - origin.x, Position.y - origin.y);
	}
}
