using UnityEngine;

/// <summary>
/// How a button looks while pressed: the colour its node is tinted with.
/// </summary>
public class UIButtonHoverModificator
{
	public static readonly UIButtonHoverModificator AppearingEffect				= new UIButtonHoverModificator(new Color(1f, 1f, 1f, 0.8f));
	public static readonly UIButtonHoverModificator BelowTextAppearingEffect	= new UIButtonHoverModificator(new Color(1f, 1f, 1f, 0.8f));
	public static readonly UIButtonHoverModificator DarkeningEffect				= new UIButtonHoverModificator(new Color(0.7f, 0.7f, 0.7f, 1f));
	public static readonly UIButtonHoverModificator DarkenColor					= new UIButtonHoverModificator(new Color(0.5f, 0.5f, 0.5f, 1f));

	/// <summary>Tint of the pressed button.</summary>
	public Color PressedColor { get; private set; }

	private UIButtonHoverModificator(Color _PressedColor)
	{
		PressedColor = _PressedColor;
	}
}
