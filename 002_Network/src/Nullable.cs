/// <summary>
/// Lets any instance be used directly as a condition: it is true when not null.
/// </summary>
public class Nullable
{
	#region implicit operator bool
	
	public static implicit operator bool(Nullable o)
	{
		return !(o == null);
	}
	
	#endregion
}
