using UnityEngine;

/// <summary>
/// The UI camera: UI coordinates are screen pixels with the origin top-left.
/// </summary>
public static class UICamera
{
	public static float width { get { return Screen.width; } }
	public static float height { get { return Screen.height; } }
	public static float aspect { get { return width / height; } }
	public static Rect viewPort { get { return new Rect(0f, 0f, width, height); } }

	/// <summary>
	/// Converts an engine screen position (origin bottom-left) to UI coordinates.
	/// </summary>
	public static Vector2 ScreenToUI(Vector3 _Position)
	{
		return new Vector2(_Position.x, height - _Position.y);
	}
}
