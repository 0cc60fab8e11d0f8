/// <summary>
/// How an image fills its rect.
/// </summary>
public enum UIScaleMode
{
	StretchToFill,
	ScaleAndCrop,
	ScaleToFit,
}
