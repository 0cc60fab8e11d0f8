using System;
using UnityEngine;

/// <summary>
/// A look from a skin: sprite size, font size, padding and content offset. Text is measured plainly from the font
/// size (half of it a character, 1.2 of it a line); drawing is the renderer's.
/// </summary>
[Serializable]
public class UIStyle
{
	#region Variables
	public string		Name = string.Empty;
	public float		SpriteWidth;
	public float		SpriteHeight;
	public int			FontSize = 20;
	public RectOffset	Padding = new RectOffset();
	public Vector2		ContentOffset;
	public UIStyleState	StateNormal = new UIStyleState();
	public TextAnchor	Alignment = TextAnchor.UpperLeft;
	/// <summary>Borders of the sprite that are not stretched.</summary>
	public RectOffset	Border = new RectOffset();
	public Color		FontColor = Color.white;
	#endregion

	/// <summary>The empty style.</summary>
	public static readonly UIStyle none = new UIStyle();

	public UIStyle()
	{
	}

	/// <summary>
	/// A copy of the given style.
	/// </summary>
	public UIStyle(UIStyle _Other)
	{
		Name			= _Other.Name;
		SpriteWidth		= _Other.SpriteWidth;
		SpriteHeight	= _Other.SpriteHeight;
		FontSize		= _Other.FontSize;
		Padding			= new RectOffset(_Other.Padding.left, _Other.Padding.right, _Other.Padding.top, _Other.Padding.bottom);
		ContentOffset	= _Other.ContentOffset;
		StateNormal		= new UIStyleState(_Other.StateNormal);
		Alignment		= _Other.Alignment;
		Border			= new RectOffset(_Other.Border.left, _Other.Border.right, _Other.Border.top, _Other.Border.bottom);
		FontColor		= _Other.FontColor;
	}

	#region Sizes
	public UISize SpriteSize
	{
		get { return new UISize(SpriteWidth, SpriteHeight); }
	}

	public UISize GetSpriteSize()
	{
		return SpriteSize;
	}

	/// <summary>
	/// Width of the text on one line, padding included.
	/// </summary>
	public float CalcWidth(string _Text)
	{
		return (_Text ?? string.Empty).Length * FontSize * 0.5f + Padding.horizontal;
	}

	/// <summary>
	/// Size of the text within the given width; wrapped, it breaks into as many lines as it needs.
	/// </summary>
	public Vector2 CalcSize(string _Text, float _MaxWidth, bool _WordWrap)
	{
		float width = CalcWidth(_Text);
		int lines = 1;
		if (_WordWrap && _MaxWidth > 0f && width > _MaxWidth)
		{
			lines = Mathf.CeilToInt(width / _MaxWidth);
			width = _MaxWidth;
		}
		return new Vector2(width, lines * FontSize * 1.2f + Padding.vertical);
	}

	/// <summary>
	/// A copy of the style whose font size is lowered until the text, wrapped to the width, fits the height.
	/// </summary>
	public UIStyle GetFitStyle(string _Text, float _Width, float _Height)
	{
		UIStyle fit = new UIStyle(this);
		while (fit.FontSize > 1 && fit.CalcSize(_Text, _Width, true).y > _Height)
			fit.FontSize--;
		return fit;
	}

	/// <summary>
	/// Size of the text wrapped within the given width.
	/// </summary>
	public Vector2 CalcSize(string _Text, float _MaxWidth)
	{
		return CalcSize(_Text, _MaxWidth, true);
	}

	/// <summary>
	/// A size measured in the style's units, on the screen (UI units are screen units here).
	/// </summary>
	public Vector2 CalcScreenSize(Vector2 _Size)
	{
		return _Size;
	}

	public float CalcScreenWidth(string _Text)
	{
		return CalcScreenSize(new Vector2(CalcWidth(_Text), 0f)).x;
	}

	public float CalcScreenHeight(string _Text, float _MaxWidth)
	{
		return CalcScreenSize(CalcSize(_Text, _MaxWidth)).y;
	}
	#endregion
}
