/*
 * Lays out a player row: a square avatar the height of the row on the left, and to its right a
 * column of text labels, one per requested property, centred vertically. CreateWithProps turns a
 * flag set into a property-to-style map and hands it to a subclass factory, which creates the node
 * and calls Create. Create stores the player and map, builds the avatar through the virtual
 * CrtUIPlayerAvatar, then builds the labels. Each label caches the value it shows, and Update
 * compares those caches with the player every frame and rebuilds all labels when one differs.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

public class UIPlayerProfileLiteBase : UINode
{
    /// <summary>
    /// Style names used when AppConfig.IS_HD is false; HD builds use the same names with an _hd
    /// suffix.
    /// </summary>
    public const string DEFAULT_NAME_STYLE = "lite_profile_name";
    public const string DEFAULT_MONEY_STYLE = "lite_profile_money";
    public const string DEFAULT_COIN_STYLE = "lite_profile_coins";
    public const string DEFAULT_LEVEL_STYLE = "lite_profile_level";
    public const string DEFAULT_STATUS_STYLE = "lite_profile_status";
    public const string DEFAULT_ID_STYLE = "lite_profile_id";
    public const string DEFAULT_LOCATION_STYLE = "lite_profile_location";
    public const string DEFAULT_LAST_THREAD_MESSAGE_STYLE = "lite_profile_last_message"; 

    private PlayerInfo m_Player;

    // Player properties
    private Dictionary<PlayerInfo.PropertyFlag, UIStyle> m_Props;
    /// <summary>
    /// The union of the keys of m_Props, set in CreatePlayerProperty. It is zero until then, so
    /// Update reads nothing from m_Player before the first build.
    /// </summary>
    private PlayerInfo.PropertyFlag m_PropsFlag;

    // Cached properties
    private string m_Nick;
    private double m_Amount;
    private double m_Gold;
    private int m_Level;
    private PlayerInfo.State m_State;
    private UInt64 m_Id;
    private string m_Location;
    /// <summary>
    /// Left inset of each label inside the text column; it is also taken off the width the label
    /// wraps to.
    /// </summary>
    private float m_Padding;
    private DateTime m_LastLogin;
    private DateTime m_LastMessageDate;

    /// <summary>
    /// Parent of all property labels; it is removed and recreated on each rebuild.
    /// </summary>
    private UINode m_Property;
    // node for player avatar
    protected UINode m_AvatarNode;
    
    /// <summary>
    /// Optional source of the last message date. Update calls it every frame while the
    /// LastMessageDate property is shown, and a null source leaves that label empty.
    /// </summary>
    protected Func<DateTime> m_GetLastMessageDate = null;

    /// <summary>
    /// Signature of the subclass factories, so CreateWithProps can build the right subclass from a
    /// flag set.
    /// </summary>
    protected delegate UIPlayerProfileLiteBase CrtDelegate(UINode _Group, string _ID, Rect _Rect, PlayerInfo _Profile,
        Dictionary<PlayerInfo.PropertyFlag, UIStyle> _Props, bool _Online, bool _ShowGame, float _Padding, Func<DateTime> _GetLastMessageDate);

    /// <summary>
    /// Each label flag set in _PropFlags adds one map entry with its HD or default style. Online
    /// and Game add no label; they only become the avatar's flags. Example: Nick | Level | Online
    /// gives a map of Nick and Level, with _Online true and _ShowGame false.
    /// </summary>
    static protected UIPlayerProfileLiteBase CreateWithProps(UINode _Group, string _ID, Rect _Rect, PlayerInfo _Profile, PlayerInfo.PropertyFlag _PropFlags, CrtDelegate _Crt, float _Padding = 0, Func<DateTime> _GetLastMessageDate = null)
	{
		Dictionary<PlayerInfo.PropertyFlag, UIStyle> props = new Dictionary<PlayerInfo.PropertyFlag, UIStyle>();
        if ((_PropFlags & PlayerInfo.PropertyFlag.Nick) != 0) {
            props.Add(PlayerInfo.PropertyFlag.Nick, 
                AppConfig.IS_HD ? UIRender.GetStyle("lite_profile_name_hd") : UIRender.GetStyle(DEFAULT_NAME_STYLE));
        }
        if ((_PropFlags & PlayerInfo.PropertyFlag.Amount) != 0) {
            props.Add(PlayerInfo.PropertyFlag.Amount, 
                AppConfig.IS_HD ? UIRender.GetStyle("lite_profile_money_hd") : UIRender.GetStyle(DEFAULT_MONEY_STYLE));
        }
        if ((_PropFlags & PlayerInfo.PropertyFlag.Coins) != 0) {
            props.Add(PlayerInfo.PropertyFlag.Coins, 
                AppConfig.IS_HD ? UIRender.GetStyle("lite_profile_coins_hd") : UIRender.GetStyle(DEFAULT_COIN_STYLE));
        }
        if ((_PropFlags & PlayerInfo.PropertyFlag.Level) != 0) {
            props.Add(PlayerInfo.PropertyFlag.Level, 
                AppConfig.IS_HD ? UIRender.GetStyle("lite_profile_level_hd") : UIRender.GetStyle(DEFAULT_LEVEL_STYLE));
        }
        if ((_PropFlags & PlayerInfo.PropertyFlag.Id) != 0) {
            props.Add(PlayerInfo.PropertyFlag.Id, 
                AppConfig.IS_HD ? UIRender.GetStyle("lite_profile_id_hd") : UIRender.GetStyle(DEFAULT_ID_STYLE));
        }
        if ((_PropFlags & PlayerInfo.PropertyFlag.Location) != 0) {
            props.Add(PlayerInfo.PropertyFlag.Location, 
                AppConfig.IS_HD ? UIRender.GetStyle("lite_profile_location_hd") : UIRender.GetStyle(DEFAULT_LOCATION_STYLE));
        }
        if ((_PropFlags & PlayerInfo.PropertyFlag.Status) != 0) {
            props.Add(PlayerInfo.PropertyFlag.Status, 
                AppConfig.IS_HD ? UIRender.GetStyle("lite_profile_status_hd") : UIRender.GetStyle(DEFAULT_STATUS_STYLE));
        }
        if ((_PropFlags & PlayerInfo.PropertyFlag.LastMessageDate) != 0) {
            props.Add(PlayerInfo.PropertyFlag.LastMessageDate, 
                AppConfig.IS_HD ? UIRender.GetStyle("lite_profile_last_message_hd") : UIRender.GetStyle(DEFAULT_LAST_THREAD_MESSAGE_STYLE));
        }
		return _Crt(_Group, _ID, _Rect, _Profile, props, (_PropFlags & PlayerInfo.PropertyFlag.Online) != 0, (_PropFlags & PlayerInfo.PropertyFlag.Game) != 0, _Padding, _GetLastMessageDate);
	}

	public PlayerInfo Player { get { return m_Player; } }

    /// <summary>
    /// Unity calls this each frame. The else-if chain stops at the first shown property whose
    /// cached value differs from the player, since any one difference rebuilds every label.
    /// </summary>
    private void Update()
    {
        bool mustUpdate = false;

        if((m_PropsFlag & PlayerInfo.PropertyFlag.Nick) != 0 && m_Nick != m_Player.Nick) {
            mustUpdate = true;
        } else if((m_PropsFlag & PlayerInfo.PropertyFlag.Amount) != 0 && m_Amount != m_Player.Amount) {
            mustUpdate = true;
        } else if((m_PropsFlag & PlayerInfo.PropertyFlag.Coins) != 0 && m_Gold != m_Player.Gold) {
            mustUpdate = true;
        } else if((m_PropsFlag & PlayerInfo.PropertyFlag.Level) != 0 && m_Level != m_Player.Level) {
            mustUpdate = true;
        } else if((m_PropsFlag & PlayerInfo.PropertyFlag.Id) != 0 && m_Id != m_Player.ID) {
            mustUpdate = true;
        } else if((m_PropsFlag & PlayerInfo.PropertyFlag.Location) != 0 && m_Location != m_Player.Location) {
            mustUpdate = true;
        } else if((m_PropsFlag & PlayerInfo.PropertyFlag.Status) != 0 &&
            (m_LastLogin != m_Player.LastLogin || m_State != m_Player.GetState())) {
            // Both last login and state are compared because the status label shows the last login
            // when offline and the state name otherwise.
            mustUpdate = true;
        } else if ((m_PropsFlag & PlayerInfo.PropertyFlag.LastMessageDate) != 0 && 
            m_GetLastMessageDate != null && m_LastMessageDate != m_GetLastMessageDate()) {
            mustUpdate = true;
        }

        if(mustUpdate) {
            if(ExtensionUINode.IsNotNULL(m_Property))
                m_Property.Remove();
            CreatePlayerProperty();
        }
    }

    /// <summary>
    /// Order matters: the map must be stored before CreatePlayerProperty reads it, and m_AvatarNode
    /// must exist before CrtUIPlayerAvatar puts the avatar in it.
    /// </summary>
    public void Create(Rect _Rect, PlayerInfo _Profile, Dictionary<PlayerInfo.PropertyFlag, UIStyle> _Props, bool _Online,
		bool _ShowGame, float _Padding, Func<DateTime> _GetLastMessageDate)
    {
        Create(_Rect);

        m_Player = _Profile;
        m_Props = _Props;
        m_Padding = _Padding;
        m_GetLastMessageDate = _GetLastMessageDate;
        // A zero-size holder at the centre of the left square. Example: for a 300 by 60 row it
        // sits at (30, 30), and the avatar rect (-30, -30, 60, 60) is centred on it.
        m_AvatarNode = UINode.Create<UINode>(this, "avatar_node", new Rect(_Rect.height / 2, _Rect.height / 2, 0, 0));
        CrtUIPlayerAvatar(_Rect, _Profile, _Online, _ShowGame);

        CreatePlayerProperty();
    }


    /// <summary>
    /// Needs Create to have run first, as the coroutine uses m_Property and m_AvatarNode.
    /// </summary>
    public void ShowOpenAnimation(float _Time)
    {
        StartCoroutine(OpenAnimationCoroutine(_Time));
    }

    public void ShowCloseAnimation(float _Time)
    {
        StartCoroutine(CloseAnimationCoroutine(_Time));
    }

    /// <summary>
    /// The default avatar is a square the height of the row, centred on m_AvatarNode, and it gets
    /// both the online and show-game flags.
    /// </summary>
    protected virtual void CrtUIPlayerAvatar(Rect _Rect, PlayerInfo _Profile, bool _Online, bool _ShowGame)
    {
        UIPlayerAvatar.Create(m_AvatarNode, "avatar", new Rect(-_Rect.height / 2, -_Rect.height / 2, _Rect.height, _Rect.height), _Profile, _Online, _ShowGame);
    }

    /// <summary>
    /// The labels are hidden while the avatar scales from a thin vertical sliver (x scale 0.01) up
    /// to its current size. They are shown again once _Time seconds have passed.
    /// </summary>
    private IEnumerator OpenAnimationCoroutine(float _Time)
    {
        m_Property.gameObject.SetActive(false);

        GameObject obj = m_AvatarNode.gameObject;
        Hashtable t = new Hashtable();
        t.Add("easetype", "easeOutQuad");
        t.Add("scale", new Vector3(0.01f, 1, 1));
        t.Add("time", _Time);
        iTween.ScaleFrom(obj, t);

        yield return new WaitForSeconds(_Time);
        m_Property.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the labels while the avatar's x scale tweens to 0; they stay hidden at its end.
    /// </summary>
    private IEnumerator CloseAnimationCoroutine(float _Time)
    {
        m_Property.gameObject.SetActive(false);
        GameObject obj = m_AvatarNode.gameObject;
        Hashtable t = new Hashtable();
        t.Add("easetype", "easeOutQuad");
        t.Add("scale", new Vector3(0, 1, 1));
        t.Add("time", _Time);
        iTween.ScaleTo(obj, t);

        yield return new WaitForSeconds(_Time);
        m_Property.gameObject.SetActive(false);
    }

    /// <summary>
    /// Measures _Text at the column width minus the padding, places it at _Offset inside _Node, and
    /// moves _Offset down by its height. Example: labels 20 and 16 high land at y 0 and y 20 and
    /// leave _Offset at 36.
    /// </summary>
    private void CreatePropertyLabel(UINode _Node, string _ID, ref float _Offset, float _Width, string _Text, UIStyle _Style)
    {
        Vector2 size = _Style.CalcScreenSize(_Style.CalcSize(_Text, _Width - m_Padding));

        UIText.Create(_Node, _ID, new Rect(m_Padding, _Offset, _Width - m_Padding, size.y), _Text, _Style);
        _Offset += size.y;
    }

	/// <summary>
	/// Rebuilds every label from the player. Each shown value is stored into its cache field in the
	/// same expression, so Update compares against exactly what is on screen.
	/// </summary>
	private void CreatePlayerProperty()
	{
		float width = RectInLCS.width - RectInLCS.height; //남은 폭을 계산한다.(아바타 크기를 빼준다.)
		float height = 0;

		if(ExtensionUINode.IsNotNULL(m_Property))
		{
			m_Property.Remove();
		}

		// Keys are only ORed in, never cleared.
		foreach(var item in m_Props)
		{
			m_PropsFlag |= item.Key;
		}

		// Starts at zero size; its Rect is set at the end, once the labels have been measured.
		m_Property = UINode.Create<UINode>(this, "data", new Rect(0, 0, 0, 0));

		// Labels stack downward in the map's enumeration order.
		foreach (var item in m_Props)
		{
			// cache player property
			switch(item.Key) {

			case PlayerInfo.PropertyFlag.Nick:
				CreatePropertyLabel(m_Property, "name", ref height, width, m_Nick = m_Player.Nick, item.Value);
				break;
			case PlayerInfo.PropertyFlag.Amount:
				CreatePropertyLabel(m_Property, "amount", ref height, width, Utility.ToDisplayCurrencyString(m_Amount = m_Player.Amount, true, false, false, true), item.Value);
				break;
            case PlayerInfo.PropertyFlag.Coins:
                CreatePropertyLabel(m_Property, "coins", ref height, width, Utility.StringFormat(Language.Get("PROFILE_COINS_OF_PLAYER"), Utility.CashToCompactString(m_Gold = m_Player.Gold)), item.Value);
				break;
			case PlayerInfo.PropertyFlag.Level:
                CreatePropertyLabel(m_Property, "level", ref height, width, Utility.StringFormat(Language.Get("PROFILE_LEVEL_OF_PLAYER"), (m_Level = m_Player.Level).ToString("N", Utility.CurrencyFormatInfo)), item.Value);
				break;
            case PlayerInfo.PropertyFlag.LastMessageDate:
                // A default(DateTime) from the source means no date, and the label text is left
                // empty.
                string lastMessageDate = string.Empty;
                if(m_GetLastMessageDate != null) {
                    m_LastMessageDate = m_GetLastMessageDate();
                    if(m_GetLastMessageDate() != default(DateTime)) {
                        lastMessageDate = Utility.TimeSpanToWords(DateTime.Now - m_LastMessageDate);
                    }
                }
                CreatePropertyLabel(m_Property, "last_message_date", ref height, width, lastMessageDate, item.Value);
                break;
			case PlayerInfo.PropertyFlag.Status:
				m_State = m_Player.GetState();
				m_LastLogin = m_Player.LastLogin;
				// The font colour goes on a new UIStyle built from the configured one, not on
				// item.Value itself.
				UIStyle statusStyle = new UIStyle(item.Value);
				statusStyle.FontColor = PlayerInfo.StateToColor(m_Player.UseSupportStatus ? PlayerInfo.State.Online : m_State);
				// Support accounts show the support text in the online colour. Otherwise offline
				// players show their last login, and other players show their state name.
				CreatePropertyLabel(m_Property, "state", ref height, width, m_Player.UseSupportStatus ?
						 Language.Get("OFFICIAL_SUPPORT") : 
					 (m_State == PlayerInfo.State.Offline ? PlayerInfo.LastLoginToString(m_LastLogin) : PlayerInfo.StateToString(m_State)), 
					statusStyle);
				break;
			case PlayerInfo.PropertyFlag.Id:
				CreatePropertyLabel(m_Property, "id", ref height, width, "ID:" + (m_Id = m_Player.ID), item.Value);
				break;
			case PlayerInfo.PropertyFlag.Location:
				CreatePropertyLabel(m_Property, "location", ref height, width, Language.Get("PROFILE_LOCATION") + " " + (m_Location = m_Player.Location), item.Value);
				break;
			// Keys with no case here, such as Online or Game in a map passed to Create directly,
			// get no label.
			default:
				Print.LogWarning("Unknown PlayerInfo.PropertyFlag value: " + item.Key);
				break;
			}
		}

		// Example: a row height of 60 and labels totalling 36 give y = 12; labels taller than the
		// row give a negative y.
		m_Property.Rect = new Rect(RectInLCS.height, (RectInLCS.height - height) * 0.5f, width, height );  // 중앙에 뿌려준다.
	}
}
