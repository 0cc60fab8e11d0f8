using System.Collections.Generic;

/// <summary>
/// The complaints the account made about other players, by player and reason; a player with an avatar complaint is
/// shown with the default avatar.
/// </summary>
public class ComplaintManager
{
	public enum ComplaintType
	{
		Avatar,
		Status,
		Behave,
		Trading
	}

	#region Variables
	private readonly HashSet<KeyValuePair<ulong, ComplaintType>> m_Complaints = new HashSet<KeyValuePair<ulong, ComplaintType>>();
	#endregion

	public static ComplaintManager instance { get; private set; } = new ComplaintManager();

	/// <summary>
	/// Records a complaint the account made.
	/// </summary>
	public void AddComplaint(ulong _PlayerID, ComplaintType _Type)
	{
		m_Complaints.Add(new KeyValuePair<ulong, ComplaintType>(_PlayerID, _Type));
	}

	public bool HasComplaint(ulong _PlayerID, ComplaintType _Type)
	{
		return m_Complaints.Contains(new KeyValuePair<ulong, ComplaintType>(_PlayerID, _Type));
	}
}
