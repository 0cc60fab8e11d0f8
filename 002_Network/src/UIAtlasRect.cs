using UnityEngine;

/// <summary>
/// A sprite in a runtime atlas: its place in the atlas texture, how it is scaled, and whether its image is there now.
/// </summary>
public class UIAtlasRect
{
	public UIAtlasRect(string _Name, UIScaleMode _ScaleMode)
	{
		Name = _Name;
		ScaleMode = _ScaleMode;
	}

	#region Properties
	public string Name { get; private set; }
	public UIScaleMode ScaleMode { get; set; }
	/// <summary>True while the sprite's image is in its atlas.</summary>
	public bool Loaded { get; set; }
	/// <summary>The atlas texture holding the sprite.</summary>
	public Texture2D Atlas { get; set; }
	/// <summary>Place of the sprite in the atlas, in pixels.</summary>
	public Rect Rect { get; set; }
	#endregion
}
