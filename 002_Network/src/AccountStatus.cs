/// <summary>
/// Where the account is in logging in.
/// </summary>
public enum AccountStatus
{
	Disconnect,
	Processing,
	Logged
}
