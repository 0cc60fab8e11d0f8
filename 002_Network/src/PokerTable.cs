using System;
using UnityEngine;

/// <summary>
/// The poker table view: the seats around the table with the players seated, the table camera and
/// the chat notifications shown one at a time while the camera stands still. Leaving the view leaves the table on
/// the server unless the leave was already sent.
/// </summary>
public class PokerTable : Table
{
	#region Variables
	private const float CHAT_BUTTON_SIZE = 80f;
	private UIText m_Message;
	#endregion

	/// <summary>The table was left on the server already; detaching the view sends no leave.</summary>
	public bool Left { get; set; }

	#region Table
	public override Rect ChatButtonRect
	{
		get { return new Rect(RectInLCS.xMin, RectInLCS.yMax - CHAT_BUTTON_SIZE, CHAT_BUTTON_SIZE, CHAT_BUTTON_SIZE); }
	}

	/// <summary>
	/// The rect of the player's seat: the places stand on an ellipse around the table, place 0 at the bottom.
	/// </summary>
	public override bool GetRectForPlayer(PlayerBase _Player, ref Rect _Rect)
	{
		PokerTableInfo info = Session == null ? null : Session.Table as PokerTableInfo;
		if (_Player == null || info == null || _Player.PlaceIndex < 0 || _Player.PlaceIndex >= info.Places)
			return false;
		float angle = Mathf.PI * 0.5f + 2f * Mathf.PI * _Player.PlaceIndex / info.Places;
		Vector2 center = RectInLCS.center + new Vector2(Mathf.Cos(angle) * RectInLCS.width * 0.4f, Mathf.Sin(angle) * RectInLCS.height * 0.35f);
		_Rect = new Rect(center.x - GUIPlayerViewPortrait.DEFAULT_WIDTH / 2, center.y - GUIPlayerViewPortrait.DEFAULT_HEIGHT / 2, GUIPlayerViewPortrait.DEFAULT_WIDTH, GUIPlayerViewPortrait.DEFAULT_HEIGHT);
		return true;
	}

	/// <summary>
	/// The view of the seated player, where gifts land; null when the player is not seated.
	/// </summary>
	public override UINode GetGiftView(ulong _PlayerID)
	{
		PlayerBase player = GetPlayerByID(_PlayerID);
		return player;
	}

	/// <summary>
	/// A player in the left half of the table gets a balloon on the right, and the other way round.
	/// </summary>
	public override GUIPlayerChatView.BaloonStyle GetBaloonStyle(PlayerBase _Player)
	{
		Rect rect = new Rect();
		return GetRectForPlayer(_Player, ref rect) && rect.center.x < RectInLCS.center.x ? GUIPlayerChatView.BaloonStyle.Right : GUIPlayerChatView.BaloonStyle.Left;
	}

	/// <summary>
	/// Shows the next chat notification.
	/// </summary>
	protected override void LoadMessage()
	{
		ChatText text = DequeueChatMessage();
		if (text != null)
			m_Message.Text = string.IsNullOrEmpty(text.Nick) ? text.Text : text.Nick + ": " + text.Text;
	}
	#endregion

	#region Methods
	/// <summary>
	/// Fills the view with the session and the players seated.
	/// </summary>
	public void Init(Session _Session, Tuple<int, PlayerInfo>[] _Seats)
	{
		Create(UICamera.viewPort);
		UIRootForPlayerChat = UINode.Create(this, "players", RectInLCS);
		UIRootForMessage = UINode.Create(this, "messages", RectInLCS);
		GUIFreeChatMsg = UITools.CreateObject<GUIChatView>(UIRootForMessage, "free_chat");
		GUIFreeChatMsg.Create(new Rect(RectInLCS.center.x - 300, RectInLCS.yMin, 600, 60));
		m_Message = UIText.Create(GUIFreeChatMsg, "message", GUIFreeChatMsg.RectInLCS, string.Empty, UIRender.GetStyle("table_chat_message"));
		GameObject camera = new GameObject("table_camera");
		camera.transform.SetParent(transform);
		camera.AddComponent<Animation>();
		GUICamera = camera.AddComponent<GUICamera>();
		Session = _Session;
		foreach (Tuple<int, PlayerInfo> seat in _Seats)
			AddPlayer(PlayerBase.Create(this, seat.Item2, seat.Item1));
	}

	/// <summary>
	/// A player who leaves takes the view away.
	/// </summary>
	protected override void OnPlayerRemoved(PlayerBase _Player)
	{
		base.OnPlayerRemoved(_Player);
		_Player.Remove();
	}

	public override void OnDetachView()
	{
		if (LeaveRequest && !Left && Session != null && GameClient.instance != null)
		{
			Left = true;
			GameClient.instance.Send(new Network.Packets.Leave(Session.Table.ID, null, null));
		}
		base.OnDetachView();
	}
	#endregion
}
