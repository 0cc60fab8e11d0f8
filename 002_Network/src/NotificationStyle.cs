using System;

/// <summary>
/// The parts a notification has: an icon column, the content, the control (buttons) column.
/// </summary>
[Flags]
public enum NotificationStyle
{
	None = 0,
	Icon = 1,
	Content = 2,
	Control = 4
}
