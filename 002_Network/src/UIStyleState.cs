using System;
using UnityEngine;

/// <summary>
/// The look of a style in one state: its sprite, how the sprite is scaled and the colour it is tinted with.
/// </summary>
[Serializable]
public class UIStyleState
{
	#region Variables
	public Color		ColorMask = Color.white;
	public UIScaleMode	ScaleMode;
	/// <summary>A sprite of a runtime atlas the state shows (none for a skin's own art).</summary>
	[NonSerialized]
	public UIAtlasRect	Sprite;
	#endregion

	public UIStyleState()
	{
	}

	public UIStyleState(UIStyleState _Other)
	{
		ColorMask = _Other.ColorMask;
		ScaleMode = _Other.ScaleMode;
		Sprite = _Other.Sprite;
	}
}
