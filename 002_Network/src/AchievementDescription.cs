/// <summary>
/// What an achievement is: its name, text, icon, and its rank within its group.
/// </summary>
public class AchievementDescription
{
	public string Name;
	public string Text;
	public string Icon;
	public int GroupID;
	/// <summary>Rank within the group, 1 (first) to 5.</summary>
	public int Rank;
}
