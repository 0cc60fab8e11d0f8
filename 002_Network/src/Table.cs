using UnityEngine;

#region Required namespaces.

using System;
using System.Xml.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
#endregion

public abstract class Table : MultiviewNode
{
    private GUICamera m_GUICamera;

    private List<PlayerBase> m_Players = new List<PlayerBase>();
    
    private List<ChatText> m_Notifications = new List<ChatText>();
    public abstract Rect ChatButtonRect { get; }
    public abstract bool GetRectForPlayer(PlayerBase _Player, ref Rect _Rect);
    public abstract UINode GetGiftView(ulong _PlayerID);
    public abstract GUIPlayerChatView.BaloonStyle GetBaloonStyle(PlayerBase _Player);
    protected abstract void LoadMessage();
    private HashSet<ulong> m_MutedPlayers = new HashSet<ulong>();
    private bool m_Leaved;
    private static int m_TablesQty;

    private Session m_Session;


    public event Action<ChatEntity> ChatHistoryUpdated;
    public event Action<ChatAction> ChatActionAdded;

    public event Action<PlayerBase> PlayerAdded;
    public event Action<PlayerBase> PlayerRemoved;
    
    /// <summary>
    /// Gets or sets the GUI camera. May be null.
    /// </summary>
    /// <value>The GUI camera.</value>
    public GUICamera GUICamera
    {
        get
        {
            return m_GUICamera;
        }
        set
        {
            UnsubscribeGUICameraEvents();
            m_GUICamera = value;
            if (m_GUICamera != null)
            {
                m_CameraIsMoving = GUICamera.IsStartedMove;
                SubscribeForCameraMovingEvent();
            }
        }
    }

    /// <summary>
    /// Gets the root node for player chat views.
    /// </summary>
    /// <value>The UI root for player chat.</value>
    public UINode UIRootForPlayerChat { get; protected set; }

    /// <summary>
    /// Gets the fast actions panel. Depending on the table type, can be null.
    /// </summary>
    /// <value>The fast actions panel.</value>
    public UIFastActionsPanel FastActionsPanel { get; protected set; }

    /// <summary>
    /// Gets the root node for messages and notifications.
    /// </summary>
    /// <value>The UI root for message.</value>
    public UINode UIRootForMessage { get; protected set; }

    /// <summary>
    /// Gets the gifts animation object.
    /// </summary>
    /// <value>The GUI gift anim.</value>
    public GUIGiftAnimator GUIGiftAnim { get; protected set; }

