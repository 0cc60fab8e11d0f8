/*
 * Describes one weekly tournament parsed from XML, turning the server's relative millisecond
 * offsets into absolute UTC start and finish times when it is parsed. The time-window properties
 * compare those times against the current UTC clock. GetRatingAsync fetches the overall or friends
 * rating, and also stores the rank table and finds the account's own place and rank.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

public class WeeklyTournamentInfo
{
	private const long DEFAULT_DURATION_BANNER_TIME = 172800000L;

	public int ID;
	public DateTime StartTime;
	public DateTime FinishTime;
	public string Title;
	public int CupID;
	public long StartShowBannerTimeMs;
	public WeeklyTournamentRank[] Ranks;
	public WeeklyTournamentPlace[] RatingOverall;
	public WeeklyTournamentPlace MyPlaceOverall;
	public WeeklyTournamentRank MyRankOverall;
	public WeeklyTournamentPlace[] RatingFriends;
	public WeeklyTournamentPlace MyPlaceFriends;
	public WeeklyTournamentRank MyRankFriends;

	public WeeklyTournamentInfo()
	{
	}

	public WeeklyTournamentInfo(XElement _Node)
	{
		if (_Node == null)
			return;

		this.ID = _Node.GetIntAttr("ID");
		this.Title = _Node.GetStrAttr("TITLE");
		this.CupID = _Node.GetIntAttr("CUP", 0);
		// Offsets are relative to parse time, so MILLIS_TILL_START 60000 means one minute after
		// this constructor ran, and a missing attribute means now.
		this.StartTime = DateTime.UtcNow.AddMilliseconds(_Node.GetLongAttr("MILLIS_TILL_START", 0));
		this.FinishTime = DateTime.UtcNow.AddMilliseconds(_Node.GetLongAttr("MILLIS_TILL_FINISH", 0));
		this.StartShowBannerTimeMs = _Node.GetLongAttr("MILLIS_BANNER_DURATION", DEFAULT_DURATION_BANNER_TIME);
	}

	// Data time span is active or not
	public bool IsActive
	{
		get { return this.StartTime < DateTime.UtcNow && this.FinishTime > DateTime.UtcNow; }
	}

	public bool IsPrevious
	{
		get { return this.FinishTime <= DateTime.UtcNow; }
	}

	public bool IsUpcoming
	{
		get { return this.StartTime >= DateTime.UtcNow; }
	}

	public bool FinishedRecently
	{
		// True while the finish is still ahead or less than TournamentPrevRatingDuration minutes
		// past; for example, with 30 minutes, a tournament that finished 10 minutes ago gives -10
		// min, which is greater than -30 min.
		get { return TimeToFinish.CompareTo(new TimeSpan(0, -RemoteConfig.TournamentPrevRatingDuration, 0)) > 0; }
	}

	public TimeSpan TimeToStart
	{
		get { return StartTime - DateTime.UtcNow; }
	}

	public TimeSpan TimeToFinish
	{
		get { return FinishTime - DateTime.UtcNow; }
	}

	public static WeeklyTournamentInfo[] ParseAll(IEnumerable<XElement> _Nodes)
	{
		return _Nodes.Select(node => new WeeklyTournamentInfo(node)).OrderBy(tn => tn.StartTime).ToArray();
	}

	public void SetTournamentJustFinished()
	{
		FinishTime = DateTime.UtcNow;
	}

	public WeeklyTournamentRank GetRankByPlace(int _Place)
	{
		// Takes the last rank whose FirstPlace is at most the place, so Ranks must be ascending by
		// FirstPlace; for example, with ranks starting at 1, 4 and 11, place 7 maps to the second
		// rank.
		return Ranks != null ? Ranks.LastOrDefault(r => r.FirstPlace <= _Place) : null;
	}

	public void GetRatingAsync(bool _Friends, Action<WeeklyTournamentPlace[]> _Callback, bool _ForceUpdate = true)
	{
		// A cached list is reused only when the call is not forced and that scope has already been
		// loaded.
		if (_ForceUpdate || ((_Friends && RatingFriends == null) || (!_Friends && RatingOverall == null)))
		{
			GameClient.instance.Send(new Network.Packets.SeeWeeklyTournament(_Friends, ID, (top, ranks) =>
				{
					Ranks = ranks;
					if (_Friends)
					{
						RatingFriends = top;
						MyPlaceFriends = top != null ? top.FirstOrDefault(p => p.Player.IsAccount) : null;
						MyRankFriends = MyPlaceFriends != null ? GetRankByPlace(MyPlaceFriends.PlaceNumber) : null;
					}
					else
					{
						RatingOverall = top;
						MyPlaceOverall = top != null ? top.FirstOrDefault(p => p.Player.IsAccount) : null;
						MyRankOverall = MyPlaceOverall != null ? GetRankByPlace(MyPlaceOverall.PlaceNumber) : null;
					}
					if (_Callback != null)
						_Callback(top);
				}, Print.LogError));
		}
		else
		{
			if (_Callback != null)
				_Callback(_Friends ? RatingFriends : RatingOverall);
		}
	}

	public UIStyle GetCupIcon()
	{
		return AtlasManager.instance.PrefetchCupIcon(CupManager.instance.GetCupInfo(CupID));
	}
}
