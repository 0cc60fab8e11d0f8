/*
 * Two factories build a player profile row. One turns a property flag set into a style map through
 * the base class's CreateWithProps. The other creates the node and fills it from that map.
 */
using UnityEngine;

using System;

public class UIPlayerProfileLite : UIPlayerProfileLiteBase
{
	public static UIPlayerProfileLite Create(UINode _Group, string _ID, Rect _Rect, PlayerInfo _Profile, PlayerInfo.PropertyFlag _PropFlags, float _Padding = 0, Func<DateTime> _LastMessageDate = null)
	{
		// Create here binds to the dictionary overload, because that overload's parameters match
		// CrtDelegate.
		return CreateWithProps(_Group, _ID, _Rect, _Profile, _PropFlags, Create, _Padding, _LastMessageDate) as UIPlayerProfileLite;
	}

	public static UIPlayerProfileLite Create(UINode _Group, string _ID, Rect _Rect, PlayerInfo _Profile,
		System.Collections.Generic.Dictionary<PlayerInfo.PropertyFlag, UIStyle> _Props, bool _Online = false, bool _ShowGame = false, float _Padding = 0, Func<DateTime> _LastMessageDate = null)
	{
		UIPlayerProfileLite node = UITools.CreateObject<UIPlayerProfileLite>(_Group, _ID);
		node.Create(_Rect, _Profile, _Props, _Online, _ShowGame, _Padding, _LastMessageDate);
		return node;
	}
}
