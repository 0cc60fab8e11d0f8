using System.Collections.Generic;

/// <summary>
/// Keeps the notifications shown to the account (modal and in-game); Reset removes them all, as at a logout.
/// </summary>
public class NotificationManager
{
	#region Variables
	public static NotificationManager instance { get; } = new NotificationManager();

	/// <summary>The notifications shown, oldest first.</summary>
	private readonly List<UINode> m_Shown = new List<UINode>();
	#endregion

	/// <summary>
	/// Removes every notification shown.
	/// </summary>
	public void Reset()
	{
		foreach (UINode notification in m_Shown)
		{
			if (notification.IsNotNULL())
				notification.Remove();
		}
		m_Shown.Clear();
	}
}
