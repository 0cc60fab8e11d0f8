/// <summary>
/// A series of ranked achievements; a visible group shows the rank of its achievements.
/// </summary>
public class AchievementGroup
{
	public int ID;
	public bool Visible;
}
