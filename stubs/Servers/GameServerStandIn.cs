// Stand-in for the game server: a TCP server on 127.0.0.1 speaking the client's protocol (XML messages ended by a
// zero byte; requests <R><R CMD RID/><P .../></R>, replies <R><R CMD RID CODE [MSG]/><P>...</P></R>, pushed
// messages <R><R NOTIFY/><P>...</P></R>) on a small in-memory state: accounts, balances, stats, tables and weekly
// tournaments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Servers
{
	public class GameServerStandIn
	{
		private class Account
		{
			public ulong ID;
			public string Login, Password, Nick, Token, Device, SocialToken;
			public long Balance = 10000;
			public int Games, GamesWon;
			public long Registered = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			/// <summary>The A/B group's auto-rebuy threshold, null for no group.</summary>
			public string AutoRebuy;
			public List<ulong> Friends = new List<ulong>();
			public int BonusLevel = 1;
			public DateTime BonusAvailable;
		}

		private class Tournament
		{
			public int ID, Cup;
			public string Title;
			public DateTime Start, Finish;
			/// <summary>The last place of each reward rank, best rank first.</summary>
			public int[] RankEnds;
			public Dictionary<ulong, long> Points = new Dictionary<ulong, long>();
		}

		private class Table
		{
			public ulong ID;
			public int GameID;
			public string Name;
			public long MinBuyin, MaxBuyin;
			public int Places = 6;
			/// <summary>Seated players in the order they sat down.</summary>
			public List<ulong> Players = new List<ulong>();
			public Dictionary<ulong, int> Place = new Dictionary<ulong, int>();
			public Dictionary<ulong, long> Money = new Dictionary<ulong, long>();
			public Dictionary<ulong, long> LastBuyin = new Dictionary<ulong, long>();
			public HashSet<ulong> Observers = new HashSet<ulong>();
		}

		private readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly List<Stream> m_Clients = new List<Stream>();
		private readonly List<Account> m_Accounts = new List<Account>();
		private readonly List<Table> m_Tables = new List<Table>();
		private readonly List<Tournament> m_Tournaments = new List<Tournament>();
		private readonly Dictionary<Stream, Account> m_Sessions = new Dictionary<Stream, Account>();
		private ulong m_LastID = 1000;
		/// <summary>The connection whose request is being answered.</summary>
		private Stream m_Asking;

		public string ServerID = "game-1";
		/// <summary>Where a newer client is; sent with every login when set.</summary>
		public string UpdatePath;
		public bool EssentialUpdate;
		/// <summary>The e-mails a password reset was mailed to, oldest first.</summary>
		public readonly List<string> ResetMails = new List<string>();

		public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

		public GameServerStandIn()
		{
			m_Listener.Start();
			// The lobby's own poker table, where Play Now seats a player when no test opened others.
			AddTable(1, "Poker", 100, 1000);
			new Thread(AcceptLoop) { IsBackground = true, Name = "Game server stand-in" }.Start();
		}

		#region State
		/// <summary>Opens a table of a game (1 poker, 2 blackjack, 3 roulette); gives its ID.</summary>
		public ulong AddTable(int _GameID, string _Name, long _MinBuyin, long _MaxBuyin)
		{
			lock (m_Accounts)
			{
				m_Tables.Add(new Table { ID = ++m_LastID, GameID = _GameID, Name = _Name, MinBuyin = _MinBuyin, MaxBuyin = _MaxBuyin });
				return m_LastID;
			}
		}

		public void Sit(ulong _TableID, ulong _PlayerID)
		{
			lock (m_Accounts)
			{
				Table table = m_Tables.First(t => t.ID == _TableID);
				Seat(table, _PlayerID, Enumerable.Range(0, table.Places).First(i => !table.Place.ContainsValue(i)));
			}
		}

		/// <summary>The money at a player's seat, null when the player is not seated there.</summary>
		public long? SeatMoney(ulong _TableID, ulong _PlayerID)
		{
			lock (m_Accounts)
			{
				long money;
				return m_Tables.First(t => t.ID == _TableID).Money.TryGetValue(_PlayerID, out money) ? money : (long?)null;
			}
		}

		public void AddBalance(ulong _PlayerID, long _Amount)
		{
			lock (m_Accounts) m_Accounts.First(a => a.ID == _PlayerID).Balance += _Amount;
		}

		/// <summary>Puts a player in an A/B group with the auto-rebuy threshold (HIDE, LESS_PERCENT_50, ...), told at login.</summary>
		public void SetABTest(ulong _PlayerID, string _AutoRebuy)
		{
			lock (m_Accounts) m_Accounts.First(a => a.ID == _PlayerID).AutoRebuy = _AutoRebuy;
		}

		public long Balance(ulong _PlayerID)
		{
			lock (m_Accounts) return m_Accounts.First(a => a.ID == _PlayerID).Balance;
		}

		/// <summary>Counts a finished game for a player.</summary>
		public void RecordGame(ulong _PlayerID, bool _Won)
		{
			lock (m_Accounts)
			{
				Account account = m_Accounts.First(a => a.ID == _PlayerID);
				account.Games++;
				if (_Won) account.GamesWon++;
			}
		}

		/// <summary>Plans a weekly tournament starting after _FromNow (negative: already started) for _Length; gives its ID.</summary>
		public int AddTournament(string _Title, int _Cup, TimeSpan _FromNow, TimeSpan _Length, params int[] _RankEnds)
		{
			lock (m_Accounts)
			{
				Tournament tournament = new Tournament { ID = (int)++m_LastID, Title = _Title, Cup = _Cup, Start = DateTime.UtcNow + _FromNow, RankEnds = _RankEnds };
				tournament.Finish = tournament.Start + _Length;
				m_Tournaments.Add(tournament);
				return tournament.ID;
			}
		}

		/// <summary>Adds to a player's points in a tournament.</summary>
		public void AddPoints(int _TournamentID, ulong _PlayerID, long _Points)
		{
			lock (m_Accounts)
			{
				Dictionary<ulong, long> points = m_Tournaments.First(t => t.ID == _TournamentID).Points;
				points[_PlayerID] = (points.TryGetValue(_PlayerID, out long had) ? had : 0) + _Points;
			}
		}

		public void AddFriends(ulong _PlayerID, ulong _FriendID)
		{
			lock (m_Accounts)
			{
				m_Accounts.First(a => a.ID == _PlayerID).Friends.Add(_FriendID);
				m_Accounts.First(a => a.ID == _FriendID).Friends.Add(_PlayerID);
			}
		}

		/// <summary>Sets a player's marathon bonus day and the time until it can be taken.</summary>
		public void SetDailyBonus(ulong _PlayerID, int _Level, TimeSpan _TillAvailable)
		{
			lock (m_Accounts)
			{
				Account account = m_Accounts.First(a => a.ID == _PlayerID);
				account.BonusLevel = _Level;
				account.BonusAvailable = DateTime.UtcNow + _TillAvailable;
			}
		}

		/// <summary>Ends a tournament now and tells every connected client.</summary>
		public void FinishTournament(int _TournamentID)
		{
			lock (m_Accounts) m_Tournaments.First(t => t.ID == _TournamentID).Finish = DateTime.UtcNow;
			Notify("event", "<EVENT TYPE='weeklytnfinished' ID='" + _TournamentID + "'/>");
		}

		/// <summary>Pushes a notification (NOTIFY type and the nodes under P) to every connected client.</summary>
		public void Notify(string _Type, string _Content)
		{
			Push("<R><R NOTIFY='" + _Type + "'/><P>" + _Content + "</P></R>");
		}

		/// <summary>Pushes a message as it is given to every connected client.</summary>
		public void Push(string _Message)
		{
			lock (m_Clients) foreach (Stream client in m_Clients) Write(client, _Message);
		}

		/// <summary>Pushes a notification (NOTIFY type and the nodes under P) to an account's connections but _Except.</summary>
		private void Notify(Account _To, Stream _Except, string _Type, params XElement[] _Content)
		{
			foreach (Stream session in m_Sessions.Where(s => s.Value == _To && s.Key != _Except).Select(s => s.Key))
				Write(session, new XElement("R", new XElement("R", new XAttribute("NOTIFY", _Type)), new XElement("P", _Content)).ToString(SaveOptions.DisableFormatting));
		}

		/// <summary>Tells an account's connections but _Except (told by its reply) the balance (it has no free chips).</summary>
		private void NotifyBalance(Account _To, Stream _Except = null)
		{
			Notify(_To, _Except, "balance", new XElement("BALANCE", new XAttribute("AMOUNT", _To.Balance), new XAttribute("FREEAMOUNT", 0)));
		}
		#endregion

		#region Connection
		private void AcceptLoop()
		{
			while (true)
			{
				TcpClient client = m_Listener.AcceptTcpClient();
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		private void Serve(TcpClient _Client)
		{
			Stream stream = _Client.GetStream();
			lock (m_Clients) m_Clients.Add(stream);
			Write(stream, "<R><R/><P><SERVER SERVERID='" + ServerID + "'/></P></R>");
			List<byte> message = new List<byte>();
			try
			{
				int b;
				while ((b = stream.ReadByte()) >= 0)
				{
					if (b != 0) { message.Add((byte)b); continue; }
					XDocument request = XDocument.Parse(Encoding.UTF8.GetString(message.ToArray()));
					message.Clear();
					Write(stream, Answer(stream, request).ToString(SaveOptions.DisableFormatting));
				}
			}
			catch (IOException) { }
			lock (m_Clients) m_Clients.Remove(stream);
			lock (m_Accounts) m_Sessions.Remove(stream);
			_Client.Close();
		}

		private static void Write(Stream _Stream, string _Message)
		{
			byte[] data = Encoding.UTF8.GetBytes(_Message + "\0");
			lock (_Stream)
			{
				try { _Stream.Write(data, 0, data.Length); } catch (IOException) { }
			}
		}
		#endregion

		#region Commands
		private XElement Answer(Stream _Client, XDocument _Request)
		{
			XElement head = _Request.Root.Element("R");
			XElement p = _Request.Root.Element("P") ?? new XElement("P");
			XElement reply = new XElement("R", new XElement("R", head.Attributes()));
			string error;
			lock (m_Accounts)
			{
				Account me;
				m_Sessions.TryGetValue(_Client, out me);
				m_Asking = _Client;
				Table table = m_Tables.FirstOrDefault(t => t.ID.ToString() == (string)p.Attribute("DESKID"));
				string cmd = (string)head.Attribute("CMD");
				if (cmd == "LOGIN") error = Login(p, reply, _Client);
				else if (cmd == "REGISTER") error = Register(p);
				else if (cmd == "RESETPASSWORD") error = ResetPassword(p);
				else if (cmd == "GETPLAYERSTATS") error = PlayerStats(p, reply);
				else if (cmd == "TRANSFER" && me != null) error = Transfer(p, reply, me);
				else if (me == null) error = "Not logged in";
				else if (cmd == "SEEWEEKLYTOURNAMENT") error = SeeWeeklyTournament(p, reply, me);
				else if (cmd == "TAKEDAILYBONUS") error = TakeDailyBonus(reply, me);
				else if (cmd == "PLAYNOW" || cmd == "CREATEDESK") error = TableCommand(cmd, p, reply, me, null);
				else if (table == null) error = "Table not found";
				else error = TableCommand(cmd, p, reply, me, table);
			}
			reply.Element("R").SetAttributeValue("CODE", error == null ? "OK" : "ERROR");
			reply.Element("R").SetAttributeValue("MSG", error);
			return reply;
		}

		private string Login(XElement _P, XElement _Reply, Stream _Client)
		{
			string login = (string)_P.Attribute("LOGIN"), secret;
			Account account;
			switch ((string)_P.Attribute("TYPE"))
			{
				case "POKER":
					secret = (string)_P.Attribute("PASSWORD");
					if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(secret)) return "Enter your e-mail and password";
					account = m_Accounts.FirstOrDefault(a => a.Login == login);
					if (account == null) account = NewAccount(a => { a.Login = login; a.Password = secret; a.Nick = login.Split('@')[0]; });
					else if (account.Password != secret) return "Wrong password for " + login;
					break;
				case "GUEST":
					secret = (string)_P.Attribute("DEVICE");
					account = m_Accounts.FirstOrDefault(a => a.Device == secret) ?? NewAccount(a => { a.Device = secret; a.Nick = "Guest" + a.ID; });
					break;
				case "SOCIAL":
					// The sign-in service (its stand-in) tells whose session the token is.
					if ((string)_P.Attribute("TOKEN") != Prime31.FacebookAndroid.s_Token || Prime31.FacebookAndroid.SignedInUser == null) return "The sign-in session is not valid";
					secret = Prime31.FacebookAndroid.SignedInUser;
					account = m_Accounts.FirstOrDefault(a => a.SocialToken == secret) ?? NewAccount(a => { a.SocialToken = secret; a.Nick = secret; });
					break;
				case "TOKEN":
					secret = (string)_P.Attribute("TOKEN");
					account = m_Accounts.FirstOrDefault(a => a.Token != null && a.Token == secret);
					if (account == null) return "The session has expired, please log in again";
					break;
				default:
					return "Unknown login type";
			}
			account.Token = Guid.NewGuid().ToString("N");
			Notify(account, _Client, "crosslogin");
			foreach (Account friend in m_Accounts.Where(a => account.Friends.Contains(a.ID)))
				Notify(friend, null, "buddystartedplaying", new XElement("PLAYER", new XAttribute("ID", account.ID), new XAttribute("NICK", account.Nick)));
			m_Sessions[_Client] = account;
			XElement tables = new XElement("TABLES", m_Tables.Where(t => t.Players.Contains(account.ID)).Select(t => DeskNode(t, account)));
			_Reply.Add(new XElement("P", PlayerNode(account), new XElement("ACCOUNT", new XAttribute("LOGIN", account.Login ?? string.Empty), new XAttribute("TOKEN", account.Token)), tables,
				account.AutoRebuy == null ? null : new XElement("ABTEST", new XAttribute("AUTOREBUY", account.AutoRebuy)),
				UpdatePath == null ? null : new XElement("UPDATE", new XAttribute("PATH", UpdatePath), new XAttribute("ESSENTIAL", EssentialUpdate ? 1 : 0)),
				new XElement("TOURNAMENTS", new XElement("SITNGO", DeskType(1, "Sit'n'Go")), new XElement("SHOOTOUT", DeskType(2, "Shootout"))),
				new XElement("WEEKLY_TOURNAMENTS", m_Tournaments.Select(t => new XElement("TOURNAMENT", new XAttribute("ID", t.ID), new XAttribute("TITLE", t.Title), new XAttribute("CUP", t.Cup),
					new XAttribute("MILLIS_TILL_START", (long)(t.Start - DateTime.UtcNow).TotalMilliseconds), new XAttribute("MILLIS_TILL_FINISH", (long)(t.Finish - DateTime.UtcNow).TotalMilliseconds)))),
				DailyBonus(account)));
			return null;
		}

		/// <summary>Makes the account of a new e-mail; refuses an e-mail already taken.</summary>
		private string Register(XElement _P)
		{
			string login = (string)_P.Attribute("LOGIN"), password = (string)_P.Attribute("PASSWORD");
			if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(password)) return "Enter your e-mail and password";
			if (m_Accounts.Any(a => a.Login == login)) return "The e-mail " + login + " is already taken";
			NewAccount(a => { a.Login = login; a.Password = password; a.Nick = login.Split('@')[0]; });
			return null;
		}

		/// <summary>Mails a password reset to an account's e-mail (kept in ResetMails); refuses an unknown e-mail.</summary>
		private string ResetPassword(XElement _P)
		{
			string login = (string)_P.Attribute("LOGIN");
			if (!m_Accounts.Any(a => a.Login == login)) return "No account has the e-mail " + login;
			ResetMails.Add(login);
			return null;
		}

		private static XElement DeskType(int _ID, string _Name)
		{
			return new XElement("DESKTYPE", new XAttribute("ID", _ID), new XAttribute("NAME", _Name));
		}

		/// <summary>
		/// The marathon bonus: its day (level, 1 to 5, a prize of chips each) and when it can be taken (a day to take it).
		/// </summary>
		private static XElement DailyBonus(Account _Account)
		{
			long till = Math.Max(0, (long)(_Account.BonusAvailable - DateTime.UtcNow).TotalMilliseconds);
			return new XElement("DAILY_BONUS", new XAttribute("CURRENT_LEVEL", _Account.BonusLevel), new XAttribute("MAX_LEVEL", 5),
				new XAttribute("MILLIS_TILL_AVAILABLE", till), new XAttribute("MILLIS_TILL_EXPIRED", till + 86400000),
				Enumerable.Range(1, 5).Select(l => new XElement("PRIZES", new XAttribute("LEVEL", l),
					new XElement("PRIZE", new XAttribute("ICON_ID", "chips"), new XAttribute("TYPE", "CHIPS"), new XAttribute("QUANTITY", l * 1000),
						new XAttribute("CAPTION_BIG", (l * 1000).ToString()), new XAttribute("CAPTION_SMALL", "chips")))));
		}

		/// <summary>
		/// Credits today's marathon prize and moves the account to the next day (after the last, the first), which can
		/// be taken after the client's CLAIM_BONUS_TIME_HOURS (23); refused before then.
		/// </summary>
		private string TakeDailyBonus(XElement _Reply, Account _Me)
		{
			if (_Me.BonusAvailable > DateTime.UtcNow) return "The bonus is not available yet";
			_Me.Balance += _Me.BonusLevel * 1000;
			NotifyBalance(_Me, m_Asking);
			_Me.BonusLevel = _Me.BonusLevel % 5 + 1;
			_Me.BonusAvailable = DateTime.UtcNow + TimeSpan.FromHours(23);
			_Reply.Add(new XElement("P", new XElement("BALANCE", new XAttribute("AMOUNT", _Me.Balance)), DailyBonus(_Me)));
			return null;
		}

		/// <summary>
		/// A tournament's rating by points, among the asking account and its friends or overall, and its ranks.
		/// </summary>
		private string SeeWeeklyTournament(XElement _P, XElement _Reply, Account _Me)
		{
			Tournament tournament = m_Tournaments.FirstOrDefault(t => t.ID.ToString() == (string)_P.Attribute("ID"));
			if (tournament == null) return "Unknown tournament";
			bool friends = (string)_P.Attribute("FRIENDS") == "1";
			var top = tournament.Points.Where(p => !friends || p.Key == _Me.ID || _Me.Friends.Contains(p.Key)).OrderByDescending(p => p.Value).ToList();
			_Reply.Add(new XElement("P", new XElement("TOP", top.Select((p, i) => new XElement("PLACE", new XAttribute("VALUE", i + 1), PlayerNode(m_Accounts.First(a => a.ID == p.Key))))),
				new XElement("RANKS", tournament.RankEnds.Select((end, i) => new XElement("RANK", new XAttribute("VALUE", i + 1), new XAttribute("FROM", i == 0 ? 1 : tournament.RankEnds[i - 1] + 1), new XAttribute("TO", end),
					new XAttribute("CUP", i == 0 ? tournament.Cup : 0), new XAttribute("CHIPS", 1000 * (tournament.RankEnds.Length - i)), new XAttribute("GOLD", 0), new XAttribute("PROPERTY", string.Empty),
					new XAttribute("MAIN_REWARD", i == 0 ? "Cup" : "Chips"), new XAttribute("REWARD_PIC_ID", 1))))));
			return null;
		}

		/// <summary>Sends chips from the asker's balance to another player.</summary>
		private string Transfer(XElement _P, XElement _Reply, Account _Me)
		{
			Account to = m_Accounts.FirstOrDefault(a => a.ID.ToString() == (string)_P.Attribute("PLAYERID"));
			long amount = (long)_P.Attribute("AMOUNT");
			if (to == null || to == _Me) return "Unknown player";
			if (amount <= 0 || amount > _Me.Balance) return "Not enough chips";
			_Me.Balance -= amount;
			to.Balance += amount;
			NotifyBalance(_Me, m_Asking);
			NotifyBalance(to);
			_Reply.Add(new XElement("P", new XElement("BALANCE", new XAttribute("AMOUNT", _Me.Balance))));
			return null;
		}

		private string PlayerStats(XElement _P, XElement _Reply)
		{
			Account account = m_Accounts.FirstOrDefault(a => a.ID.ToString() == (string)_P.Attribute("PLAYERID"));
			if (account == null) return "Unknown player";
			_Reply.Add(new XElement("P", new XElement("PLSTATS", new XAttribute("GAMES", account.Games), new XAttribute("GAMESWON", account.GamesWon))));
			return null;
		}

		/// <summary>Seats, buy-ins and leaving at the tables; the commands that answer a table reply with its DESK.</summary>
		private string TableCommand(string _Cmd, XElement _P, XElement _Reply, Account _Me, Table _Table)
		{
			int place = (int?)_P.Attribute("PLACE") ?? -1;
			switch (_Cmd)
			{
				case "PLAYNOW":
					_Table = m_Tables.Where(t => t.GameID == (int)_P.Attribute("GID") && t.Players.Count < t.Places && t.MinBuyin <= _Me.Balance && !t.Players.Contains(_Me.ID))
						.OrderByDescending(t => t.Players.Count).FirstOrDefault();
					if (_Table == null) return "No table has a free seat for your balance";
					goto case "JOIN";
				case "CREATEDESK":
					ulong created = AddTable((int)_P.Attribute("GID"), (string)_P.Attribute("NAME"), (long)_P.Attribute("MINBUYIN"), (long)_P.Attribute("MAXBUYIN"));
					_Table = m_Tables.First(t => t.ID == created);
					goto case "JOIN";
				case "JOIN":
					if (!_Table.Players.Contains(_Me.ID))
					{
						if (place < 0) place = Enumerable.Range(0, _Table.Places).FirstOrDefault(i => !_Table.Place.ContainsValue(i), -1);
						if (place < 0 || place >= _Table.Places) return "The table is full";
						if (_Table.Place.ContainsValue(place)) return "The seat is taken";
						Seat(_Table, _Me.ID, place);
					}
					break;
				case "OBSERVE":
					_Table.Observers.Add(_Me.ID);
					break;
				case "GETDESKINFO":
					break;
				case "INVITE":
					Account invited = m_Accounts.FirstOrDefault(a => a.ID.ToString() == (string)_P.Attribute("PLAYERID"));
					if (invited == null) return "Unknown player";
					Notify(invited, null, "invitation", DeskNode(_Table, invited), PlayerNode(_Me));
					break;
				case "LEAVE":
					if (!_Table.Players.Remove(_Me.ID) && !_Table.Observers.Remove(_Me.ID)) return "You are not at this table";
					_Me.Balance += _Table.Money.GetValueOrDefault(_Me.ID);
					_Table.Money.Remove(_Me.ID);
					_Table.Place.Remove(_Me.ID);
					NotifyBalance(_Me);
					return null;
				case "SETPOKERMONEY":
					long amount = (long)_P.Attribute("AMOUNT");
					if (!_Table.Players.Contains(_Me.ID)) return "Take a seat first";
					if (amount < _Table.MinBuyin || amount > _Table.MaxBuyin) return "The buy-in is from " + _Table.MinBuyin + " to " + _Table.MaxBuyin;
					if (amount > _Me.Balance) return "Not enough chips";
					_Me.Balance -= amount;
					_Table.Money[_Me.ID] += amount;
					_Table.LastBuyin[_Me.ID] = amount;
					NotifyBalance(_Me, m_Asking);
					_Reply.Add(new XElement("P", new XElement("BALANCE", new XAttribute("AMOUNT", _Me.Balance))));
					return null;
				default:
					return "Unknown command";
			}
			_Reply.Add(new XElement("P", DeskNode(_Table, _Me)));
			return null;
		}

		private static void Seat(Table _Table, ulong _PlayerID, int _Place)
		{
			_Table.Players.Add(_PlayerID);
			_Table.Place[_PlayerID] = _Place;
			_Table.Money[_PlayerID] = 0;
			_Table.Observers.Remove(_PlayerID);
		}

		/// <summary>A table as the client reads it, with its seated players (their place and money) and the asker's last buy-in.</summary>
		private XElement DeskNode(Table _Table, Account _Me)
		{
			return new XElement("DESK", new XAttribute("ID", _Table.ID), new XAttribute("GID", _Table.GameID), new XAttribute("NAME", _Table.Name),
				new XAttribute("MINBUYIN", _Table.MinBuyin), new XAttribute("MAXBUYIN", _Table.MaxBuyin), new XAttribute("PLACES", _Table.Places),
				new XAttribute("SB", _Table.MaxBuyin / 200), new XAttribute("BB", _Table.MaxBuyin / 100), new XAttribute("YOURBUYIN", _Table.LastBuyin.GetValueOrDefault(_Me.ID)),
				_Table.Players.Select(id => PlayerNode(m_Accounts.FirstOrDefault(a => a.ID == id) ?? new Account { ID = id, Nick = "Player" + id },
					new XAttribute("PLACE", _Table.Place[id]), new XAttribute("MONEY", _Table.Money[id]))));
		}

		private Account NewAccount(Action<Account> _Fill)
		{
			Account account = new Account { ID = ++m_LastID };
			_Fill(account);
			m_Accounts.Add(account);
			return account;
		}

		private static XElement PlayerNode(Account _Account, params XAttribute[] _More)
		{
			return new XElement("PLAYER", _More, new XAttribute("ID", _Account.ID), new XAttribute("NICK", _Account.Nick), new XAttribute("AMOUNT", _Account.Balance), new XAttribute("REGDATE", _Account.Registered),
				new XElement("GAMESTATS", new XElement("STATS", new XAttribute("GID", 1), new XAttribute("GAMES", _Account.Games), new XAttribute("GAMESWON", _Account.GamesWon))));
		}
		#endregion
	}
}
