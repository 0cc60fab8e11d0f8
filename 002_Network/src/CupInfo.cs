/// <summary>
/// A cup a weekly tournament awards; its icon is named after its id.
/// </summary>
public class CupInfo
{
	public CupInfo(int _ID)
	{
		ID = _ID;
	}

	public int ID { get; private set; }
}
