using UnityEngine;

/// <summary>
/// Places rectangles in an area in shelves: left to right, a new shelf below the tallest rectangle of the last one.
/// </summary>
public class RectanglePacker
{
	#region Variables
	protected int m_X;
	protected int m_Y;
	protected int m_ShelfHeight;
	#endregion

	public RectanglePacker(int _Width, int _Height)
	{
		Width = _Width;
		Height = _Height;
	}

	#region Properties
	public int Width { get; private set; }
	public int Height { get; private set; }
	/// <summary>Space kept between rectangles.</summary>
	public int Padding { get; set; } = 2;
	#endregion

	/// <summary>
	/// Finds a place for a rectangle of the given size; false when the area has no room left for it.
	/// </summary>
	public virtual bool Pack(int _Width, int _Height, out Rect _Place)
	{
		_Place = new Rect();
		if (m_X + _Width > Width)
		{
			m_X = 0;
			m_Y += m_ShelfHeight;
			m_ShelfHeight = 0;
		}
		if (_Width > Width || m_Y + _Height > Height)
			return false;
		_Place = new Rect(m_X, m_Y, _Width, _Height);
		m_X += _Width + Padding;
		m_ShelfHeight = Mathf.Max(m_ShelfHeight, _Height + Padding);
		return true;
	}
}