    /// <summary>
    /// Gets or sets a value indicating whether dealer is muted.
    /// </summary>
    /// <value><c>true</c> if dealer muted; otherwise, <c>false</c>.</value>
    public bool DealerMuted { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether observers are muted.
    /// </summary>
    /// <value><c>true</c> if observers muted; otherwise, <c>false</c>.</value>
    public bool ObserversMuted { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether all table events are muted.
    /// </summary>
    /// <value><c>true</c> if all muted; otherwise, <c>false</c>.</value>
    public bool AllMuted { get; set; }

    /// <summary>
    /// Gets the sound store.
    /// </summary>
    /// <value>The sound store.</value>
    public SoundStore SoundStore { get; protected set; }

    /// <summary>
    /// Gets the winner frame.
    /// </summary>
    /// <value>The winner frame.</value>
    public UIWinnerFrame WinnerFrame { get; private set; }

    /// <summary>
    /// Only tri one time per round 
    /// </summary>
    public bool DidBuyInThisRound { get; set; }

    /// <summary>
    /// Return value of RateMeRequest from QuitToMenu
    /// </summary>
    protected bool RateMeRequest { get; private set; }

    /// <summary>
    /// Return value of LeaveRequest from QuitToMenu
    /// </summary>
    protected bool LeaveRequest { get; private set; }

    /// <summary>
    /// Gets a list of supported events.
    /// </summary>
    /// <value>Supported UI events.</value>
    public override UIEventType SupportEvents { get { return base.SupportEvents | UIEventType.Input; } }


    /// <summary>
    /// All players that are in game.
    /// This list is readonly. If you want to modify this list use AddPlayer and RemovePlayer functions.
    /// </summary>
    public PlayerBase[] Players { get { return m_Players.ToArray(); } }


    /// <summary>
    /// Gets the provider of time for table.
    /// </summary>
    /// <value>The time provider.</value>
    public virtual ITimeProvider TimeProvider { get { return DefaultTimeProvider.Instance; } }

    /// <summary>
    /// Gets the session of this table.
    /// </summary>
    /// <value>The session.</value>
    public Session Session
    {
        get
        {
            return m_Session;
        }
        protected set
        {
            if (m_Session != null)
            {
                m_Session.SpectateChanged -= OnSpectate;
            }

            var changed = (m_Session != value);

            m_Session = value;

            if (m_Session != null)
            {
                m_Session.SpectateChanged += OnSpectate;
            }

            if (m_Session != null && changed)
            {
                OnSpectate(m_Session.Spectate);
            }
        }
    }

    /// <summary>
    /// Default chat view for showing notificastions.
    /// </summary>
    public GUIChatView GUIFreeChatMsg { get; protected set; }


    /// <summary>
    /// Check does table is replay or not
    /// </summary>
    public virtual bool Replay { get { return false; } }


    /// <summary>
    /// Check does table game is regular or not
    /// </summary>
    public bool IsRegularTable { get { return !IsTutorial && Session != null && !Session.Tournament; } }

    /// <summary>
    /// Check does table game is tutorail or not
    /// </summary>
    public virtual bool IsTutorial { get { return false; } }

    /// <summary>
    /// Check does table game is pro or not
    /// </summary>
    public virtual bool IsPro { get { return Session.Table.IsPro; } }


    protected Table() { }

    #region Methods

    /// <summary>
    /// Dequeues the chat message.
    /// </summary>
    /// <param name="_ConditionFunc">The condition func.</param>
    /// <returns>It returns a chat message.</returns>
    public ChatText DequeueChatMessage(Func<ChatText, bool> _ConditionFunc = null)
    {
        for (int i = 0; i < m_Notifications.Count; i++)
        {
            if (_ConditionFunc == null || _ConditionFunc(m_Notifications[i]))
            {
                var res = m_Notifications[i];
                m_Notifications.RemoveAt(i);
                return res;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the player if there is no one in game with same id.
    /// </summary>
    /// <param name="_PlayerToAdd">The player to add.</param>
    public void AddPlayer(PlayerBase _PlayerToAdd)
    {
        if (_PlayerToAdd == null)
            return ;

        var InList = m_Players.FirstOrDefault(_PlayerInList => _PlayerInList == _PlayerToAdd);
        if (InList == null)
        {
            m_Players.Add(_PlayerToAdd);
            OnPlayerAdded(_PlayerToAdd);
        }
        else
        {
            LogWarning("An attempt to add a player with ID : " + _PlayerToAdd.Info.ID + " to the table but the table already contains him.");
        }
    }

    /// <summary>
    /// Removes the player if there is he/she in game.
    /// </summary>
    /// <param name="_PlayerToRemove">The player to remove.</param>
    public void RemovePlayer(PlayerBase _PlayerToRemove)
    {
        if (_PlayerToRemove == null)
            return;

        var InList = m_Players.FirstOrDefault(_PlayerInList => _PlayerInList == _PlayerToRemove);
        if (InList != null)
        {
            m_Players.Remove(_PlayerToRemove);
            OnPlayerRemoved(_PlayerToRemove);
        }
        else
        {
            LogWarning("An attempt to remove a player with ID : " + _PlayerToRemove.Info.ID + " from the table but the table does not contain him.");
        }
    }

    /// <summary>
    /// Remove all players from the game.
    /// </summary>
    public void RemoveAllPlayers()
    {
        var players = new List<PlayerBase>(m_Players);
        m_Players.Clear();
        foreach (var player in players)
        {
            OnPlayerRemoved(player);
        }
    }

    /// <summary>
    /// Updates all players.
    /// </summary>
    /// <param name="_Players">The players info.</param>
    public void UpdateAllPlayers(IEnumerable<PlayerInfo> _Players)
    {
        foreach (var info in _Players)
        {
            var player = GetPlayerByID(info.ID);
            if (player != null)
            {
                player.Info.CopyFrom(info);
            }
        }
    }

    /// <summary>
    /// Determines whether the specified player is muted.
    /// </summary>
    /// <param name="_ID">The identifier.</param>
    /// <returns>true if the specified player is muted; otherwise, false.</returns>
    public bool IsPlayerMuted(ulong _ID)
    {
        return m_MutedPlayers.Contains(_ID);
    }

    /// <summary>
    /// Sets the player mute.
    /// </summary>
    /// <param name="_ID">The identifier.</param>
    /// <param name="_Muted">if set to <c>true</c> [muted].</param>
    public void SetPlayerMute(ulong _ID, bool _Muted)
    {
        var muted = m_MutedPlayers.Contains(_ID);
        if (_Muted && !muted)
        {
            m_MutedPlayers.Add(_ID);
        }
        else if (!_Muted && muted)
        {
            m_MutedPlayers.Remove(_ID);
        }
    }

    /// <summary>
    /// Get a player by ID
    /// </summary>
    public PlayerBase GetPlayerByID(ulong _PlayerID)
    {
        foreach (var player in Players)
        {
            if (player != null && player.Info.ID == _PlayerID)
            {
                return player;
            }
        }

        return null;
    }

    /// <summary>
    /// Get a player by ID
    /// </summary>
    public T GetPlayerByID<T>(ulong _PlayerID) where T : PlayerBase
    {
        foreach (var player in Players)
        {
            if (player != null && player.Info.ID == _PlayerID && player is T)
            {
                return player as T;
            }
        }

        return null;
    }

    /// <summary>
    /// Get a player by place index
    /// </summary>
    public T GetPlayerByPlace<T>(int _PlayerPlaceIndex) where T : PlayerBase
    {
        foreach (var player in Players)
        {
            if (player != null && player.PlaceIndex == _PlayerPlaceIndex && player is T)
            {
                return player as T;
            }
        }

        return null;
    }

    /// <summary>
    /// Show dialog for gifting to player.
    /// </summary>
    /// <param name="_FirstPlayer">First player in gift chat.</param>
    public void GiftDialogForPlayer(PlayerBase _FirstPlayer)
    {
        if (!Session.Spectate)
        {
            if (this.IsNULL()) { Print.LogError("this is null!"); return; }
            if (_FirstPlayer == null) { Print.LogError("_FirstPlayer is null!"); return; }

            var _PlayerInfos = new List<PlayerInfo>();
            _PlayerInfos.Add(_FirstPlayer.Info);

            foreach (var player in Players)
            {
                if (player != null && !player.Leave && !ReferenceEquals(_FirstPlayer, player))
                {
                    _PlayerInfos.Add(player.Info);
                }
            }

            UIDialogGiftsShop.Instantiate( this, _PlayerInfos.ToArray(), mIsLockedPlayers: false);
        }
        else
        {
            var title = Language.Get("CANT_SEND_GIFT_FROM_OBSERVE_TITLE");
            var message = Language.Get("CANT_SEND_GIFT_FROM_OBSERVE_MESSAGE");
            var behaviour = UIDialog.BehaviourType.HideIfHidden;
            UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, title, message, true, behaviour);
            StatisticManager.LogErrorMessage("CANT_SEND_GIFT_FROM_OBSERVE_MESSAGE");
        }
    }

    /// <summary>
    /// Add __Text to Chat.
    /// </summary>
    /// <param name="_ChatText">Text.</param>
    /// <param name="_Notificate">need shows only last text</param>
    public void AddChatText(ChatText _ChatText, bool _Notificate)
    {
        if (string.IsNullOrEmpty(_ChatText.Text))
        {
            LogWarning("Got null or empty text to add to the chat!");
            return;
        }

        if (NeedAddChatText(_ChatText.PlayerID))
        {
            if (_Notificate)
            {
                m_Notifications.Add(_ChatText);
            }

            OnChatHistoryUpdated(_ChatText);
        }
    }

    /// <summary>
    /// Adds the chat action.
    /// </summary>
    /// <param name="_Action">The action.</param>
    public void AddChatAction(ChatAction _Action)
    {
        OnChatHistoryUpdated(_Action);
    }

    /// <summary>
    /// Open chat.
    /// </summary>
    /// <param name="_Text">Text.</param>
    public virtual void OpenChat(string _Text) { }

    /// <summary>
    /// Shows the dialog chips buy in game.
    /// </summary>
    /// <param name="_Success">The success.</param>
    /// <param name="_Close">The close.</param>
    public void ShowDialogChipsBuyInGame(Action _Success = null, Action _Close = null)
    {
        if (!Session.Spectate && !Session.Tournament && Account.instance != null)
        {
            var player = GetPlayerByID(Account.instance.ID);

            UIDialogChipsBuyInGame.Instantiate(
                this,
                Session.Table,
                player ?? Account.instance.DialogHolder,
                (_Amount, _AutoRebuyEnabled) =>
                {
                    Session.AutoRebuyEnabled = _AutoRebuyEnabled;
                    switch(Session.Table.GameID)
                    {
                        case GameID.ROULETTE:
                            break;
                        case GameID.BLACKJACK :
                            break;
                        case GameID.POKER:
                        {
                            GameClient.instance.Send(new Network.Packets.SetPokerMoney(
                                Session.Table.ID,
                                _Amount,
                                _AutoRebuyEnabled,
                                delegate() 
                                {
                                    Session.Spectate = false;
                                    DidBuyInThisRound = true;
                                    MarathonDailyBonus.WasGame = true;
                                }, 
                                delegate(string _Error) 
                                {
                                    UIProcessing.DestroyInstance();
                                    var title = Language.Get("ERROR");
                                    var message = Language.Get("ERROR_PACKET_GET_TRANSFER_LIMIT");
                                    var behaviour = UIDialog.BehaviourType.HideIfHidden;
                                    UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, title, message, true, behaviour);
                                    StatisticManager.LogErrorMessage("ERROR_PACKET_GET_TRANSFER_LIMIT");
                                },
                                delegate ()
                                {
                                    UIProcessing.DestroyInstance();
                                }
                            ));
                            break;
                        }
                    }
                    

                    if (Session.GameInProcess)
                    {
                        var title = Language.Get("GENERAL_INFO");
                        var message = Language.Get("DIALOG_CHIPS_ADDINGAME_INFO");
                        var behaviour = UIDialog.BehaviourType.HideIfHidden;
                        UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, title, message, true, behaviour, true);
                    }

                    if (_Success != null)
                    {
                        _Success();
                    }
                },
                _Close,
                Session.AutoRebuyEnabled);
        }
        else
        {
            MenuStore.Instantiate(UIStore.PageType.Chips);
        }
    }

    /// <summary>
    /// Quits to menu.
    /// </summary>
    public void QuitToMenu(bool _RateMeRequest, bool _Confirmation, string _DialogTitle = "DIALOG_LEAVE_TABLE_TITLE", string _DialogText = "DIALOG_LEAVE_TABLE_TEXT", Action _Success = null, bool _LeaveRequest = true)
    {
        Log("Try quit from table to menu");
        if (this.IsNULL())
        {
            LogWarning("Can't quit: this is already null!");
            return;
        }

        if (m_Leaved)
        {
            LogWarning("Can't leave: already leaving!");
            return;
        }

        if (_Confirmation)
        {
            MultiviewManager.instance.SwitchToView(Slot);

            Action _ActionLeave = delegate()
            {
                CloseTable(_RateMeRequest, _LeaveRequest);
                if (_Success != null)
                {
                    _Success();
                }
            };

            var buttons = new UIContentButton[]
            { 
                new UIContentButton() { Text = Language.Get("DIALOG_QUIT_NO")}, 
                new UIContentButton() 
                {
                    Text = Language.Get("DIALOG_QUIT_YES"),
                    Type = UIContentButton.ButtonType.Positive, 
                    Delegate = _ActionLeave,
                    HotKey = KeyCode.Return
                }
            };

            UIDialogText.Instantiate("LEAVE_TABLE_DIALOG", Language.Get(_DialogTitle), Language.Get(_DialogText), buttons, true, UIPriority.Dialog, UIDialog.BehaviourType.HideIfHidden, false);
        }
        else
        {
            CloseTable(_RateMeRequest, _LeaveRequest);
            if (_Success != null)
            {
                _Success();
            }
        }
    }

    /// <summary>
    /// Quits to menu.
    /// </summary>
    /// <param name="_Error">The error.</param>
    public void QuitWithError(string _Error, bool _LeaveRequest = true)
    {
        Log("Try quit from table with error");
        if (this.IsNULL())
        {
            LogWarning("Can't quit: this is already null!");
            return;
        }

        if (m_Leaved)
        {
            LogWarning("Can't leave: already leaving!");
            return;
        }

        CloseTable(false, _LeaveRequest);
        if (!string.IsNullOrEmpty(_Error))
        {
            var title = Language.Get("ERROR");
            var message = _Error;
            var behaviour = UIDialog.BehaviourType.Nothing;
            UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, title, message, true, behaviour);
            StatisticManager.LogErrorMessage("QUIT_WITH_ERROR");
        }
    }

    /// <summary>
    /// See <see cref="MultiviewNode.OnDetachView()"/> for more info.
    /// </summary>

    public override void OnDetachView()
    {
        base.OnDetachView();

        if (this.IsNotNULL() && Session != null && Session.Table != null)
        {
            EventBuffer.FinishListenTable(Session.Table.ID);
        }

        if (this.IsNotNULL())
        {
            Remove();
        }
    }

    /// <summary>
    /// See <see cref="UINode.DoAwake()"/> for more info.
    /// </summary>
    protected override void DoAwake()
    {
        base.DoAwake();

        if (!IsTutorial)
        {
            ++m_TablesQty;
        }

        if (m_TablesQty > 0)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        EventSink.ChatMessage += EventSink_ChatMessage;

        if (UIRender.instance != null)
        {
            WinnerFrame = UIWinnerFrame.Create(this, "winner_effect", new Rect(0, 0, GUIPlayerViewPortrait.DEFAULT_WIDTH, GUIPlayerViewPortrait.DEFAULT_HEIGHT), false);
        }

        LeaveRequest = true;
    }

    /// <summary>
    /// See <see cref="UINode.DoDestroy()"/> for more info.
    /// </summary>
    protected override void DoDestroy()
    {
        base.DoDestroy();

        if (!IsTutorial)
        {
            --m_TablesQty;
        }

        if (m_TablesQty == 0)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        EventSink.ChatMessage -= EventSink_ChatMessage;
        UnsubscribeGUICameraEvents();

        if (DialogManager.instance != null)
        {
            DialogManager.instance.Show();
        }

        if (EventManager.instance != null)
        {
            EventManager.instance.StopDelayEvents(EventManager.GameEventTypes);
        }

        if (SoundManager.instance != null)
        {
            SoundManager.instance.StopAllVoicesAndCleanQueue();
        }

        if (WinnerFrame.IsNotNULL())
        {
            WinnerFrame.Remove(-1);
        }

        if (m_Session != null)
        {
            m_Session.SpectateChanged -= OnSpectate;
        }
    }

    /// <summary>
    /// See <see cref="UINode.OnProcessEvent(UIEvent)"/> for more info.
    /// </summary>
    /// <param name="_Event">An event to process.</param>

    public override void OnProcessEvent(UIEvent _Event)
    {
        base.OnProcessEvent(_Event);

        if (_Event.Type == UIEventType.Input)
        {
            if (_Event.KeyCode == KeyCode.Escape)
            {
                QuitToMenu(true, true);
                UseEvent(_Event);
            }
        }
    }

    /// <summary>
    /// Writes log
    /// </summary>
    public void Log(string _Log)
    {
        Print.Log(PrefixLog(_Log));
    }

    /// <summary>
    /// Writes log warning
    /// </summary>
    public void LogWarning(string _Log)
    {
        Print.LogWarning(PrefixLog(_Log));
    }

    public void LogError(string _Log)
    {
        Print.LogError(PrefixLog(_Log));
    }

    #endregion

    #region Event handlers


    protected virtual void OnPlayerAdded(PlayerBase _Obj)
    {
        var handler = PlayerAdded;

        if (handler != null)
        {
            handler(_Obj);
        }

        AddChatText(new ChatText()
        {
            Text = Utility.StringFormat(Language.Get("POKER_CHAT_PLAYER_ENTERED_GAME"), DateTime.Now.ToShortTimeString(), _Obj.Info.Nick.ToString()),
            Nick = Language.Get("DEALER")
        },
        false); 
    }



    protected void OnStartChangeView(Enum _View)
    {
        m_CameraIsMoving = true;
    }

    protected void OnFinishChangeView(Enum _View)
    {
        m_CameraIsMoving = false;
    }

    protected virtual void OnPlayerRemoved(PlayerBase _Obj)
    {
        var handler = PlayerRemoved;

        if (handler != null)
        {
            handler(_Obj);
        }

        AddChatText(new ChatText()
        {
            Text = Utility.StringFormat(Language.Get("POKER_CHAT_PLAYER_LEAVED_GAME"), DateTime.Now.ToShortTimeString(), _Obj.Info.Nick.ToString()),
            Nick = Language.Get("DEALER")
        }, 
        false);
    }


    void EventSink_ChatMessage(ChatMessageEventArgs _Args)
    {
        if (!CheckEvent(_Args))
        {
            return;
        }
        Log(_Args.Timestamp + " [CHAT] : " + _Args.Text);
        AddChatText(_Args.Text, true);
    }

    private void Update()
    {
        DoUpdate();
    }

    #endregion

    protected virtual void DoUpdate()
    {
        CheckMessage();
    }

    private void UnsubscribeGUICameraEvents()
    {
        if (m_GUICamera != null)
        {
            UnSubscribeForCameraMovingEvent();
        }
    }

    /// <summary>
    /// Closes the table.
    /// </summary>
    private void CloseTable(bool _RateMeRequest, bool _LeaveRequest)
    {
        m_Leaved = true;
        RateMeRequest = _RateMeRequest;
        LeaveRequest = _LeaveRequest;

        var slot = MultiviewManager.instance.GetSlotByView(this);
        if (slot != null)
        {
            MultiviewManager.instance.DetachViewFromSlot(slot.Value);
        }

        ReturnFromTable();

        if (Account.instance != null && Account.instance.MarathonInfo.ShowAutomatically)
        {
            UIDialogMarathon.Instantiate(true);
        }
    }

    private void OnChatHistoryUpdated(ChatEntity _Entity)
    {
        if (ChatHistoryUpdated != null)
        {
            ChatHistoryUpdated(_Entity);
        }
    }

    /// <summary>
    /// Decides if this text need to add to history or not
    /// </summary>
    /// <param name="_PlayerId">Player's id</param>
    /// <returns></returns>
    private bool NeedAddChatText(ulong _PlayerId)
    {
        // the given text is got from dealer/system 
        if (_PlayerId == 0)
        {
            return !(AllMuted || DealerMuted);
        }

        // text from playing player
        var player = Players.FirstOrDefault(_Player => _Player.Info.ID == _PlayerId);
        if (player != null)
        {
            return !(AllMuted ||
                     player.Muted || (
                       player.Info != null && (
                         player.Info.HasComplaint(ComplaintManager.ComplaintType.Behave) ||
                         player.Info.HasComplaint(ComplaintManager.ComplaintType.Trading)
                       )
                     )
                   );
        }

        // this player is not playing, but already has complaints
        if (ComplaintManager.instance.HasComplaint(_PlayerId, ComplaintManager.ComplaintType.Behave) ||
            ComplaintManager.instance.HasComplaint(_PlayerId, ComplaintManager.ComplaintType.Trading))
        {
            return false;
        }
        else 
        {
            return !ObserversMuted;
        }
    }

    /// <summary>
    /// Prefixes the log.
    /// </summary>
    /// <param name="_Log">The log.</param>
    /// <returns></returns>
    protected virtual string PrefixLog(string _Log)
    {
        return _Log;
    }

    /// <summary>
    /// Returns from table. Call Session.Return or DefaultReturn
    /// </summary>
    protected virtual void ReturnFromTable()
    {
        if (Session.Return != null)
        {
            Session.Return();
            return;
        }

        DefaultReturn();
    }

    /// <summary>
    /// Defaults the return.
    /// </summary>
    protected virtual void DefaultReturn()
    {
        MenuMain.Instantiate();
    }

    /// <summary>
    /// Occurs when spectate changed.
    /// </summary>
    /// <param name="_Spectate">The spectate.</param>
    protected virtual void OnSpectate(bool _Spectate)
    {
        if (!_Spectate && !Session.Tournament && Account.instance != null)
        {
            Account.instance.SetMaxPlayedDeskCategoryID(Session.Table.GameID, Session.Table.Buyin);
        }
    }

    private void CheckMessage()
    {

        if (!m_CameraIsMoving)
        {
            LoadMessage();
        }
    }


    protected virtual void SubscribeForCameraMovingEvent()
    {
        GUICamera.StartChangeView += OnStartChangeView;
        GUICamera.FinishChangeView += OnFinishChangeView;
    }

    protected virtual void UnSubscribeForCameraMovingEvent()
    {
        GUICamera.StartChangeView -= OnStartChangeView;
        GUICamera.FinishChangeView -= OnFinishChangeView;
    }


    /// <summary>
    /// Find out does this event apply to current table or not
    /// </summary>
    /// <param name="_Args"></param>
    /// <returns></returns>
    public virtual bool CheckEvent(GameEventArgs _Args)
    {
        return this.IsNotNULL() && Session != null && Session.Table != null && Session.Table.ID == _Args.TableID && _Args.Replay == Replay;
    }



    protected bool m_CameraIsMoving = false;
}

public abstract class TableLoader : MonoBehaviour
{
    public virtual GameID SupportGameID { get { return GameID.INVALID; } }

