/// <summary>
/// The table's popup buttons, in the order of their default priority
/// </summary>
public enum PopupButtonType
{
	COLLECTION,
	QUEST,
	MESSAGE,
	FRIENDS,
}
