/// <summary>
/// Kind of regional settings the server assigns to the account.
/// </summary>
public enum RegionSettingsType
{
	Default
}
