/*
 * Server event for a friend coming online, shown only as a modal notification. CreateView deletes
 * the event, logs a statistic and builds the notification from three callbacks: avatar, title and
 * button. The button is left out when the friend's game is not enabled for this account, or when
 * it is this game but no seated table exists. Otherwise the button either invites the friend to
 * that table or opens the friend's game externally.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;

public class FriendOnlineEventArgs : ServerEventArgs
{
	public FriendOnlineEventArgs()
	{
	}

	public FriendOnlineEventArgs(PlayerInfo _Player, GameID _GameID) : base(false)
	{
		this.Player = _Player;
		this.GameID = _GameID;
	}

	[XmlIgnore]
	public override ServerEventType Type
	{
		get { return ServerEventType.NotLoggable; }
	}

	public PlayerInfo Player { get; set; }
	public GameID GameID { get; set; }
	
	private bool IsCurrentGame
	{
		get { return GameID == AppConfig.GAME_ID; }
	}

	private bool IsSupportGame
	{
		get { return Account.instance.IsGameEnabled(GameID); }
	}

	/// <summary>
	/// First playing table where the local session actually sits, skipping tables without a session
	/// or in spectate mode; null when there is no table manager or no such table.
	/// </summary>
	private Table Table
	{
		get
		{
			if (TableManager.instance == null)
				return null;

			foreach (Table table in TableManager.instance.GetPlayingTables())
			{
				if (table.Session == null || table.Session.Spectate)
					continue;
				return table;
			}

			return null;
		}
	}

	public override bool HasValidView(UIContentStyle _Style)
	{
		return _Style == UIContentStyle.Modal;
	}

	public override UINode CreateView(UINode _Group, Rect _Rect, UIContentStyle _Style)
	{
		DeleteEvent();

		if (_Style == UIContentStyle.Modal)
		{
			StatisticManager.LogFriendsOnlineNotification(Player.ID, GameID);
			// The icon-and-content style without a button is chosen when the friend's game is not
			// enabled, or when it is this game but there is no seated table to invite to.
			return NotificationManager.instance.CreateModalNotificaiton(
				!IsSupportGame || (IsCurrentGame && this.Table.IsNULL()) ? UINotificationUtility.IconContentStyle : UINotificationUtility.IconContentControlStyle,
				CreateIcon,
				CreateContent,
				CreateControl);
		}
		return null;
	}

	private void CreateIcon(UINotification _Notification)
	{
		if (_Notification.HasIcon)
		{
			UINotificationUtility.CreateAvatar(_Notification, Player);
		}
	}

	private void CreateContent(UINotification _Notification)
	{
		if (_Notification.HasContent)
		{
			UINotificationUtility.CreateTitle(_Notification,
			                                  IsCurrentGame
												  ? Language.Format("NOTIFICATION_MESSAGE_ONLINE", Player.Nick)
				                              : Language.Format("NOTIFICATION_MESSAGE_ONLINE_IN_GAME", Player.Nick, Account.instance.GetTitleByGameID(GameID)));
		}
	}

	private void CreateControl(UINotification _Notification)
	{
		if (_Notification.HasControl)
		{
			UINotificationUtility.CreateButton(_Notification,
			                                   IsCurrentGame ? Language.Get("NOTIFICATION_MESSAGE_INVITE_PLAYER_PLAY").ToUpperInvariant()
					                           : Language.Get("DAILY_QUESTS_DIALOG_BUTTON_JUMP").ToUpperInvariant(),
											   delegate
											   {
												   if(IsCurrentGame)
												   {
													   // Table is looked up again at click time, so if the
													   // table was left after the notification appeared,
													   // the invite is skipped.
													   if (Player == null || this.Table.IsNULL())
															return;
													   FriendManager.instance.InviteToTable(Player, Table, null, Print.LogError);
												   }
												   else
												   {
													   StatisticManager.LogUIButtonClick("friends_online_open_game", Player.ID, GameID);
													   ExternalApp.Open(GameID, ExternalApp.Location.FRIENDS_PLAYING);
												   }
											   },
											   UINotificationUtility.ButtonBehaviour.ActiveForOneClick);
		}
	}
}
