using System;
using System.Xml.Linq;

/// <summary>
/// A parser of messages the server pushes: it reads the message on the socket thread and gives the action to
/// run on the main thread, or null when the message is not its kind.
/// </summary>
public interface NetEvent
{
	Action ParseEvent(long _Time, XContainer _Node);
}
