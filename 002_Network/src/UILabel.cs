/// <summary>
/// A styled image with a text on it; the buttons are labels that answer touches.
/// </summary>
public class UILabel : UIImage
{
	#region Properties
	public string				Text { get; set; }
	#endregion
}
