using System.Collections.Generic;

/// <summary>
/// The cups the program has met, one CupInfo an id.
/// </summary>
public class CupManager
{
	#region Variables
	private readonly Dictionary<int, CupInfo> m_Cups = new Dictionary<int, CupInfo>();
	#endregion

	public static CupManager instance { get; private set; } = new CupManager();

	public CupInfo GetCupInfo(int _ID)
	{
		CupInfo cup;
		if (!m_Cups.TryGetValue(_ID, out cup))
			m_Cups.Add(_ID, cup = new CupInfo(_ID));
		return cup;
	}
}
