/// <summary>
/// The loader shown over the blurred screen while something loads.
/// </summary>
public class UIBlurredLoader : UINode
{
	/// <summary>
	/// Removes the loader.
	/// </summary>
	public static void DestroyInstance()
	{
		MenuUtils.DestroyInstance<UIBlurredLoader>();
	}
}
