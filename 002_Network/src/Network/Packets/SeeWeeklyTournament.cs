using System;
using System.Linq;
using System.Xml.Linq;

namespace Network.Packets
{
	/// <summary>
	/// Asks for the rating of a weekly tournament (ID), among the account's friends (FRIENDS 1) or overall: the
	/// places of the top (TOP/PLACE) and the tournament's reward ranks (RANKS/RANK), handed to the callback.
	/// </summary>
	public class SeeWeeklyTournament : Packet
	{
		#region Variables
		private readonly Action<WeeklyTournamentPlace[], WeeklyTournamentRank[]> m_Callback;
		private WeeklyTournamentPlace[] m_Top;
		private WeeklyTournamentRank[] m_Ranks;
		#endregion

		public SeeWeeklyTournament(bool _Friends, int _ID, Action<WeeklyTournamentPlace[], WeeklyTournamentRank[]> _Callback, Action<string> _Error) : base(null, _Error)
		{
			m_Callback = _Callback;
			Params.SetAttributeValue("ID", _ID);
			Params.SetAttributeValue("FRIENDS", _Friends ? 1 : 0);
		}

		/// <summary>
		/// Ranks come sorted by their first place, as WeeklyTournamentInfo.GetRankByPlace expects.
		/// </summary>
		public override void ResponseParser(XContainer _Packet)
		{
			try
			{
				if (!HeadIsOK(_Packet))
					return;
				m_Top = WeeklyTournamentPlace.ParseAll(_Packet.SelectSingleElement("/R/P/TOP"));
				m_Ranks = _Packet.SelectElements("/R/P/RANKS/RANK").Select(r => new WeeklyTournamentRank(r)).OrderBy(r => r.FirstPlace).ToArray();
				IsOK = true;
			}
			catch (Exception e)
			{
				Print.LogException(e);
				ErrorMSG = Language.Get("ERROR_INVALID_RESPONSE_FORMAT");
			}
		}

		protected override void OnSuccess()
		{
			m_Callback(m_Top, m_Ranks);
		}
	}
}
