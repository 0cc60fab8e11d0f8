using UnityEngine;

/// <summary>
/// Float offsets of a rect's sides (moves of each side, along the axes).
/// </summary>
public class RectOffs
{
	public float left, right, top, bottom;

	public RectOffs(float _Left, float _Right, float _Top, float _Bottom)
	{
		left	= _Left;
		right	= _Right;
		top		= _Top;
		bottom	= _Bottom;
	}

	/// <summary>
	/// The rect with each side moved by its offset (a negative left or top moves that side out).
	/// </summary>
	public Rect Add(Rect _Rect)
	{
		return Rect.MinMaxRect(_Rect.xMin + left, _Rect.yMin + top, _Rect.xMax + right, _Rect.yMax + bottom);
	}

	/// <summary>
	/// Undoes Add: the rect that Add turns into _Rect.
	/// </summary>
	public Rect Remove(Rect _Rect)
	{
		return Rect.MinMaxRect(_Rect.xMin - left, _Rect.yMin - top, _Rect.xMax - right, _Rect.yMax - bottom);
	}
}
