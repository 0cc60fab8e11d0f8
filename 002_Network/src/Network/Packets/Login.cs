using System.Linq;
using System.Xml.Linq;
using Promises;

namespace Network.Packets
{
	/// <summary>
	/// Logs in: TYPE POKER (LOGIN, PASSWORD), GUEST (DEVICE), SOCIAL (TOKEN of the sign-in service) or TOKEN
	/// (LOGIN, TOKEN given at an earlier login). Ends its promise with the reply or the server's message.
	/// </summary>
	public class Login : Packet
	{
		#region Types
		/// <summary>
		/// What a successful login gives.
		/// </summary>
		public class ResponseArgs
		{
			public PlayerInfo Player;
			public string Login;
			public string AuthToken;
			/// <summary>
			/// The tables where the account sits.
			/// </summary>
			public TableInfo[] Tables;
			/// <summary>
			/// Where a newer client is, null when this one is current.
			/// </summary>
			public string UpdatePath;
			/// <summary>
			/// True when this client may no longer play without the update.
			/// </summary>
			public bool EssentialUpdate;
			/// <summary>
			/// The account's A/B test group, null when none.
			/// </summary>
			public ABTest ABTest;
			public SitNGoTournamentDeskType[] SitNGoTypes;
			public ShootoutTournamentDeskType[] ShootoutTypes;
			public WeeklyTournamentInfo[] WeeklyTournaments;
			/// <summary>
			/// The account's daily (marathon) bonus, null when the reply has none.
			/// </summary>
			public DailyBonusInfo DailyBonus;
		}
		#endregion

		#region Variables
		private readonly Deferred<ResponseArgs> m_Promise;
		private ResponseArgs m_Response;
		#endregion

		public Login(string _Type, Deferred<ResponseArgs> _Promise)
		{
			m_Promise = _Promise;
			Params.SetAttributeValue("TYPE", _Type);
		}

		public override void ResponseParser(XContainer _Packet)
		{
			try
			{
				if (!HeadIsOK(_Packet))
					return;
				XElement account = _Packet.SelectSingleElement("/R/P/ACCOUNT");
				XElement update = _Packet.SelectSingleElement("/R/P/UPDATE");
				XElement dailyBonus = _Packet.SelectSingleElement("/R/P/DAILY_BONUS");
				m_Response = new ResponseArgs()
				{
					Player = PlayerInfo.Parse(_Packet.SelectSingleElement("/R/P/PLAYER")) ?? throw new System.Exception("PLAYER not found"),
					Login = account.GetStrAttr("LOGIN", string.Empty),
					AuthToken = account.GetStrAttr("TOKEN"),
					Tables = _Packet.SelectElements("/R/P/TABLES/DESK").Select(d => TableInfo.Parse(d, false)).ToArray(),
					UpdatePath = update != null ? update.GetStrAttr("PATH") : null,
					EssentialUpdate = update != null && update.GetBoolAttr("ESSENTIAL", false),
					SitNGoTypes = _Packet.SelectElements("/R/P/TOURNAMENTS/SITNGO/DESKTYPE").Select(d => new SitNGoTournamentDeskType(d)).ToArray(),
					ShootoutTypes = _Packet.SelectElements("/R/P/TOURNAMENTS/SHOOTOUT/DESKTYPE").Select(d => new ShootoutTournamentDeskType(d)).ToArray(),
					WeeklyTournaments = WeeklyTournamentInfo.ParseAll(_Packet.SelectElements("/R/P/WEEKLY_TOURNAMENTS/TOURNAMENT")),
					DailyBonus = dailyBonus != null ? new DailyBonusInfo(dailyBonus) : null,
					ABTest = ABTest.Parse(_Packet.SelectSingleElement("/R/P/ABTEST"))
				};
				IsOK = true;
			}
			catch (System.Exception e)
			{
				Print.LogException(e);
				ErrorMSG = Language.Get("ERROR_INVALID_RESPONSE_FORMAT");
			}
		}

		protected override void OnSuccess()
		{
			Account.instance.OnLogin(m_Response);
			m_Promise.Success(m_Response);
		}

		protected override void OnError(string _Error)
		{
			m_Promise.Fail(_Error);
		}
	}
}
