using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

/// <summary>
/// A player as the server describes him (a PLAYER node).
/// </summary>
public class PlayerInfo
{
	#region Types
	/// <summary>
	/// Which properties a profile view shows.
	/// </summary>
	[Flags]
	public enum PropertyFlag
	{
		Id = 1,
		Nick = 2,
		Level = 4,
		Amount = 8,
		Coins = 16,
		Location = 32,
		Online = 64,
		Status = 128,
		Game = 256,
		LastMessageDate = 512
	}

	public enum State
	{
		Offline,
		Online
	}
	#endregion

	#region Variables
	public ulong ID;
	public string Nick;
	public string Avatar;
	public int Level;
	public double Amount;
	public double RealAmount;
	public double Gold;
	public string Location;
	/// <summary>
	/// The game the player is online in, INVALID when offline.
	/// </summary>
	public GameID OnlineGID;
	public PlayerStats[] Stats = new PlayerStats[0];
	/// <summary>
	/// Statistics in the game the info was parsed for.
	/// </summary>
	public PlayerStats PlayerStats = new PlayerStats();
	/// <summary>
	/// When the player last logged in (local time).
	/// </summary>
	public DateTime LastLogin;
	/// <summary>
	/// An official support account: shown with the support avatar and status.
	/// </summary>
	public bool IsSupport;
	#endregion

	#region State
	public bool UseSupportAvatar
	{
		get { return IsSupport; }
	}

	public bool UseSupportStatus
	{
		get { return IsSupport; }
	}

	/// <summary>
	/// Online while the player is in a game.
	/// </summary>
	public State GetState()
	{
		return OnlineGID == GameID.INVALID ? State.Offline : State.Online;
	}

	/// <summary>
	/// True when the account complained about this player for the given reason.
	/// </summary>
	public bool HasComplaint(ComplaintManager.ComplaintType _Type)
	{
		return ComplaintManager.instance.HasComplaint(ID, _Type);
	}

	public static UnityEngine.Color StateToColor(State _State)
	{
		return _State == State.Online ? new UnityEngine.Color(0.4f, 0.85f, 0.3f) : new UnityEngine.Color(0.6f, 0.6f, 0.6f);
	}

	public static string StateToString(State _State)
	{
		return Language.Get("PLAYER_STATE_" + _State.ToString().ToUpperInvariant());
	}

	/// <summary>
	/// How long ago the player logged in; plain offline when that is not known.
	/// </summary>
	public static string LastLoginToString(DateTime _LastLogin)
	{
		return _LastLogin == default(DateTime) ? StateToString(State.Offline) : Language.Format("PLAYER_LAST_LOGIN", Utility.TimeSpanToWords(DateTime.Now - _LastLogin));
	}
	#endregion

	/// <summary>
	/// True for the logged-in account's own player.
	/// </summary>
	public bool IsAccount
	{
		get { return Account.instance != null && Account.instance.ID == ID; }
	}

	public static PlayerInfo Parse(XElement _Node)
	{
		return Parse(_Node, AppConfig.GAME_ID);
	}

	/// <summary>
	/// Parses a PLAYER node, taking the statistics of the given game; a null node gives null.
	/// </summary>
	public static PlayerInfo Parse(XElement _Node, GameID _GameID)
	{
		if (_Node == null)
			return null;

		PlayerInfo info = new PlayerInfo()
		{
			ID = _Node.GetULongAttr("ID"),
			Nick = _Node.GetStrAttr("NICK", string.Empty),
			Avatar = _Node.GetStrAttr("AVATAR", string.Empty),
			Level = _Node.GetIntAttr("LEVEL", 0),
			Amount = _Node.GetDoubleAttr("AMOUNT"),
			Gold = _Node.GetLongAttr("GOLD", 0),
			Location = _Node.GetStrAttr("LOCATION", string.Empty),
			OnlineGID = (GameID)_Node.GetIntAttr("ONLINE", 0),
			LastLogin = _Node.GetLongAttr("LASTLOGIN", 0) == 0 ? default(DateTime) : DateTimeOffset.FromUnixTimeSeconds(_Node.GetLongAttr("LASTLOGIN", 0)).LocalDateTime,
			IsSupport = _Node.GetBoolAttr("SUPPORT", false),
			Stats = PlayerStats.TryParseAll(_Node.Element("GAMESTATS"))
		};
		info.RealAmount = _Node.GetLongAttr("REALAMOUNT", (long)info.Amount);
		info.PlayerStats = info.Stats.FirstOrDefault(s => s.GameID == _GameID) ?? new PlayerStats() { GameID = _GameID };
		return info;
	}

	/// <summary>
	/// Takes every value of another info; returns this.
	/// </summary>
	public PlayerInfo CopyFrom(PlayerInfo _From)
	{
		foreach (FieldInfo field in typeof(PlayerInfo).GetFields())
			field.SetValue(this, field.GetValue(_From));
		return this;
	}

	public override string ToString()
	{
		return "Player #" + ID + " " + Nick;
	}
}
