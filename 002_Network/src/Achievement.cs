/// <summary>
/// An achievement the player earned, in the game it belongs to.
/// </summary>
public class Achievement
{
	public AchievementDescription Description;
	public GameID GameID;

	#region Properties
	public string DefName
	{
		get { return Description.Name; }
	}

	public string Descr
	{
		get { return Description.Text; }
	}

	public string Icon
	{
		get { return Description.Icon; }
	}
	#endregion
}