    /// <summary>
    /// Do free action, select seat
    /// </summary>
    /// <param name="_Join"></param>
    /// <param name="_Return"></param>
    public abstract void Play(TableInfo _Join, Action _Return, bool _ChipsDialog = false, bool _IsPlayNow = false);
    public abstract void Play(TableInfo _Join, int _Place, Action _Return, bool _ChipsDialog = false, bool _IsPlayNow = false);
    public abstract void Create(TableInfo _Join, Action _Return);
    public abstract void Observe(TableInfo _Join, Action _Return);
    public abstract void PlayNow(Action _Return);
    public abstract void RequestInfo(TableInfo _Table, Action<TableInfo> _Success, Action<string> _Failed);
    public abstract void Leave(TableInfo _Table, Action _Success);

    protected void FreeResources()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        UIRuntimeAtlas.DefragmentateAtlases(true);
    }

    protected bool CheckServerIDIsValid(string _ServerID)
    {
        if (!string.IsNullOrEmpty(_ServerID) && GameClient.instance.ConnectedServerID != _ServerID)
        {
            Print.LogWarning(string.Format("Reconnect from '{0}' to '{1}'", GameClient.instance.ConnectedServerID, _ServerID));

            GameClient.instance.ChangeServer(_ServerID, true, true);

            return false;
        }

        return true;
    }

    protected void InstantiateCreateTableError()
    {
        var title = Language.Get("ERROR");
        var message = Language.Get("ERROR_PACKET_CREATE_TABLE");
        var behaviour = UIDialog.BehaviourType.HideIfHidden;
        UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, title, message, true, behaviour);
        StatisticManager.LogErrorMessage("ERROR_PACKET_CREATE_TABLE");
    }
}
