using UnityEngine;

/// <summary>
/// Places rectangles in rows of one fixed height, left to right; the rows fill the atlas from the top.
/// </summary>
public class StraightPacker : RectanglePacker
{
	#region Variables
	private int m_RowHeight;
	#endregion

	/// <summary>
	/// A packer for an atlas of the given width whose rows are _RowHeight tall (the atlas bounds the height).
	/// </summary>
	public StraightPacker(int _Width, int _RowHeight) : base(_Width, int.MaxValue)
	{
		m_RowHeight = _RowHeight;
	}

	public override bool Pack(int _Width, int _Height, out Rect _Place)
	{
		_Place = new Rect();
		if (_Height > m_RowHeight)
			return false;
		if (!base.Pack(_Width, m_RowHeight, out _Place))
			return false;
		_Place.height = _Height;
		m_ShelfHeight = m_RowHeight;
		return true;
	}
}
