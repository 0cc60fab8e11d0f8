/// <summary>
/// The style of each content button kind.
/// </summary>
public static class ExtensionButtonType
{
	/// <summary>
	/// Turns a button kind into a style name and fetches that style through UIRender.GetStyle, so a
	/// new kind needs its own case here.
	/// </summary>
	public static UIStyle ToStyle(this UIContentButton.ButtonType _Type)
	{
		switch (_Type)
		{
			case UIContentButton.ButtonType.Positive:			return UIRender.GetStyle("button_positive");
			case UIContentButton.ButtonType.Negative:			return UIRender.GetStyle("button_negative");
			case UIContentButton.ButtonType.PositiveRadial:		return UIRender.GetStyle("button_positive_radial");
			case UIContentButton.ButtonType.AttentionRadial:	return UIRender.GetStyle("button_attention_radial");
			// Every kind not listed above falls back to the neutral style, including a number cast
			// to the enum that matches no named member.
			default:											return UIRender.GetStyle("button_neutral");
		}
	}
}
