/// <summary>
/// A sign-in service that the login screen offers as its social login button.
/// </summary>
public interface ILoginInterfaceProvider
{
	/// <summary>The button's label.</summary>
	string LoginLabel { get; }

	/// <summary>The name of the button's icon style in the login skin.</summary>
	string LoginIcon { get; }

	/// <summary>The button's style.</summary>
	UIStyle LoginButton { get; }
}
