using System;

/// <summary>
/// Kinds of UI events as flags: a node's SupportEvents names the kinds it takes.
/// </summary>
[Flags]
public enum UIEventType
{
	Invalid		= 0,
	TouchDown	= 1,
	TouchMove	= 2,
	TouchUp		= 4,
	Input		= 8,
	Check		= 16,
}
