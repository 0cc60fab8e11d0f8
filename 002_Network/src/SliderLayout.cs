/// <summary>
/// Slide axis of a UISlider.
/// </summary>
public enum SliderLayout
{
	Horizontal,
	Vertical,
}
