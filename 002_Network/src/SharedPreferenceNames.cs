/// <summary>
/// Holds six preference-name strings as public instance fields, each initialised to string.Empty.
/// </summary>
public class SharedPreferenceNames
{
	public string POKERIST   = string.Empty;
	public string LOGIN      = string.Empty;	
	public string VIP_MULTIVIEW = string.Empty;	
	public string MULTIVIEW  = string.Empty;	
	public string VIP 		 = string.Empty;
	public string EMPTY      = string.Empty;
}
