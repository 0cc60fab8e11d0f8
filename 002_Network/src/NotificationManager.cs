using System.Collections.Generic;

/// <summary>
/// Keeps the notifications shown to the account (modal and in-game); Reset removes them all, as at a logout.
/// </summary>
public class NotificationManager
{
	#region Variables
	/// <summary>Smallest and largest content of a modal notification, and how long it stays.</summary>
	private static readonly UISize MODAL_MIN_SIZE = new UISize(300f, 150f);
	private static readonly UISize MODAL_MAX_SIZE = new UISize(600f, 400f);
	private const float MODAL_LIFE_TIME = 5f;

	public static NotificationManager instance { get; } = new NotificationManager();

	/// <summary>The notifications shown, oldest first.</summary>
	private readonly List<UINode> m_Shown = new List<UINode>();
	#endregion

	/// <summary>
	/// Shows a modal notification of the style on the account's dialogs, filled by the modificators (icon, content,
	/// control); it is kept until it closes.
	/// </summary>
	public UINotificationModal CreateModalNotificaiton(NotificationStyle _Style, params System.Action<UINotification>[] _Modificators)
	{
		UINotificationModal notification = UINotificationModal.Create(Account.instance.DialogHolder, MODAL_MIN_SIZE, MODAL_MAX_SIZE, _Style, MODAL_LIFE_TIME, _Modificators);
		notification.Return = () => m_Shown.Remove(notification);
		m_Shown.Add(notification);
		notification.Notify();
		return notification;
	}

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
