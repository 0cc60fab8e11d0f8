/*
 * Builds the same profile row as UIPlayerProfileLite, but through a private map-based factory and
 * with a UIPlayerAvatar2 avatar.
 */
using UnityEngine;

using System;

public class UIPlayerProfileLite2 : UIPlayerProfileLiteBase
{
	public static UIPlayerProfileLite2 Create(UINode _Group, string _ID, Rect _Rect, PlayerInfo _Profile, PlayerInfo.PropertyFlag _PropFlags, float _Padding = 0)
	{
		// No last-message-date source is passed, so a LastMessageDate label made here always stays
		// empty.
		return CreateWithProps(_Group, _ID, _Rect, _Profile, _PropFlags, Create, _Padding) as UIPlayerProfileLite2;
	}

	static private UIPlayerProfileLite2 Create(UINode _Group, string _ID, Rect _Rect, PlayerInfo _Profile,
		System.Collections.Generic.Dictionary<PlayerInfo.PropertyFlag, UIStyle> _Props, bool _Online = false, bool _ShowGame = false, float _Padding = 0, Func<DateTime> _GetLastMessageDate = null)
	{
		UIPlayerProfileLite2 node = UITools.CreateObject<UIPlayerProfileLite2>(_Group, _ID);
		node.Create(_Rect, _Profile, _Props, _Online, _ShowGame, _Padding, _GetLastMessageDate);
		return node;
	}

	protected override void CrtUIPlayerAvatar(Rect _Rect, PlayerInfo _Profile, bool _Online, bool _ShowGame)
	{
		// The avatar is a square the height of the row, centred on m_AvatarNode; _ShowGame is not
		// passed on to it.
		UIPlayerAvatar2.Create(m_AvatarNode, "avatar", new Rect(-_Rect.height / 2, -_Rect.height / 2, _Rect.height, _Rect.height), _Profile, _Online);
	}
}
