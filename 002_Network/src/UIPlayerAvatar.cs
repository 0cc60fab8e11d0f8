using UnityEngine;

/// <summary>
/// A player's avatar: the picture (default, support or his own), with an online mark and the icon of the game he
/// plays when asked.
/// </summary>
public class UIPlayerAvatar : UINode
{
	public static UIPlayerAvatar Create(UINode _Parent, string _ID, Rect _Rect, PlayerInfo _Player, bool _Online, bool _ShowGame)
	{
		UIPlayerAvatar avatar = UITools.CreateObject<UIPlayerAvatar>(_Parent, _ID);
		avatar.Create(_Rect, _Player, _Online, _ShowGame);
		return avatar;
	}

	protected void Create(Rect _Rect, PlayerInfo _Player, bool _Online, bool _ShowGame)
	{
		Create(_Rect);
		UIImage.Create(this, "picture", RectInLCS, GetPictureStyle(_Player));
		UIImage.Create(this, "frame", RectInLCS, UIRender.GetStyle(FrameStyle));
		if (_Player == null || _Player.GetState() != PlayerInfo.State.Online)
			return;
		float mark = RectInLCS.height / 4f;
		if (_Online)
			UIImage.Create(this, "online", new Rect(RectInLCS.width - mark, RectInLCS.height - mark, mark, mark), UIRender.GetStyle("avatar_online"));
		if (_ShowGame && _Player.OnlineGID != AppConfig.GAME_ID)
			UIImage.Create(this, "game", new Rect(0f, RectInLCS.height - 2f * mark, 2f * mark, 2f * mark), AtlasManager.instance.PrefetchGameIcon((int)_Player.OnlineGID));
	}

	protected virtual string FrameStyle
	{
		get { return "avatar_frame"; }
	}

	/// <summary>
	/// The default picture for no player, one the account complained about or one without a picture; the support
	/// picture for support.
	/// </summary>
	private static UIStyle GetPictureStyle(PlayerInfo _Player)
	{
		if (_Player == null || _Player.HasComplaint(ComplaintManager.ComplaintType.Avatar))
			return UIRender.GetStyle("default_avatar");
		if (_Player.UseSupportAvatar)
			return UIRender.GetStyle("support_avatar");
		UIStyle style = AtlasManager.instance.PrefetchAvatar(_Player.ID, _Player.Avatar);
		return style == UIStyle.none ? UIRender.GetStyle("default_avatar") : style;
	}
}
