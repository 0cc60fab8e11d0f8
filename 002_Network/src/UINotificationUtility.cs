/*
 * Static helpers that fill a UINotification's icon, content and control containers and lay out the
 * children of a node. The builders read the notification's rect and style properties, so the same
 * helpers give a layout matched to whichever subclass they receive. Titles and texts are created
 * at the origin and get their final positions from a later layout pass such as StackContent, which
 * UINotificationModal.Resize calls. Buttons close the notification after their action runs, and
 * ButtonBehaviour decides whether they stay clickable afterwards. The layout helpers move children
 * by calling Create on each one with a computed rect.
 */
using System;
using UnityEngine;

public class UINotificationUtility
{
	/// <summary>
	/// ActivePermanently keeps buttons clickable after a click, ActiveForOneClick turns their
	/// Condition off after the first click, and Disabled uses the disabled style with Condition off
	/// from the start.
	/// </summary>
	public enum ButtonBehaviour
	{
		ActivePermanently,
		ActiveForOneClick,
		Disabled
	}

	/// <summary>
	/// Flag combinations of NotificationStyle for the four layouts these helpers build.
	/// </summary>
	public static NotificationStyle ContentStyle => NotificationStyle.Content;

	public static NotificationStyle ContentControlStyle => NotificationStyle.Content | NotificationStyle.Control;

	public static NotificationStyle IconContentStyle => NotificationStyle.Icon | NotificationStyle.Content;

	public static NotificationStyle IconContentControlStyle => NotificationStyle.Icon | NotificationStyle.Content | NotificationStyle.Control;

	/// <summary>
	/// Read on each call, so the VIP skin setting is picked up for every new icon; each start color
	/// is paired with the matching end color below.
	/// </summary>
	private static Color DefaultNotificationBgStartColor => (!Account.instance.EnableVipSkin) ? new Color32(5, 35, 55, byte.MaxValue) : new Color32(60, 0, 0, byte.MaxValue);

	private static Color DefaultNotificationBgEndColor => (!Account.instance.EnableVipSkin) ? new Color32(55, 115, 155, byte.MaxValue) : new Color32(137, 0, 0, byte.MaxValue);

