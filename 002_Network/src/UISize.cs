/// <summary>
/// A width and height in UI units.
/// </summary>
public class UISize
{
	public float width;
	public float height;

	public UISize(float _Width, float _Height)
	{
		width	= _Width;
		height	= _Height;
	}
}
