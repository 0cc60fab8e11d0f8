/*
 * Runs the login screen. The static entry points tear down the other menus and the connection,
 * then attach a fresh instance to the top-left slot. When the instance attaches, it either builds
 * the form (social, guest and e-mail/password login) or starts an automatic login, as the
 * LoginManager workflow decides. Every login path hands its promise to CommonLogin, which shows a
 * splash and wires the fail, cancel and success handlers. On success, all views are rebuilt while
 * the splash progress runs from 0.5 to 1, and then a table is joined. A static flag that the entry
 * points share with OnAttachView stops the default login while a view attaches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Menu/Login")]
public class MenuLogin : MultiviewNode
{
    /// <summary>
    /// Splash progress reached during the network login. The other half is filled while the default
    /// views are built, so a view-building progress of 0.5 shows as 0.5 + 0.5 * 0.5 = 0.75.
    /// </summary>
    private const float LOGIN_PROGRESS_LIMIT = 0.5f;

    /// <summary>
    /// LoginFailed maps this sentinel to an empty message, so the error group is hidden instead of
    /// showing the sentinel text.
    /// </summary>
    public const string USER_CANCELLED_LOGIN = "USER_CANCELLED_LOGIN";

    /// <summary>
    /// Static so it outlives the destroyed view. It stays 0 until a login completes and the splash
    /// is gone, then holds Time.realtimeSinceStartup at that moment.
    /// </summary>
    static float m_InitTime = 0;

    /// <summary>
    /// Mirrors the text fields through their TextChanged handlers. CreateView seeds it from
    /// Account.instance.Login, and PokerLogin and UpdateLoginCondition read it.
    /// </summary>
    string m_Login = string.Empty;
    string m_Password = string.Empty;

    private bool StopDefaultLogin {
        get { return m_StopDefaultLoginType; }
    }

    /// <summary>
    /// When true, OnAttachView neither builds the form nor starts an automatic login. Relogin keeps
    /// it true until its dialog button is pressed, while Login clears it right after the attach.
    /// </summary>
    private static bool m_StopDefaultLoginType = false;

    #region UI elements

    /// <summary>
    /// All UI fields are null until CreateView runs, so the handlers that can fire earlier check
    /// them with IsNotNULL first.
    /// </summary>
    UITextField m_LoginTF;
    UITextField m_PassTF;
    /// <summary>
    /// Parent of all form content, so OnKeyboardRectChanged can shift the whole form with one
    /// offset.
    /// </summary>
    UINode m_MoveGroup;

    /// <summary>
    /// Its Condition, set by UpdateLoginCondition, also decides whether confirming the password
    /// field logs in.
    /// </summary>
    UIButton m_LoginPoker;

    UINode m_ErrorGroup;
    UIText m_ErrorText;

    UISkin m_Skin;
    #endregion

    /// <summary>
    /// Lets UpdateErrorMessage build the form lazily, for example when an automatic login in the
    /// Auto workflow fails and no form exists yet.
    /// </summary>
    bool m_ViewCreated = false;

    #region Static Instantiate

    /// <summary>
    /// Resets the client to a logged-out state before showing the screen. It stops table loading
    /// and coroutines, destroys every menu, resets notifications, logs out, disconnects and clears
    /// pending requests. Attaching the new view last runs OnAttachView against that clean state.
    /// </summary>
    public static void Instantiate(bool _AutoLogin, bool _Quit) {

        TableManager.instance.StopLoadingTable();

        Print.Log("MenuLogin Instantiate: Autologin = " + _AutoLogin);

        MultiviewManager.instance.StopAllCoroutines();
        MenuMain.DestroyInstance();
        MenuStore.DestroyInstance();
        MenuFriends.DestroyInstance();
        MenuSignals.DestroyInstance();
        MenuHelp.DestroyInstance();
        MenuSettings.DestroyInstance();
        MenuProfile.DestroyInstance();
        MenuQuests.DestroyInstance();
        MenuTournaments.DestroyInstance();
        UIMultiviewTutorial.KillTutorial();
        MenuLobby.DestroyInstance();
        UIDialogGiftsShop.DestroyInstance();

        UIBlurredLoader.DestroyInstance();

        NotificationManager.instance.Reset();

        // The &= can only turn auto-login off. Passing true leaves the current setting unchanged.
        Account.AutoLogin &= _AutoLogin;
        Account.instance.DoLogout(_Quit);
        Account.instance.Status = AccountStatus.Disconnect;
        GameClient.instance.Disconnect(_Quit);
        GameClient.instance.ClearRequests(true);
        UISplash.HardRemove();

        // This triggers OnAttachView, so any m_StopDefaultLoginType value must already be set
        // before this call.
        MenuUtils.DetachAllAndAttachNew<MenuLogin>(MultiviewSlot.TopLeft);
    }

    /// <summary>
    /// The flag is raised before Instantiate, so the attached view stays empty behind a splash and
    /// a dialog showing the localized _Error. The dialog button removes the splash, clears the flag
    /// and calls Instantiate again, which this time runs the normal workflow.
    /// </summary>
    public static void Relogin(string _Error = "MESSAGES_EVENT_CROSSLOGIN_TEXT") {
        m_StopDefaultLoginType = true;

        Instantiate(true, false);
        UISplash.Instantiate();
        System.Action action = delegate {
            UISplash.DestroyInstance();
            m_StopDefaultLoginType = false;
            MenuLogin.Instantiate(true, false);
        };
        UIContentButton[] contentButtons = {
            new UIContentButton() {
                Text = Language.Get("MESSAGES_EVENT_CROSSLOGIN_BUTTON"),
                Delegate = action
            }
        };

        UIDialogText.Instantiate("CROSSLOGIN", Language.Get("MESSAGES_EVENT_CROSSLOGIN_TITLE"),
            Language.Get(_Error), contentButtons, UIPriority.Splash);

        StatisticManager.LogErrorMessage(_Error);
    }

    /// <summary>
    /// Used by LoginCancelled in the OnlyAuto workflow, where no form exists to show the error.
    /// </summary>
    public static void ConnectionFailedDialog() {
        Relogin("ERROR_CANT_CONNECT_TO_SERVER");
    }

    /// <summary>
    /// Opens the login screen to end a login begun elsewhere (after registering) as its own logins end: the main
    /// view on success, the form with the error otherwise.
    /// </summary>
    public static void Login(Promises.Promise<Network.Packets.Login.ResponseArgs> _LoginPromise) {
        // Set while the view attaches, so OnAttachView starts no login of its own.
        m_StopDefaultLoginType = true;
        MenuLogin view = MenuUtils.DetachAllAndAttachNew<MenuLogin>(MultiviewSlot.TopLeft);
        // Cleared right away so later attaches behave normally. The login is then finished on the
        // instance that was just attached.
        m_StopDefaultLoginType = false;
        view.CommonLogin(_LoginPromise);
    }

    #endregion

    #region UI callbacks

    /// <summary>
    /// Adds Input to the base events so OnProcessEvent receives key presses such as Escape.
    /// </summary>
    public override UIEventType SupportEvents { get { return base.SupportEvents | UIEventType.Input; } }

    #endregion

    #region MultiviewNode functions

    public static float InitTime {
        get { return m_InitTime; }
    }

    /// <summary>
    /// Активная прямоугольная область экрана. При открытии клавиатуры экран перемещается так, чтобы
    /// поле ввода было видно.
    /// </summary>
    /// <value>The essential rect.</value>
    Rect EssentialRect {
        get {
            // Spans y 397 to 627 in local coordinates, which covers the error group (from 397),
            // the fields (415–528) and the login and register buttons (551–602).
            return new Rect(0f, 397f, RectInLCS.width, 230f);
        }
    }

    /// <summary>
    /// The All workflow builds the form only. Auto and OnlyAuto start the automatic login behind a
    /// splash, and only Auto can later get a form through UpdateErrorMessage on failure.
    /// </summary>
    public override void OnAttachView(MultiviewSlot _Slot, UINode _Group) {
        base.OnAttachView(_Slot, _Group);
        Print.Log("MenuLogin::OnAttachView");

        if (!m_StopDefaultLoginType) {
            if (LoginManager.Instance.Workflow == LoginManager.LoginWorkflow.All) {
                CreateView();
            }

            if (LoginManager.Instance.Workflow == LoginManager.LoginWorkflow.Auto || LoginManager.Instance.Workflow == LoginManager.LoginWorkflow.OnlyAuto) {
                UISplash.Instantiate();
                CommonLogin(LoginManager.Instance.AutoLogin());
            }
        }
    }

    /// <summary>
    /// Called when the view is detached from the manager with the Detach action.
    /// </summary>
    public override void OnDetachView() {
        base.OnDetachView();
        // Each attach creates a new instance, so a detached one is destroyed rather than reused,
        // which runs DoDestroy.
        GameObject.Destroy(gameObject);
    }

    public override void OnProcessEvent(UIEvent _Event) {
        base.OnProcessEvent(_Event);
        if (_Event.Type == UIEventType.Input) {
            // Escape goes to the app-exit prompt and is consumed so no other node handles it.
            if (_Event.KeyCode == KeyCode.Escape) {
                Print.LogError("Catch escape");
                MenuUtils.TryExitFromApp();
                UseEvent(_Event);
            }
        }
    }
    #endregion

    #region UINode functions

    protected override void DoAwake() {
        base.DoAwake();
        Create(UICamera.viewPort);
    }

    /// <summary>
    /// References are dropped before UnloadUnusedAssets so the loaded login skin no longer counts
    /// as used.
    /// </summary>
    protected override void DoDestroy() {
        base.DoDestroy();
        m_MoveGroup = null;

        m_LoginPoker = null;
        m_ErrorGroup = null;
        m_ErrorText = null;
        m_Skin = null;

        UnityEngine.Resources.UnloadUnusedAssets();
    }

    #endregion

    #region MenuLogin UI

    /// <summary>
    /// Does nothing in the OnlyAuto workflow. Otherwise it builds the form if needed. A non-empty
    /// text shows the group with that text, while an empty one hides the group and leaves the label
    /// text as it was.
    /// </summary>
    private void UpdateErrorMessage(string _Error) {
        if (LoginManager.Instance.Workflow != LoginManager.LoginWorkflow.OnlyAuto) {
            if (!m_ViewCreated) {
                CreateView();
            }

            if (!string.IsNullOrEmpty(_Error)) {
                if (m_ErrorGroup.IsNotNULL()) {
                    m_ErrorGroup.gameObject.SetActive(true);
                }
                if (m_ErrorText.IsNotNULL()) {
                    m_ErrorText.Text = _Error;
                }
            }
            else {
                if (m_ErrorGroup.IsNotNULL()) {
                    m_ErrorGroup.gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion

    #region Login

    void LoginSplash() {
        // Passes LOGIN_PROGRESS_LIMIT as the first argument, the same value
        // TryJoinTableOrOpenMainMenu starts its progress from.
        UISplash.Instantiate(Language.Get("GENERAL_CONNECT_TO_SERVER"));
        UISplash.SetProgressRange(LOGIN_PROGRESS_LIMIT, 3f, 0.1f);
    }

    void PokerLogin() {
        // Reached from the login button, or from confirming the password field when the button's
        // Condition is true.
        CommonLogin(LoginManager.Instance.PokerLogin(m_Login, m_Password));
    }

    void GuestLogin() {
        CommonLogin(LoginManager.Instance.GuestLogin());
    }

    void SocialLogin() {
        CommonLogin(LoginManager.Instance.SocialLogin());
    }

    /// <summary>
    /// Shared end of every login: the manual ones, the automatic one from OnAttachView and the one
    /// passed to Login. LoginCheckUpdate and LoginSuccess both receive the same response. The
    /// trailing handlers only log the outcome.
    /// </summary>
    void CommonLogin(Promises.Promise<Network.Packets.Login.ResponseArgs> _LoginPromise) {
        Print.Log("Common login");
        LoginSplash();

        // In OnlyAuto the splash is kept, because LoginFailed then goes through LoginCancelled to
        // Relogin, whose own splash is removed by its dialog button.
        _LoginPromise.OnFail(delegate(string s) {
            LoginFailed(s);
            if (LoginManager.Instance.Workflow != LoginManager.LoginWorkflow.OnlyAuto) {
                UISplash.DestroyInstance();
            }
        });

        _LoginPromise.OnCancel(delegate(string s) {
            // FIX: дело в том, что если успешный вход произошел (т.е. покерный успешно заработал), то при клике на кнопку из дешборда 
            // сработает промис логина DigitsLoginPromise в котором он отменит вход т.к. ошибки не будет. В итоге будет сломан ТОП.
            // для таких случаев если наша вьюшка куда отсоединена, то просто выходим из данного коллбэка
            if (this.IsNULL()) {
                return;
            }

            LoginCancelled();
            if (LoginManager.Instance.Workflow != LoginManager.LoginWorkflow.OnlyAuto) {
                UISplash.DestroyInstance();
            }
        });

        // Registered before LoginSuccess, so an update notice is attached to the promise ahead of
        // the table and menu handling.
        _LoginPromise.OnSuccess(LoginCheckUpdate);
        _LoginPromise.OnSuccess(LoginSuccess);

        _LoginPromise.OnSuccess(delegate {
            Print.Log("Login success");
        });

        _LoginPromise.OnFail(delegate(string s) {
            Print.LogError("Login fail: " + s);
        });

        _LoginPromise.OnCancel(delegate(string s) {
            Print.LogError("Login cancel: " + s);
        });
    }

    /// <summary>
    /// Acts only when the response carries a non-empty UpdatePath. For an essential update, both
    /// buttons quit the application and Update also opens the URL. Otherwise either button just
    /// closes the dialog.
    /// </summary>
    void LoginCheckUpdate(Network.Packets.Login.ResponseArgs _Response) {
        if (_Response != null && !string.IsNullOrEmpty(_Response.UpdatePath)) {
            // Declared before assignment so the button delegates can capture the variable and
            // remove the dialog once it exists.
            UIDialogModal dialog = null;
            dialog = UIDialogText.Instantiate(
                UIDialogModal.DEFAULT_ID,
                Language.Get("LOGIN_NEW_VERSION_TITLE"),
                Utility.StringFormat(Language.Get(_Response.EssentialUpdate ? "LOGIN_NEW_VERSION_ESSENTIAL_TEXT" : "LOGIN_NEW_VERSION_TEXT"), AppConfig.LOCALIZED_TITLE_NAME),
                new UIContentButton[] { new UIContentButton() { Text = Language.Get("MENU_BASE_OPENURL_CANCEL"), Delegate = delegate {
                            // FIX quit application if _Response.EssentialUpdate
                            if (_Response.EssentialUpdate) {
                                GameManager.ApplicationQuit();
                            }
                            else {
                                dialog.Remove(false);
                            }
                } },
                new UIContentButton() { Text = Language.Get("UPDATE"), Type = UIContentButton.ButtonType.Positive, Delegate = delegate {
                    Application.OpenURL(_Response.UpdatePath);
                    // FIX quit application if _Response.EssentialUpdate
                    if (_Response.EssentialUpdate) {
                        GameManager.ApplicationQuit();
                    }
                    else {
                        dialog.Remove(false);
                    }

                } } });
        }
    }

    /// <summary>
    /// A null response or null Tables list only logs and returns, so the status set here and the
    /// menu build are skipped.
    /// </summary>
    void LoginSuccess(Network.Packets.Login.ResponseArgs _Response) {
        if (_Response == null) {
            Print.LogError("LoginSuccess: _Response is null!");
            return;
        }

        if (_Response.Tables == null) {
            Print.LogError("LoginSuccess: _Response.Tables is null!");
            return;
        }

        Account.instance.Status = AccountStatus.Processing;
        // The tables are copied into a new list before being handed to TryJoinTableOrOpenMainMenu.
        TryJoinTableOrOpenMainMenu(new List<TableInfo>(_Response.Tables));
    }

    /// <summary>
    /// LoginCancelled runs first, so its generic message is then replaced. A null or empty error
    /// becomes the can't-connect text, the cancel sentinel becomes empty (the group is hidden), and
    /// any other error is shown as is. Metrics get "" for a null error.
    /// </summary>
    void LoginFailed(string _Error) {
        LoginCancelled();

        UpdateErrorMessage(string.IsNullOrEmpty(_Error) ? Language.Get("ERROR_CANT_CONNECT_TO_SERVER") :
            (_Error == USER_CANCELLED_LOGIN ? string.Empty : _Error));
        MetricsManager.instance.Send(MetricsEventType.LOGIN_ERROR, new Dictionary<string, string>() { { "text", _Error
            != null ? _Error : string.Empty } });
        StatisticManager.LogApplicationLoaded("login");
    }

    void LoginCancelled() {
        Print.Log("[MenuLogin] Login cancelled");

        // The OnlyAuto workflow has no form, so the failure is shown through Relogin's dialog. The
        // UpdateErrorMessage below then does nothing.
        if (LoginManager.Instance.Workflow == LoginManager.LoginWorkflow.OnlyAuto) {
            ConnectionFailedDialog();
        }

        UpdateErrorMessage(Language.Get("ERROR_CANT_CONNECT_TO_SERVER"));
    }

    /// <summary>
    /// Returns false only for a table the TableManager doesn't support, and true otherwise. With
    /// full info, a table the account sits at, or a single table, is played and any other is
    /// observed. Without full info it is observed and its table info is requested. MenuMain opens
    /// once either call completes.
    /// </summary>
    private bool TryJoinTable(TableInfo _Table, bool _HasFullInfo) {
        if (!TableManager.instance.IsSupport(_Table)) {
            return false;
        }

        if (_HasFullInfo) {
            if (_Table.HasPlayer(Account.instance.ID) || _Table.IsSingle) {
                TableManager.instance.Play(_Table, () => MenuMain.Instantiate());
            }
            else {
                TableManager.instance.Observe(_Table, () => MenuMain.Instantiate());
            }
        }
        else {
            TableManager.instance.Observe(_Table, () => MenuMain.Instantiate(), _RequestTableInfo: true);
        }

        return true;
    }

    /// <summary>
    /// Detaching all views also destroys this view through OnDetachView. The default views are then
    /// built while the splash advances, and only after the splash is removed are tables joined,
    /// bonuses shown and the status set to Logged.
    /// </summary>
    void TryJoinTableOrOpenMainMenu(List<TableInfo> _Tables) {
        Print.Log("Detach menu login");

        Print.Log("Find tables in login packet: " + (_Tables != null ? _Tables.Count : 0));

        MultiviewManager.instance.DetachAllViews();
        MultiviewManager.instance.InstantiateDefaultViews(
            (_Progress) => {

                // Maps view-building progress onto the remaining splash range, for example 0.5
                // gives 0.5 + 0.5 * (1 - 0.5) = 0.75. Each step then waits 0.1 s.
                UISplash.SetProgressRange(LOGIN_PROGRESS_LIMIT + _Progress * (1f - LOGIN_PROGRESS_LIMIT), 1f);
                return new WaitForSeconds(0.1f);
            },
            () => {
                UISplash.DestroyInstance(true, () => {
                    Print.Log("MenuLogin splash remove");

                    bool tableJoin = false;
                    // Only the first supported table is joined, and every table after it is left.
                    // Unsupported tables before the join are neither joined nor left, so [A
                    // unsupported, B, C] skips A, joins B and leaves C.
                    foreach (TableInfo table in _Tables) {
                        if (!tableJoin) {
                            tableJoin = TryJoinTable(table, true);
                        }
                        else {
                            TableManager.instance.Leave(table, null);
                        }
                    }

                    // The lottery event fires only when no table was joined, no tutorial is
                    // running, and either the daily bonus is unavailable or there is no marathon
                    // info. The prize is then zeroed so it is shown once.
                    if (!tableJoin) {
                        if (!UIMultiviewTutorial.TutorialInProgress() &&
                            (RemoteConfig.DailyBonusUnavailable || Account.instance.MarathonInfo == null)) {
                            if (Account.instance.LotteryPrize > 0.0) {
                                EventSink.InvokeEverydayLottery(new EverydayLotteryEventArgs(false, DateTime.Now, 0,
                                    (long)Account.instance.LotteryPrize, Language.Get("MESSAGES_EVENT_EVERY_DAY_LOTTERY_TEXT")));
                                Account.instance.LotteryPrize = 0;
                            }
                        }
                    }

                    StatisticManager.LogApplicationLoaded("main_menu");

                    // Logged is set only here, after the splash is gone. Until then the status
                    // stays Processing.
                    Account.instance.Status = AccountStatus.Logged;
                    m_InitTime = Time.realtimeSinceStartup;
                    Print.LogError("Loading time: " + m_InitTime);
                });
            });
    }
    #endregion

    #region Interfaces
    /// <summary>
    /// Removes any splash and builds the whole form under m_MoveGroup, placing elements from the
    /// horizontal centre (RectInLCS.width * 0.5) with fixed offsets.
    /// </summary>
    void CreateView() {
        UISplash.HardRemove();

        m_Skin = (UISkin)Resources.Load("Skins/Login", typeof(UISkin));
        if (m_Skin == null) {
            Print.LogError("Cant load skin for login");
        }

        if (m_Skin != null) {
            UIRender.ValidateSkin(m_Skin);
        }

        // Prefills the login field with the account's stored login. The password starts as
        // whatever m_Password holds.
        m_Login = Account.instance.Login;

        // back
        UIUtils.CreateBackground(this, UIUtils.EBackroundType.Main);
        // content
        m_MoveGroup = UINode.Create(this, "move_group", RectInLCS);
        float x = 0f;
        float y = 12f;
        Rect labelRect = new Rect(x, y, RectInLCS.width, 70f);
        UIText.Create(m_MoveGroup, "title", labelRect, Language.Get("LOGIN_TITLE"), m_Skin.GetStyle("menu_login_title"));

        #region login buttons

        float loginButtonHeight = 261f;
        float loginButtonWidth = 231f;
        float loginButtonY = 45f + 67f;//67f for existing bonus on login button

        ILoginInterfaceProvider menuLoginInterfaceProvider = SocialManager.Instance as ILoginInterfaceProvider;

        string socialButtonLabel = menuLoginInterfaceProvider != null ? menuLoginInterfaceProvider.LoginLabel : string.Empty;
        string guestButtonLabel = Language.Get("LOGIN_GUEST");

        UIStyle labelStyle = UIRender.GetStyle("button_login_label");

        RectOffset rectOffset = labelStyle.Padding;
        float labelWidth = loginButtonWidth - rectOffset.horizontal;
        float labelHeight = loginButtonHeight - rectOffset.vertical;

        UIStyle facebookLabelStyle = labelStyle.GetFitStyle(socialButtonLabel, labelWidth, labelHeight);
        UIStyle guestLabelStyle = labelStyle.GetFitStyle(guestButtonLabel, labelWidth, labelHeight);

        // Both labels use the smaller of the two fitted font sizes, so they match and both fit.
        // For example, social fitting at 30 and guest at 36 gives 30 for both.
        labelStyle = facebookLabelStyle.FontSize < guestLabelStyle.FontSize ? facebookLabelStyle : guestLabelStyle;

        float socialButtonOffset = -262f;
        // x = width/2 - 262 + 21 = width/2 - 241, left of centre. The guest button sits at width/2
        // + 12.
        Rect facebookButtonRect = new Rect(RectInLCS.width * 0.5f + socialButtonOffset + 6f + 15f, loginButtonY, loginButtonWidth, loginButtonHeight);

        if (menuLoginInterfaceProvider != null) {
            UIButton.Create(m_MoveGroup, "button_social", facebookButtonRect, true, true, false, string.Empty, delegate(UINode _GroupNode) {
                UIImage.Create(_GroupNode, "button_social_icon", _GroupNode.RectInLCS, m_Skin.GetStyle(menuLoginInterfaceProvider.LoginIcon));
                UIText.Create(_GroupNode, "button_social_label", _GroupNode.RectInLCS, socialButtonLabel, labelStyle);
            }, menuLoginInterfaceProvider.LoginButton, SocialLogin, UIButtonHoverModificator.AppearingEffect);

            // The bonus sticker is drawn only for a non-zero social bonus, left of the social
            // button at width/2 - 433. Its three text rows are at y 67, 123 and 158, inset by the
            // sticker's padding.
            if (SocialManager.Instance.Bonus != 0) {
                UIStyle bonusStickerStyle = m_Skin.GetStyle("facebook_bonus_sticker");
                UIStyle smallTextStyle = m_Skin.GetStyle("facebook_bonus_small_text");
                UIStyle bigTextStyle = m_Skin.GetStyle("facebook_bonus_big_text");
                UIStyle bonusTextStyle = m_Skin.GetStyle("facebook_bonus_bonus_text");

                string bonusString = Utility.ToDisplayCurrencyString(SocialManager.Instance.Bonus);
                UISize bonusStickerSize = bonusStickerStyle.SpriteSize;

                float bonusOffset = -171f;
                UIImage.Create(m_MoveGroup, "bonus_sticker", new Rect(RectInLCS.width * 0.5f + socialButtonOffset + bonusOffset, 36f + 67f, bonusStickerSize.width, bonusStickerSize.height), bonusStickerStyle);
                UIText.Create(m_MoveGroup, "bonus_text1", bonusStickerStyle.Padding.Remove(new Rect(RectInLCS.width * 0.5f + socialButtonOffset + bonusOffset, 67f, bonusStickerSize.width, bonusStickerSize.height)), Language.Get("LOGIN_FACEBOOK_BONUS_TEXT1"), smallTextStyle);
                UIText.Create(m_MoveGroup, "bonus_text2", bonusStickerStyle.Padding.Remove(new Rect(RectInLCS.width * 0.5f + socialButtonOffset + bonusOffset, 123f, bonusStickerSize.width, bonusStickerSize.height)), bonusString, bonusTextStyle);
                UIText.Create(m_MoveGroup, "bonus_text3", bonusStickerStyle.Padding.Remove(new Rect(RectInLCS.width * 0.5f + socialButtonOffset + bonusOffset, 158f, bonusStickerSize.width, bonusStickerSize.height)), Language.Get("LOGIN_FACEBOOK_BONUS_TEXT2"), bigTextStyle);
            }
        }

        Rect guestButtonRect = new Rect(RectInLCS.width * 0.5f + (-9f) + 6f + 15f, loginButtonY, loginButtonWidth, loginButtonHeight);
        // Without a social provider, the guest button moves to the midpoint of the two slots:
        // (-241 + 12) / 2 = -114.5 from the centre.
        UIButton.Create(m_MoveGroup, "button_guest", menuLoginInterfaceProvider != null ? guestButtonRect : new Rect((guestButtonRect.x + facebookButtonRect.x) / 2f, loginButtonY, loginButtonWidth, loginButtonHeight), true, true, false, string.Empty, delegate(UINode _GroupNode) {
            UIImage.Create(_GroupNode, "button_guest_icon", _GroupNode.RectInLCS, m_Skin.GetStyle("button_login_guest_icon"));
            UIText.Create(_GroupNode, "button_guest_label", _GroupNode.RectInLCS, guestButtonLabel, labelStyle);
        }, UIRender.GetStyle("button_login_guest"), GuestLogin, UIButtonHoverModificator.AppearingEffect);

        #endregion
        // fields and buttons

        UIImage.Create(m_MoveGroup, "fields_image", new Rect(RectInLCS.width * 0.5f - 242f, 415f, 481, 112f), m_Skin.GetStyle("textfield_two_lines"));
        m_LoginTF = UITextField.Create(m_MoveGroup, "fields_login", new Rect(RectInLCS.width * 0.5f - 242f, 415f, 480f, 53f), m_Login, Language.Get("LOGIN_EMAIL"), UIRender.GetStyle("textfield_email"), 255, true, UIKeyboardType.Email, true);
        m_PassTF = UIPassField.Create(m_MoveGroup, "fields_password", new Rect(RectInLCS.width * 0.5f - 242f, 475f, 480f, 53f), m_Password, Language.Get("LOGIN_PASSWORD"), UIRender.GetStyle("textfield_password"), 255, true, UIKeyboardType.Password);

        m_LoginTF.TextChanged += delegate(string _Text) {
            m_Login = _Text;
            UpdateLoginCondition();
        };

        m_PassTF.TextChanged += delegate(string _Text) {
            m_Password = _Text;
            UpdateLoginCondition();
        };

        // Confirming the login moves to the password field. Confirming the password logs in only
        // if the button's Condition is true.
        m_LoginTF.EditingEndedChangesConfirmed += delegate(string _text) {
            m_PassTF.StartEditing();
        };

        m_PassTF.EditingEndedChangesConfirmed += delegate(string _text) {
            if (m_LoginPoker.Condition) {
                PokerLogin();
            }
        };

        // A switch request from either field moves editing to the other.
        m_LoginTF.ControlSwitchRequested += m_PassTF.StartEditing;
        m_PassTF.ControlSwitchRequested += m_LoginTF.StartEditing;

        m_LoginTF.BecomeFocusController(m_MoveGroup.UniqueID);
        m_PassTF.BecomeFocusController(m_MoveGroup.UniqueID);

        // Both fields report keyboard changes to the same handler, which moves m_MoveGroup.
        m_LoginTF.KeyboardRectChanged += OnKeyboardRectChanged;
        m_PassTF.KeyboardRectChanged += OnKeyboardRectChanged;

        UIButton.Create(m_MoveGroup, "button_forgot", new Rect(RectInLCS.width * 0.5f + 259f, 470f, 202f, 52f), Language.Get("LOGIN_FORGOT_PASSWORD"), UIRender.GetStyle("button_forgot_password"), delegate {
            UIDialogResetPassword.Instantiate();
        }, UIButtonHoverModificator.DarkeningEffect);
        UIButton.Create(m_MoveGroup, "button_register", new Rect(RectInLCS.width * 0.5f - 5f + 15f, 551, 228f, 51f), true, false, false, Language.Get("LOGIN_REGISTER_BUTTON"), ExtensionButtonType.ToStyle(UIContentButton.ButtonType.Neutral), delegate {
            MenuRegister.Instantiate();
        });
        m_LoginPoker = UIButton.Create(m_MoveGroup, "button_login", new Rect(RectInLCS.width * 0.5f - 248f - 5f + 15f, 551, 228f, 51f), true, false, false, Language.Get("LOGIN_LOGIN_BUTTON"), ExtensionButtonType.ToStyle(UIContentButton.ButtonType.Positive), PokerLogin);

        m_ErrorGroup = UINode.Create(m_MoveGroup, "error_group", new Rect(RectInLCS.width * 0.5f - 473f, 397f, 227f, 142f));
        UIStyle errorIconStyle = m_Skin.GetStyle("error_icon");
        UIImage.Create(m_ErrorGroup, "error_icon", new Rect(0f, 0f, 227f, errorIconStyle.SpriteSize.height), errorIconStyle);
        m_ErrorText = UIText.Create(m_ErrorGroup, "error_label", new Rect(0f, errorIconStyle.SpriteSize.height, 227f, 142f - errorIconStyle.SpriteSize.height), string.Empty, m_Skin.GetStyle("error_label"));

        // Set before UpdateErrorMessage runs below, otherwise that call would see no view and
        // start CreateView again.
        m_ViewCreated = true;
        UpdateLoginCondition();
        UpdateErrorMessage(string.Empty);
    }
    #endregion

    #region Event Handler

    /// <summary>
    /// The login button is enabled only when both fields are non-empty and the login is a valid
    /// e-mail address. A disabled button is drawn at 0.7 alpha.
    /// </summary>
    void UpdateLoginCondition() {
        bool login_Condition = !string.IsNullOrEmpty(m_Login) && !string.IsNullOrEmpty(m_Password) && m_Login.IsEmailAddressValid();

        if (m_LoginPoker.IsNotNULL()) {

            m_LoginPoker.Condition = login_Condition;

            // @note workaround for some color tags in localization file
            m_LoginPoker.Color = m_LoginPoker.Condition ? Color.white : new Color(1f, 1f, 1f, 0.7f);
        }
    }

    private void OnKeyboardRectChanged(Rect _rect) {
        if (m_MoveGroup.IsNotNULL()) {
            // Moves the form up just enough to keep EssentialRect above the keyboard, clamped to
            // [-397, 0]. A keyboard top at y 500 gives 500 - 627 = -127, a shift of 127 up, while
            // a top below 627 gives 0.
            m_MoveGroup.Offset = new Vector2(m_MoveGroup.Offset.x, Mathf.Clamp(_rect.y - EssentialRect.yMax, -EssentialRect.y, 0f));
        }
    }

    #endregion
}
