/// <summary>
/// A named sprite place in a runtime atlas, with how it fills a node; Loaded tells whether its texture is packed in.
/// </summary>
public class UIAtlasRect
{
	public string		Name { get; private set; }
	public UIScaleMode	ScaleMode { get; private set; }
	public bool			Loaded { get; set; }

	public UIAtlasRect(string _Name, UIScaleMode _ScaleMode)
	{
		Name		= _Name;
		ScaleMode	= _ScaleMode;
	}
}
