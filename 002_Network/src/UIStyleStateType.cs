/// <summary>
/// State of a styled node (which look of its style is shown).
/// </summary>
public enum UIStyleStateType
{
	Normal,
	Hover,
	Active,
	Normal_ON,
	Normal_OFF,
}
