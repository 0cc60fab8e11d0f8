using UnityEngine;

/// <summary>
/// The avatar in the round frame, without the game icon.
/// </summary>
public class UIPlayerAvatar2 : UIPlayerAvatar
{
	public static UIPlayerAvatar2 Create(UINode _Parent, string _ID, Rect _Rect, PlayerInfo _Player, bool _Online)
	{
		UIPlayerAvatar2 avatar = UITools.CreateObject<UIPlayerAvatar2>(_Parent, _ID);
		avatar.Create(_Rect, _Player, _Online, false);
		return avatar;
	}

	protected override string FrameStyle
	{
		get { return "avatar_frame_round"; }
	}
}
