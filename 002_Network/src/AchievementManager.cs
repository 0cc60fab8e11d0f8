using System.Collections.Generic;

/// <summary>
/// The achievement groups the program knows, by id.
/// </summary>
public class AchievementManager
{
	#region Variables
	private readonly Dictionary<int, AchievementGroup> m_Groups = new Dictionary<int, AchievementGroup>();
	#endregion

	public static AchievementManager instance { get; private set; } = new AchievementManager();

	/// <summary>
	/// Adds a group, or replaces the one of its id.
	/// </summary>
	public void AddGroup(AchievementGroup _Group)
	{
		m_Groups[_Group.ID] = _Group;
	}

	/// <summary>
	/// The group of the id; null when it is not known.
	/// </summary>
	public AchievementGroup GetAchievementGroup(int _ID)
	{
		AchievementGroup group;
		return m_Groups.TryGetValue(_ID, out group) ? group : null;
	}
}
