/// <summary>
/// How the player logs in (the values the old app stored)
/// </summary>
public enum AccountType
{
	Normal = 0,
	Facebook = 1,
	Odnoklassniki = 12,
	Guest = 100,
}