	public static void CreateIcon(UINotification _Notification, UIStyle _Style)
	{
		UINotificationImage notificationImage = UINotificationImage.Create(_Notification.IconContainer, "icon", _Notification.IconRect, _Style, _Notification.IconRect, new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue), new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue), DefaultNotificationBgStartColor, DefaultNotificationBgEndColor, new Color32(0, 0, 0, byte.MaxValue), new Vector2(0f, 0.035f), 0.15f);
		// The icon does not take pointer events.
		notificationImage.IgnoreEvents = true;
	}

	/// <summary>
	/// Uses the same frame as CreateIcon, but with a plain white pattern, no border, the second
	/// tint color fully transparent and both animations turned off.
	/// </summary>
	public static void CreateBlankIcon(UINotification _Notification)
	{
		UIStyle style = new UIStyle(UIRender.GetStyle("white_pattern"));
		style.Border = new RectOffset(0, 0, 0, 0);
		style.StateNormal.ColorMask = new Color(1f, 1f, 1f, 1f);
		UINotificationImage.Create(_Notification.IconContainer, "icon", _Notification.IconRect, style, _Notification.IconRect, new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue), new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0), DefaultNotificationBgStartColor, DefaultNotificationBgEndColor, new Color32(0, 0, 0, byte.MaxValue), new Vector2(0f, 0f), 0f, animateColor: false, animateLocation: false);
	}

	public static void CreateAchievementIcon(UINotification _Notification, Achievement Achievement)
	{
		// The achievement's own icon goes in first; the rank corner is layered on top only when
		// its group exists and is visible.
		CreateIcon(_Notification, AtlasManager.instance.PrefetchAchievementIcon(Achievement.Description.Icon));
		AchievementGroup achievementGroup = AchievementManager.instance.GetAchievementGroup(Achievement.Description.GroupID);
		if (achievementGroup != null && achievementGroup.Visible)
		{
			UIStyle style = UIStyle.none;
			// Ranks 1 to 5 get a matching corner style; any other rank still creates the node,
			// using UIStyle.none.
			if (Achievement.Description.Rank > 0 && Achievement.Description.Rank < 6)
			{
				style = new UIStyle(UIRender.GetStyle("achievement_corner_rank_" + Achievement.Description.Rank));
				style.StateNormal.ScaleMode = UIScaleMode.StretchToFill;
			}
			// The corner takes the quarter that starts at the icon's horizontal midpoint: a
			// 120x120 IconRect at the origin gives (60, 0, 60, 60).
			UINotificationImage rankIcon = UINotificationImage.Create(_Notification.IconContainer, "rank", new Rect(_Notification.IconRect.x + _Notification.IconRect.width / 2f, _Notification.IconRect.y, _Notification.IconRect.width / 2f, _Notification.IconRect.height / 2f), style, _Notification.IconRect, new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0), new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue), new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0), new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0), new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0), new Vector2(-0.15f, -0.15f), 0.15f, animateColor: false, animateLocation: false);
			rankIcon.IgnoreEvents = true;
		}
	}

	public static void CreateGlow(UINotification _Notification, Color _Color)
	{
		// The glow sits 5 inside each edge of the icon rect. In both sprite configs, the first
		// function returns deltaTime*360/1.2, which sums to 360 over 1.2 seconds. The second
		// returns Clamp01(sin(2t)), which rises from 0 to 1 and back during the first ~1.57 s of
		// each ~3.14 s cycle and stays 0 for the rest.
		UIAnimatedGlow glow = UIAnimatedGlow.Create(_Notification.IconContainer, new RectOffset(5, 5, 5, 5).Remove(_Notification.IconRect), new UIAnimatedGlow.SpriteConfig(UIRender.GetStyle("dialog_quest_notification_glow_1"), (float _Time, float _DeltaTime) => _DeltaTime * 360f / 1.2f, (float _Time, float _DeltaTime) => Mathf.Clamp01(Mathf.Sin(_Time * 2f))), new UIAnimatedGlow.SpriteConfig(UIRender.GetStyle("dialog_quest_notification_glow_2"), (float _Time, float _DeltaTime) => _DeltaTime * 360f / 1.2f, (float _Time, float _DeltaTime) => Mathf.Clamp01(Mathf.Sin(_Time * 2f))));
		glow.Color = _Color;
	}

	public static void CreateAvatar(UINotification _Notification, PlayerInfo _Player)
	{
		UIStyle style = UIStyle.none;
		StringComparison comparisonType = StringComparison.OrdinalIgnoreCase;
		// Checked in order: a missing player or an avatar complaint, then the support avatar, then
		// the banned and pending markers, matched case-insensitively and only when remote config
		// enables them, and finally the player's own avatar.
		if (_Player == null || _Player.HasComplaint(ComplaintManager.ComplaintType.Avatar))
		{
			style = UIRender.GetStyle("default_avatar");
		}
		else if (_Player.UseSupportAvatar)
		{
			style = UIRender.GetStyle("support_avatar");
		}
		else if (RemoteConfig.PendingAndBannedAvatarsEnabled && string.Equals(_Player.Avatar, "banned", comparisonType))
		{
			style = UIRender.GetStyle("banned_avatar");
		}
		else if (RemoteConfig.PendingAndBannedAvatarsEnabled && string.Equals(_Player.Avatar, "pending", comparisonType))
		{
			style = UIRender.GetStyle("pending_avatar");
		}
		else
		{
			// The local account uses the avatar from its own account info rather than the one on
			// the PlayerInfo.
			style = AtlasManager.instance.PrefetchAvatar(_Player.ID, _Player.IsAccount ? Account.instance.Info.Avatar : _Player.Avatar);
			// The scale mode is set only on a real style, not on a null result or UIStyle.none.
			if (style != null && style != UIStyle.none)
			{
				style.StateNormal.ScaleMode = UIScaleMode.StretchToFill;
			}
		}
		UINotificationImage.Create(_Notification.IconContainer, "avatar", _Notification.IconRect, style, _Notification.IconRect, new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue), new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue), DefaultNotificationBgStartColor, DefaultNotificationBgEndColor, new Color32(0, 0, 0, byte.MaxValue), new Vector2(0f, 0.05f), 0.15f);
	}

	public static void CreateMessage(UINotification _Notification, string _Title, params string[] _Text)
	{
		CreateTitle(_Notification, _Title);
		CreateText(_Notification, _Text);
	}

	public static void CreateTitle(UINotification _Notification, string _Title)
	{
		UIStyle titleStyle = _Notification.TitleStyle;
		// Width is the text's natural width capped at the content width; height is the wrapped
		// height at that width, capped at the content height.
		float width = Mathf.Min(_Notification.ContentRect.width, titleStyle.CalcScreenWidth(_Title));
		float height = Mathf.Min(_Notification.ContentRect.height, titleStyle.CalcScreenHeight(_Title, width));
		UIText.Create(_Notification.ContentContainer, "title", new Rect(0f, 0f, width, height), _Title, titleStyle);
	}

	public static void CreateText(UINotification _Notification, params string[] _Text)
	{
		UIStyle textStyle = _Notification.TextStyle;
		// Measured once, before the loop, from whatever the content container already holds, such
		// as a title.
		float usedHeight = GetTotalHeight(_Notification.ContentContainer);
		foreach (string text in _Text)
		{
			// Null and empty strings are skipped.
			if (!string.IsNullOrEmpty(text))
			{
				float width = Mathf.Min(_Notification.ContentRect.width, textStyle.CalcScreenWidth(text));
				// Each text is capped to the content height minus the used height minus 10: a
				// content rect 100 high with a title 30 high allows 60.
				float height = Mathf.Min(_Notification.ContentRect.height - usedHeight - 10f, textStyle.CalcScreenHeight(text, width));
				UIText.Create(_Notification.ContentContainer, "text", new Rect(0f, 0f, width, height), text, textStyle);
			}
		}
	}

	public static void CreateReward(UINotification _Notification, HorizontalAlignment _Alignment, bool _Reward, int _ChipsReward, int _WeeklyPointsReward, int _GoldReward, int _TicketsReward)
	{
		// The row starts zero wide and 30 high at the content rect's origin and grows to the right
		// as items are added.
		UINode rewardRow = UINode.Create(_Notification.ContentContainer, "reward", new Rect(_Notification.ContentRect.x, _Notification.ContentRect.y, 0f, 30f), Append: false);
		// The label appears only when _Reward is set and the four amounts add up to more than
		// zero.
		if (_Reward && 0 < _ChipsReward + _WeeklyPointsReward + _GoldReward + _TicketsReward)
		{
			UIStyle style = UIRender.GetStyle("dialog_quests_reward_text");
			string content = Language.Get("DAILY_QUESTS_DIALOG_REWARD");
			UINode label = UIText.Create(rewardRow, "label", new Rect(rewardRow.RectInLCS.xMax, rewardRow.RectInLCS.y, style.CalcScreenWidth(content), rewardRow.RectInLCS.height), content, style);
			rewardRow.RectInLCS = new Rect(rewardRow.RectInLCS.x, rewardRow.RectInLCS.y, rewardRow.RectInLCS.width + label.RectInLCS.width, rewardRow.RectInLCS.height);
		}
		// An amount of zero or less is left out.
		if (0 < _ChipsReward)
		{
			CreateReward(rewardRow, UIRender.GetStyle("dialog_quests_reward_chips"), _ChipsReward);
		}
		if (0 < _WeeklyPointsReward)
		{
			CreateReward(rewardRow, UIRender.GetStyle("dialog_quests_reward_weekly_points"), _WeeklyPointsReward);
		}
		if (0 < _GoldReward)
		{
			CreateReward(rewardRow, UIRender.GetStyle("dialog_quests_reward_gold"), _GoldReward);
		}
		if (0 < _TicketsReward)
		{
			CreateReward(rewardRow, UIRender.GetStyle("dialog_quests_reward_tickets"), _TicketsReward);
		}
	}

	/// <summary>
	/// Appends a square icon as high as the parent and a number label at the parent's right edge,
	/// then widens the parent by both.
	/// </summary>
	public static void CreateReward(UINode _Parent, UIStyle _Style, int _Value)
	{
		string text = _Value.ToString();
		float height = _Parent.RectInLCS.height;
		float textWidth = _Style.CalcScreenWidth(text);
		UIImage.Create(_Parent, "icon", new Rect(_Parent.RectInLCS.xMax, _Parent.RectInLCS.y, height, _Parent.RectInLCS.height), _Style);
		UIText.Create(_Parent, "label", new Rect(_Parent.RectInLCS.xMax + height, _Parent.RectInLCS.y, textWidth, _Parent.RectInLCS.height), text, _Style);
		// Example: a row at x 0, zero wide and 30 high, with a number 40 wide puts the icon at 0
		// to 30 and the label at 30 to 70, and leaves the row 70 wide, where the next item starts.
		_Parent.RectInLCS = new Rect(_Parent.RectInLCS.x, _Parent.RectInLCS.y, _Parent.RectInLCS.width + height + textWidth, _Parent.RectInLCS.height);
	}

	public static void CreateButton(UINotification _Notification, string _Text, System.Action _Action, ButtonBehaviour _ButtonBehaviour)
	{
		// Declared before creation so the click handler can reach the button.
		UIButton button = null;
		// Click order: run the action, turn the button off unless it is permanent, then close the
		// notification.
		button = UIButton.Create(_Notification.ControlContainer, "button", _Notification.ControlRect, _Text, (_ButtonBehaviour == ButtonBehaviour.Disabled) ? _Notification.ButtonDisabledStyle : _Notification.ButtonAcceptStyle, delegate
		{
			if (_Action != null)
			{
				_Action();
			}
			if (button.IsNotNULL() && _ButtonBehaviour != ButtonBehaviour.ActivePermanently)
			{
				button.Condition = false;
			}
			if (_Notification.IsNotNULL())
			{
				_Notification.Close();
			}
		}, UIButtonHoverModificator.BelowTextAppearingEffect);
		// Only a Disabled button starts with Condition off.
		button.Condition = _ButtonBehaviour != ButtonBehaviour.Disabled;
	}

	public static void CreateButtons(UINotification _Notification, System.Action _AcceptAction, System.Action _DeclineAction, float _Spacing, ButtonBehaviour _ButtonBehaviour)
	{
		Rect controlRect = _Notification.ControlRect;
		// The control rect is split into two equal halves with _Spacing between them; for the
		// modal's 155 wide control rect and a spacing of 5, each button is 75 wide and decline
		// starts 80 to the right.
		Rect acceptRect = new Rect(controlRect.x, controlRect.y, (controlRect.width - _Spacing) / 2f, controlRect.height);
		Rect declineRect = new Rect(controlRect.x + (controlRect.width - _Spacing) / 2f + _Spacing, controlRect.y, (controlRect.width - _Spacing) / 2f, controlRect.height);
		UIButton accept = null;
		// Both handlers refer to both buttons, so a click on either one switches off the pair
		// unless the behaviour is ActivePermanently; decline is still null while accept is
		// created, and the IsNotNULL checks allow for that.
		UIButton decline = null;
		accept = UIButton.Create(_Notification.ControlContainer, "accept_button", acceptRect, string.Empty, (_ButtonBehaviour == ButtonBehaviour.Disabled) ? _Notification.ButtonDisabledStyle : _Notification.ButtonAcceptStyle, delegate
		{
			if (_AcceptAction != null)
			{
				_AcceptAction();
			}
			if (accept.IsNotNULL() && _ButtonBehaviour != ButtonBehaviour.ActivePermanently)
			{
				accept.Condition = false;
			}
			if (decline.IsNotNULL() && _ButtonBehaviour != ButtonBehaviour.ActivePermanently)
			{
				decline.Condition = false;
			}
			if (_Notification.IsNotNULL())
			{
				_Notification.Close();
			}
		}, UIButtonHoverModificator.BelowTextAppearingEffect);
		accept.Condition = _ButtonBehaviour != ButtonBehaviour.Disabled;
		decline = UIButton.Create(_Notification.ControlContainer, "decline_button", declineRect, string.Empty, (_ButtonBehaviour == ButtonBehaviour.Disabled) ? _Notification.ButtonDisabledStyle : _Notification.ButtonDeclineStyle, delegate
		{
			if (_DeclineAction != null)
			{
				_DeclineAction();
			}
			if (accept.IsNotNULL() && _ButtonBehaviour != ButtonBehaviour.ActivePermanently)
			{
				accept.Condition = false;
			}
			if (decline.IsNotNULL() && _ButtonBehaviour != ButtonBehaviour.ActivePermanently)
			{
				decline.Condition = false;
			}
			if (_Notification.IsNotNULL())
			{
				_Notification.Close();
			}
		}, UIButtonHoverModificator.BelowTextAppearingEffect);
		decline.Condition = _ButtonBehaviour != ButtonBehaviour.Disabled;
		// The accept and decline icons are drawn over the text-less buttons, trimmed by 2 on the
		// bottom edge, and they take no pointer events.
		UIImage acceptIcon = UIImage.Create(_Notification.ControlContainer, "icon", new RectOffset(0, 0, 0, 2).Remove(acceptRect), UIRender.GetStyle("dialog_game_notification_accept"));
		acceptIcon.IgnoreEvents = true;
		UIImage declineIcon = UIImage.Create(_Notification.ControlContainer, "icon", new RectOffset(0, 0, 0, 2).Remove(declineRect), UIRender.GetStyle("dialog_game_notification_decline"));
		declineIcon.IgnoreEvents = true;
	}

	public static void AlignContent(UINotification _Notification)
	{
		// Each child is placed on its own at the vertical center and left edge, so children
		// overlap rather than stack.
		Align(_Notification.ContentContainer, _Notification.ContentRect, VerticalAlignment.Center, HorizontalAlignment.Left);
	}

	public static void StackContent(UINotification _Notification, float _Spacing = 0f)
	{
		// Stacks the children as one block, centered vertically in the content rect and
		// left-aligned.
		StackVertical(_Notification.ContentContainer, _Notification.ContentRect, VerticalAlignment.Center, HorizontalAlignment.Left, _Spacing);
	}

	public static float GetTotalHeight(UINode _Parent, float spacing = 0f)
	{
		float total = 0f;
		var collection = _Parent.GetChilds();
		foreach (UINode item in collection)
		{
			total += item.RectInLCS.height;
		}
		// Counts every child, active or not, and adds spacing once between each pair: three
		// children 20 high with spacing 5 give 70, and no children give 0.
		return total + spacing * (float)Mathf.Max(0, collection.Count - 1);
	}

	public static float GetTotalWidth(UINode _Parent, float spacing = 0f)
	{
		float total = 0f;
		var collection = _Parent.GetChilds();
		foreach (UINode item in collection)
		{
			total += item.RectInLCS.width;
		}
		return total + spacing * (float)Mathf.Max(0, collection.Count - 1);
	}

	public static void Align(UINode _Parent, Rect _Rect, VerticalAlignment _VerticalAlignment, HorizontalAlignment _HorizontalAlignment)
	{
		// Each axis is set on its own; an alignment value not covered by a case leaves that
		// coordinate as it was.
		var list = _Parent.GetChilds();
		for (int i = 0; i < list.Count; i++)
		{
			UINode child = list[i];
			Rect rectInLCS = child.RectInLCS;
			switch (_VerticalAlignment)
			{
			case VerticalAlignment.Up:
				rectInLCS.y = _Rect.y;
				break;
			case VerticalAlignment.Center:
				rectInLCS.y = _Rect.y + (_Rect.height - rectInLCS.height) / 2f;
				break;
			case VerticalAlignment.Down:
				rectInLCS.y = _Rect.y + _Rect.height - rectInLCS.height;
				break;
			}
			switch (_HorizontalAlignment)
			{
			case HorizontalAlignment.Left:
				rectInLCS.x = _Rect.x;
				break;
			case HorizontalAlignment.Center:
				rectInLCS.x = _Rect.x + (_Rect.width - rectInLCS.width) / 2f;
				break;
			case HorizontalAlignment.Right:
				rectInLCS.x = _Rect.x + _Rect.width - rectInLCS.width;
				break;
			}
			child.Create(rectInLCS);
		}
	}

	public static void StackVertical(UINode _Parent, Rect _Rect, VerticalAlignment _VerticalAlignment, HorizontalAlignment _HorizontalAlignment, float _Spacing = 0f)
	{
		// The block's start y comes from the total stacked height; each child is then placed at y,
		// and y advances by the child's height plus the spacing.
		float totalHeight = GetTotalHeight(_Parent, _Spacing);
		float y;
		switch (_VerticalAlignment)
		{
		case VerticalAlignment.Up:
			y = _Rect.y;
			break;
		case VerticalAlignment.Center:
			// Example: a rect at y 0 that is 100 high, with a total of 70, starts at 15, so
			// children 20 high with spacing 5 get y values of 15, 40 and 65.
			y = _Rect.y + (_Rect.height - totalHeight) / 2f;
			break;
		case VerticalAlignment.Down:
			y = _Rect.y + _Rect.height - totalHeight;
			break;
		default:
			y = _Rect.y;
			break;
		}
		var collection = _Parent.GetChilds();
		foreach (UINode item in collection)
		{
			Rect rectInLCS = item.RectInLCS;
			switch (_HorizontalAlignment)
			{
			case HorizontalAlignment.Left:
				rectInLCS.x = _Rect.x;
				break;
			case HorizontalAlignment.Center:
				rectInLCS.x = _Rect.x + (_Rect.width - rectInLCS.width) / 2f;
				break;
			case HorizontalAlignment.Right:
				rectInLCS.x = _Rect.x + _Rect.width - rectInLCS.width;
				break;
			}
			rectInLCS.y = y;
			item.Create(rectInLCS);
			y += rectInLCS.height + _Spacing;
		}
	}

	public static void StackHorizontal(UINode _Parent, Rect _Rect, VerticalAlignment _VerticalAlignment, HorizontalAlignment _HorizontalAlignment, float _Spacing = 0f)
	{
		// Same scheme as StackVertical along x: the start x comes from the total width, each child
		// advances x by its width plus the spacing, and y is aligned per child.
		float totalWidth = GetTotalWidth(_Parent, _Spacing);
		float x;
		switch (_HorizontalAlignment)
		{
		case HorizontalAlignment.Left:
			x = _Rect.x;
			break;
		case HorizontalAlignment.Center:
			x = _Rect.x + (_Rect.width - totalWidth) / 2f;
			break;
		case HorizontalAlignment.Right:
			x = _Rect.x + _Rect.width - totalWidth;
			break;
		default:
			x = _Rect.x;
			break;
		}
		var collection = _Parent.GetChilds();
		foreach (UINode item in collection)
		{
			Rect rectInLCS = item.RectInLCS;
			switch (_VerticalAlignment)
			{
			case VerticalAlignment.Up:
				rectInLCS.y = _Rect.y;
				break;
			case VerticalAlignment.Center:
				rectInLCS.y = _Rect.y + (_Rect.height - rectInLCS.height) / 2f;
				break;
			case VerticalAlignment.Down:
				rectInLCS.y = _Rect.y + _Rect.height - rectInLCS.height;
				break;
			}
			rectInLCS.x = x;
			item.Create(rectInLCS);
			x += rectInLCS.width + _Spacing;
		}
	}
}
