/*
 * Keeps the tournament desk types and the weekly tournament schedule handed to Init, and tracks
 * whether the current weekly tournament's started event is unread. Update polls each frame for the
 * next scheduled tournament becoming active. It then finds or raises that tournament's started
 * event in EventManager's tournament history and sets an unread count of 0 or 1. Reading, or a
 * finished-tournament event, marks that history entry read and flags the list dirty. Init must run
 * before polling can find a tournament, and Unitialize detaches the finished handler.
 */
using System.Linq;

public class TournamentManager : UnityEngine.MonoBehaviour
{
    #region Variables

    public static TournamentManager instance { get; private set; }
    public SitNGoTournamentDeskType[] SitNGoTournamentDeskTypes { get; private set; }
    public ShootoutTournamentDeskType[] ShootoutTournamentDeskTypes { get; private set; }

    public WeeklyTournamentInfo[] WeeklyTournaments { get; private set; }
    /// <summary>
    /// These three lookups depend on the array's order. Current and next take the first match, and
    /// previous takes the last tournament whose finish time has passed.
    /// </summary>
    public WeeklyTournamentInfo CurrentWeeklyTournament { get { return WeeklyTournaments.FirstOrDefault(tn => tn.IsActive); } }
    public WeeklyTournamentInfo PreviousWeeklyTournament { get { return WeeklyTournaments.LastOrDefault(tn => tn.TimeToFinish.TotalSeconds < 0); } }
    public WeeklyTournamentInfo NextWeeklyTournament { get { return WeeklyTournaments.FirstOrDefault(tn => tn.TimeToStart.TotalSeconds > 0); } }

    private WeeklyTournamentInfo m_NextTournament;
    private int m_UnreadCount;

    #endregion

    #region Mono

    static TournamentManager()
    {
        PluginUtility.CreateSinglton<TournamentManager>();
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        CheckWeeklyStarted();
    }
    #endregion

    #region Methods

    public void Init(SitNGoTournamentDeskType[] _SngTypes, ShootoutTournamentDeskType[] _SoTypes, WeeklyTournamentInfo[] _WeeklyTns)
    {
        SitNGoTournamentDeskTypes = _SngTypes;
        ShootoutTournamentDeskTypes = _SoTypes;
        WeeklyTournaments = _WeeklyTns;
        m_UnreadCount = 0;
        // Captured before any started event is raised, so CheckWeeklyStarted fires for this
        // tournament once it becomes active.
        m_NextTournament = NextWeeklyTournament;

        EventSink.WeeklyTournamentFinished += OnWeeklyTournamentFinished;

        // Mark as read all "started" events excluding the current one
        WeeklyTournamentInfo currInfo = CurrentWeeklyTournament;
        // Order matters here: older started events are marked read first, then the current one is
        // found or raised, so at most the current tournament counts as unread.
        MarkStartedArgsAsRead(currInfo);
        if (currInfo != null)
        {
            InvokeWeeklyStarted(currInfo);
        }

    }
    public void Unitialize()
    {
        m_NextTournament = null;

        EventSink.WeeklyTournamentFinished -= OnWeeklyTournamentFinished;
    }

    public int GetUnreadCount()
    {
        return m_UnreadCount;
    }
    public void Read()
    {
        ReadTournament(CurrentWeeklyTournament);
    }

    #endregion

    #region Handlers

    private void OnWeeklyTournamentFinished(WeeklyTournamentFinishedEventArgs _Args)
    {
        WeeklyTournamentInfo info = WeeklyTournaments.FirstOrDefault(x => x.ID == _Args.TournamentId);
        if (info == null)
        {
            return;
        }
        ReadTournament(info);

        // Only a tournament that is still active when its finish event arrives is flagged as just
        // finished.
        if (info.IsActive)
        {
            info.SetTournamentJustFinished();
        }
    }
    #endregion

    #region Private
    private void CheckWeeklyStarted()
    {
        // After raising the event, m_NextTournament is replaced with NextWeeklyTournament, or with
        // null when no tournament starts later.
        if (m_NextTournament != null && m_NextTournament.IsActive)
        {
            InvokeWeeklyStarted(m_NextTournament);
            m_NextTournament = NextWeeklyTournament;
        }
    }
    private void InvokeWeeklyStarted(WeeklyTournamentInfo _Info)
    {
        EventManager.EventsList eventList;
        WeeklyTournamentStartedEventArgs args = FindStartedArgsWithID(_Info.ID, out eventList);
        if (args == null)
        {
            EventSink.InvokeWeeklyTournamentStarted(args = new WeeklyTournamentStartedEventArgs(_Info));

        }
        // Only 0 or 1 is stored here, reflecting whether this tournament's started event is read.
        m_UnreadCount = args.IsRead ? 0 : 1;
    }

    private void ReadTournament(WeeklyTournamentInfo _Info)
    {
        // A zero count returns early, so the history is not touched again for an already-read
        // tournament.
        if (m_UnreadCount == 0 || _Info == null)
        {
            return;
        }
        m_UnreadCount = 0;

        EventManager.EventsList eventList;
        WeeklyTournamentStartedEventArgs args = FindStartedArgsWithID(_Info.ID, out eventList);
        if (args != null)
        {
            // SetDirty flags the history list as changed after IsRead is set on the entry.
            if (eventList != null)
            {
                args.IsRead = true;
                eventList.SetDirty();
            }
        }
    }
    private WeeklyTournamentStartedEventArgs FindStartedArgsWithID(int _ID, out EventManager.EventsList _EventList)
    {
        if (EventManager.instance.History.TryGetValue(ServerEventType.Tournaments, out _EventList))
        {
            return _EventList.List.FirstOrDefault(x => 
            {
                var startedEventArgs = x as WeeklyTournamentStartedEventArgs;
                // Entries of other event types, or entries with no Info, are skipped.
                return startedEventArgs != null && startedEventArgs.Info != null ? _ID == startedEventArgs.Info.ID : false;
            }) as WeeklyTournamentStartedEventArgs;
        }
        _EventList = null;
        return null;
    }

    /// <summary>
    /// Marks as read all started events except the one of _ExcludeInfo
    /// </summary>
    private void MarkStartedArgsAsRead(WeeklyTournamentInfo _ExcludeInfo)
    {
        // Find events list
        EventManager.EventsList eventList;
        if (EventManager.instance.History.TryGetValue(ServerEventType.Tournaments, out eventList))
        {
            bool SetDirty = false;
            foreach (ServerEventArgs args in eventList.List)
            {
                WeeklyTournamentStartedEventArgs tournamentArgs = args as WeeklyTournamentStartedEventArgs;
                if (tournamentArgs != null && !tournamentArgs.IsRead)
                {
                    // A null _ExcludeInfo marks every unread started event as read.
                    if (_ExcludeInfo == null || _ExcludeInfo.ID != tournamentArgs.Info.ID)
                    {
                        tournamentArgs.IsRead = true;
                        SetDirty = true;
                    }
                }
            }
            // The list is flagged dirty only when at least one entry changed.
            if (SetDirty)
            {
                eventList.SetDirty();
            }
        }
    }

    #endregion

}
