/// <summary>
/// The kind under which a server event is kept in the events history.
/// </summary>
public enum ServerEventType
{
	NotLoggable,
	Tournaments
}
