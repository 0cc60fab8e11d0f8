/*
 * Exposes the account's daily bonus data to a marathon-style bonus dialog. MarathonBonusItem
 * adapts one prize into read-only values and adds display flags and a remaining time.
 * MarathonDailyBonus keeps no copy of the bonus data; each property reads
 * Account.instance.DailyBonusInfo again, so results follow the latest data. The static WasGame
 * flag and the Shown flag feed CanShow, and Init clears WasGame.
 */
using System;
using System.Linq;
using UnityEngine;

public class MarathonBonusItem
{
    /// <summary>
    /// Must be non-null, since every prize-backed getter dereferences it.
    /// </summary>
    private DailyBonusInfo.Prize m_Prize;

    public MarathonBonusItem(
        DailyBonusInfo.Prize _Prize,
        int _LeftTime,
        bool _IsAdv = false,
        bool _IsCurrent = false,
        bool _IsPrevious = false)
    {
        m_Prize = _Prize;
        IsAdv = _IsAdv;
        LeftTime = _LeftTime;
        IsCurrent = _IsCurrent;
        IsPrevious = _IsPrevious;
    }

    public bool IsCurrent
    {
        get;
        private set;
    }

    public bool IsPrevious
    {
        get;
        private set;
    }

    public int DayNumber
    {
        get { return m_Prize.Level; }
    }

    public int LeftTime
    {
        get;
        private set;
    }

    public string CaptionBig
    {
        get { return m_Prize.CaptionBig; }
    }

    public string CaptionSmall
    {
        get { return m_Prize.CaptionSmall; }
    }

    public string Type
    {
        get { return m_Prize.Type; }
    }

    public bool IsGift
    {
        get { return m_Prize.IsGift; }
    }

    public bool IsProperty
    {
        get { return m_Prize.IsProperty; }
    }

    public string Id
    {
        get { return m_Prize.Id; }
    }

    public bool IsAdv
    {
        get;
        private set;
    }
}

public class MarathonDailyBonus
{
    private bool m_PlayerIsPlayedMarathonDailyBonus;
    private bool m_FirstRun;

    public const int CLAIM_BONUS_TIME_HOURS = 23;

    public bool Shown { get; set; }
    private DateTime? ClaimTime { get; set; }

    public int LeftTime
    {
        // While the bonus is open this is the full 23-hour claim window, 82800 seconds; otherwise
        // it is the seconds still left until Available.
        get
        {
            DailyBonusInfo info = Account.instance.DailyBonusInfo;
            if (info.IsAvailable)
                return (int)(TimeSpan.FromHours(CLAIM_BONUS_TIME_HOURS)).TotalSeconds;
            return (int)(Account.instance.DailyBonusInfo.Available - DateTime.Now).TotalSeconds;
        }
    }

    public DailyBonusInfo.Prize PreviousDayPrize
    {
        get
        {
            var info = Account.instance.DailyBonusInfo;
            if (info == null ||
                info.Prizes == null ||
                info.Prizes.Length < 1)
                return null;

            // Returns the first match in array order, not the nearest lower level: with levels 1,
            // 2, 3 in order and CurrentLevel 3, it returns the level-1 prize.
            return info.Prizes.FirstOrDefault(r => r.Level < info.CurrentLevel);
        }
    }

    public DailyBonusInfo.Prize CurrentDayPrize
    {
        get
        {
            var info = Account.instance.DailyBonusInfo;
            if (info == null ||
                info.Prizes == null ||
                info.Prizes.Length < 1 ||
                !info.IsAvailable)
                return null;

            // Null until the bonus opens, then the prize at CurrentLevel.
            return info.Prizes.FirstOrDefault(r => r.Level == info.CurrentLevel);
        }
    }

    public DailyBonusInfo.Prize TimerDayPrize
    {
        get
        {
            var info = Account.instance.DailyBonusInfo;
            if (info == null ||
                info.Prizes == null ||
                info.Prizes.Length < 1)
                 return null;
            
            // While waiting, the timer shows the upcoming CurrentLevel prize; once the bonus is
            // open, it shows the first higher level in array order.
            if (!info.IsAvailable)
                return info.Prizes.FirstOrDefault(r => r.Level == info.CurrentLevel);
            return info.Prizes.FirstOrDefault(r => r.Level > info.CurrentLevel);
        }
    }

    /// <summary>
    /// Static, so all instances share it until Init clears it.
    /// </summary>
    public static bool WasGame { get; set; }

    public bool CanShow
    {
        get
        {
            // Remote config disabling the bonus, missing data, a closed bonus or an already-shown
            // dialog each block it.
            if (RemoteConfig.DailyBonusUnavailable ||
                Account.instance.DailyBonusInfo == null ||
                !Account.instance.DailyBonusInfo.IsAvailable || Shown)
                return false;

            // Past those checks, the player needs a recorded game, a game this session via
            // WasGame, or an earlier-day prize.
            return Account.instance != null && (Account.instance.Info.PlayerStats.Games > 0 || WasGame || Account.instance.MarathonDailyBonus.PreviousDayPrize != null);
        }
    }

    /// <summary>
    /// The marathon dialog opens by itself (on leaving a table) when it can be shown.
    /// </summary>
    public bool ShowAutomatically
    {
        get { return CanShow; }
    }

    public void SaveClaimTime()
    {
        ClaimTime = DateTime.Now;
    }

    public void Init()
    {
        WasGame = false;
    }
}
