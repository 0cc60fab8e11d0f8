/*
 * Shows a player's statistics panel: a row of up to four game icons at the top, and label rows at
 * the bottom for games played, best win and start date. A location button is added when
 * m_Player.IsAccount and _ShowLocation are both true. Create builds both parts from the player's
 * current stats, then starts a coroutine that fetches fresh stats from the server. Update runs
 * each frame: it rewrites the games, best win and location texts when the player's values differ
 * from the cached ones, and it resets every icon's alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayerProfileStatistics : UINode {

    /// <summary>
    /// Icons of games the player has played, and of the current game for an account player, are
    /// drawn opaque; all others are drawn at half alpha.
    /// </summary>
    private const float PLAYING_GAME_ALPHA = 1.0f;
    private const float NON_PLAYING_GAME_ALPHA = 0.5f;
    private const int MAX_COUNT_GAMES = 4;

    private PlayerInfo m_Player;
    private Table m_Table;

    /// <summary>
    /// Icons keyed by game ID, so Update can recompute each alpha.
    /// </summary>
    private Dictionary<GameID, UINode> m_GameIcons = new Dictionary<GameID, UINode>();

    private UILabel m_LocationNode;
    private string m_Location;

    private UIText m_GamesNode;
    private int m_Games;

    private UIText m_BestWinNode;
    private long m_BestWin;

    public static UIPlayerProfileStatistics Create(UINode _Group, string _ID, Rect _Rect, PlayerInfo _Player,
        Table _Table, bool _ShowLocation, float _IconSize, float _HeaderWidth, float _TextHeight, float _TextOffset, float _UpperElementOffset) {

        UIPlayerProfileStatistics node = UITools.CreateObject<UIPlayerProfileStatistics>(_Group, _ID);
        node.Create(_Rect, _Player, _Table, _ShowLocation, _IconSize, _HeaderWidth, _TextHeight, _TextOffset, _UpperElementOffset);
        return node;
    }

    /// <summary>
    /// Until Create sets m_Player, this returns at once.
    /// </summary>
    private void Update() {
        if (m_Player == null)
            return;

        if (ExtensionUINode.IsNotNULL(m_LocationNode) && m_Player.Location != m_Location) {
            m_LocationNode.Text = GetLocationText(m_Location = m_Player.Location);
        }

        // Missing stats leave the games and best win texts unchanged.
        PlayerStats stats = m_Player.GetStatsByGameID(AppConfig.GAME_ID);
        if (stats != null) {
            if (ExtensionUINode.IsNotNULL(m_GamesNode) && stats.Games != m_Games) {
                m_GamesNode.Text = GetGamesText(m_Games = stats.Games);
            }
            if (ExtensionUINode.IsNotNULL(m_BestWinNode) && stats.BestWin != m_BestWin) {
                m_BestWinNode.Text = GetBestWinText(m_BestWin = stats.BestWin);
            }
        }

        // Alpha is reset every frame, so an icon follows WasPlayInGame without a rebuild.
        foreach (var icon in m_GameIcons) {
            icon.Value.Alpha = GetAlphaForGame(icon.Key);
        }
    }

    private void Create(Rect _Rect, PlayerInfo _Player, Table _Table, bool _ShowLocation, float _IconSize, float _HeaderWidth, float _TextHeight, float _TextOffset, float _UpperElementOffset) {

        Create(_Rect);

        m_Player = _Player;
        m_Table = _Table;

        CreateGameIcons(_IconSize, _UpperElementOffset);

        // Stats may still be null here; the rows then show zero until RequestStats stores stats
        // and Update shows them.
        CreateGameStats(m_Player.GetStatsByGameID(AppConfig.GAME_ID), _ShowLocation, _HeaderWidth, _TextHeight, _TextOffset);

        StartCoroutine(RequestStats());
    }

    /// <summary>
    /// Asks the server for the player's numbers, which Update then shows; a refusal shows its text in the games row.
    /// </summary>
    private System.Collections.IEnumerator RequestStats() {
        Network.Packets.GetPlayerStats request = new Network.Packets.GetPlayerStats();
        request.Params.SetAttributeValue("PLAYERID", m_Player.ID);
        GameClient.instance.Send(request);
        // Checks once per frame until the request either succeeds or carries an error message.
        while (!request.IsOK && request.ErrorMSG == null)
            yield return null;
        if (request.IsOK) {
            m_Player.SetStats(AppConfig.GAME_ID, request);
            Print.Log("Statistics of player " + m_Player.ID + ": " + m_Player.GetStatsByGameID(AppConfig.GAME_ID).Games + " games, " + m_Player.GetStatsByGameID(AppConfig.GAME_ID).GamesWon + " won");
        }
        else
            m_GamesNode.Text = request.ErrorMSG;
    }

    private float GetAlphaForGame(GameID _GameID) {
        return (m_Player.IsAccount && _GameID == AppConfig.GAME_ID) || m_Player.WasPlayInGame(_GameID) ? PLAYING_GAME_ALPHA : NON_PLAYING_GAME_ALPHA;
    }

    /// <summary>
    /// Example: with an icon size of 40, the icons sit at x 0, 50, 100 and 150.
    /// </summary>
    private void CreateGameIcons(float _IconSize, float _OffsetY) {
        Rect iconRect = new Rect(0, _OffsetY, _IconSize, _IconSize);

        int count = 0;
        foreach (GameInfo gameInfo in Account.instance.GetGames(GameInfo.OnlyEnabled, GameInfo.ByPriorityAndCurrGameFirst)) {
            // count is tested before it is incremented, so the fifth game breaks the loop and at
            // most four icons are made.
            if (count++ >= MAX_COUNT_GAMES) break;

            // Each closure captures its own local, so every icon opens its own game.
            GameInfo gameInfoLocalVar = gameInfo;
            System.Action action = delegate {
                StatisticManager.LogUIProfileEvent(m_Player, m_Table, "goto_" + gameInfoLocalVar.ID.ToString().ToLower());
                ExternalApp.Open(gameInfoLocalVar.ID, ExtensionUINode.IsNotNULL(m_Table) ? ExternalApp.Location.TABLE : ExternalApp.Location.PROFILE);
            };

            // The current game's icon gets no click action.
            UINode gameIcon = UIWebButton.Create(this, "game_icon", iconRect, AtlasManager.instance.PrefetchGameIcon(gameInfo.IconID), UIRender.GetStyle("gameid_button_hover"),
                true, gameInfo.ID != AppConfig.GAME_ID ? action : null, UIButtonHoverModificator.DarkenColor);

            gameIcon.Alpha = GetAlphaForGame(gameInfo.ID);

            // Indexer assignment, so a repeated game ID overwrites the entry instead of throwing.
            m_GameIcons[gameInfo.ID] = gameIcon;
            
            // Highlights the game the player is online in, and the current game for an account
            // player.
            if (gameInfo.ID == m_Player.OnlineGID || (m_Player.IsAccount && gameInfo.ID == AppConfig.GAME_ID)) {
                UIImage highlight = UIImage.Create(this, "highlight", iconRect, UIRender.GetStyle("profile_active_app_icon"));
                highlight.IgnoreEvents = true;
            }

            iconRect.x += _IconSize + 10;
        }
    }

    private void CreateGameStats(PlayerStats _PlayerStats, bool _ShowLocation, float _HeaderWidth, float _TextHeight, float _TextOffset) {

        // Rows are aligned to the bottom. Example: three rows of 20 with gaps of 5 need 70, so the
        // first row starts 70 above the bottom.
        int valuesCount = m_Player.IsAccount && _ShowLocation ? 4 : 3;
        float totalHeight = valuesCount * _TextHeight + (valuesCount - 1) * _TextOffset;

        Rect textRect = new Rect(RectInLCS.x, RectInLCS.yMax - totalHeight, RectInLCS.width, _TextHeight);
        m_GamesNode = CreateStatValue(textRect, _HeaderWidth, Language.Get("GAMES_PLAYED"), GetGamesText(m_Games = _PlayerStats == null ? 0 : _PlayerStats.Games));
        textRect.y += textRect.height + _TextOffset;
        m_BestWinNode = CreateStatValue(textRect, _HeaderWidth, Language.Get("BEST_AMOUNT"), GetBestWinText(m_BestWin = _PlayerStats == null ? 0 : _PlayerStats.BestWin));
        textRect.y += textRect.height + _TextOffset;
        CreateStatValue(textRect, _HeaderWidth, Language.Get("STARTED_PLAY"), GetRegistrationText(m_Player.Registration));
        textRect.y += textRect.height + _TextOffset;

        if (m_Player.IsAccount && _ShowLocation) {
            UIText.Create(this, "games_header", new Rect(textRect.x, textRect.y, _HeaderWidth, textRect.height), Language.Get("PROFILE_LOCATION").ToUpperInvariant(), UIRender.GetStyle("profile_statistics"));
            // The location button is twice the row height and starts one row height plus one unit
            // above the row's top.
            m_LocationNode = UIButton.Create(this, "button", new Rect(textRect.x + _HeaderWidth, textRect.y - textRect.height - 1, textRect.width - _HeaderWidth, 2 * textRect.height),
                GetLocationText(m_Location = m_Player.Location), UIRender.GetStyle("profile_location_edit_icon"), delegate(){
                    StatisticManager.LogUIButtonClick("update_location");
                    GameManager.instance.UpdateLocation();
                }, UIButtonHoverModificator.DarkenColor);
        }
    }

    /// <summary>
    /// The header goes in the left _HeaderWidth and the value fills the rest. Only the value node
    /// is returned, so its text can be updated later.
    /// </summary>
    private UIText CreateStatValue(Rect _Rect, float _HeaderWidth, string _Header, string _Value) {
        UIText.Create(this, "games_header", new Rect(_Rect.x, _Rect.y, _HeaderWidth, _Rect.height), _Header.ToUpperInvariant(), UIRender.GetStyle("profile_statistics"));
        return UIText.Create(this, "games_value", new Rect(_Rect.x + _HeaderWidth, _Rect.y, _Rect.width - _HeaderWidth, _Rect.height), _Value, UIRender.GetStyle("profile_statistics"));
    }

    private string GetGamesText(int _Games) {
        return _Games.ToString();
    }

    private string GetBestWinText(long _BestWin) {
        return Utility.ToDisplayCurrencyString(_BestWin, true, false, true, true);
    }

    private string GetRegistrationText(System.DateTime _RegDate) {
        return _RegDate.ToString(CultureManager.ShortDatePattern);
    }

    private string GetLocationText(string _Location) {
        // Example: "Paris" becomes "PARIS"; null or empty gives the unknown-location text in
        // capitals.
        string location = string.IsNullOrEmpty(_Location) ? _Location : _Location.ToUpperInvariant();
        return string.IsNullOrEmpty(location) ? Language.Get("PROFILE_LOCATION_UNKNOWN").ToUpperInvariant() : location;
    }
}
