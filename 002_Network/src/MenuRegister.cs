/// <summary>
/// The registration screen, opened from the login screen.
/// </summary>
public class MenuRegister : MultiviewNode
{
	/// <summary>
	/// Replaces the views with the registration screen.
	/// </summary>
	public static MenuRegister Instantiate()
	{
		return MenuUtils.DetachAllAndAttachNew<MenuRegister>(MultiviewSlot.TopLeft);
	}

	public override void OnDetachView()
	{
		base.OnDetachView();
		Remove();
	}
}
