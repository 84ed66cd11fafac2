/*
 * Caches the client's view of one league and fills it in through three server payloads. Brief info
 * sets name and level. Basic info adds chairman name, development, member count and status. Full
 * league info adds the announcements, counts online members and builds or refreshes a
 * UELeagueDetail. Each LoadData overload ignores payloads whose league_id differs from m_id and
 * only ever raises m_dataState, so IsBriefReady and IsDetialed stay true until ClearData resets
 * the state. ReloadData asks the league manager for fresh data, and every accepted payload ends in
 * the OnLoadData hook.
 */
using UnityEngine;
using BelraVex;
using LANRAREL;

public class UELeague
{
    public enum LeagueDataState
    {
        DATA_NOT_READY = 0,
        DATA_BRIEF = 1,
        DATA_BASIC = 2,
        DATA_DETAILED = 3,
    };
    /// <summary>
    /// The values are distinct bits, so several can be combined in the uint kept in m_leagueStatus
    /// and tested with a bitwise AND.
    /// </summary>
    public enum STATUS_LEAGUE
    {
        STATUS_LEAGUE_NORMAL = 0x01,    //正常
        STATUS_LEAGUE_UPDATE = 0x02,    //升级
        STATUS_LEAGUE_LOCK = 0x04,      //锁定
        STATUS_LEAGUE_APPLY = 0X08,     //招募

        STATUS_LEAGUE_DELETING		=	0x20,		//正在被删除
        STATUS_LEAGUE_EXPEL_COOLING	= 0x40,		//踢人冷却
    };

    /// <summary>
    /// The levels are ordered, and the readiness checks compare with &gt;=, so a detailed league
    /// also counts as brief-ready.
    /// </summary>
    LeagueDataState m_dataState;
    bool m_bDataRetrieving;
    /// <summary>
    /// Holds the server time of the last forced reload. ReloadData(false) measures its 60-second
    /// retry window from this value, and ClearData sets it to 0.
    /// </summary>
    int m_lastRequestTime;
    public long m_id;
    string m_strName;
    long m_charmanId;
    string m_strCharmanName;
    string m_strAnnounce;
    string m_strAnnounce_Inner;
    short m_level;
    int m_development;
    int m_onlineMembers;
    int m_informalNum;
    int m_onlineInformals;//在线预备联盟员人数
    /// <summary>
    /// When true, the next full league load posts the inner announcement to the league chat channel
    /// and then clears this flag.
    /// </summary>
    bool m_bFirstAnnouce;
    uint m_leagueStatus;

    LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.LeagueApplyInfo> mApplyList;
    LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.LeagueMemberInfo> mMemberList;
    public int MemberCount { get; set; }

    UELeagueDetail m_pLeagueDetail;
    LANRAREL.Rpcdata.LeagueMemberInfo m_pHostMemberInfo; //登录玩家联盟成员数据

    public bool NewRequestJoin { get; set; }

    public uint ApplyPageNow { get; set; }
    public uint ApplyPageTotal { get; set; }
    public uint MemberPageNow { get; set; }
    public uint MemberPageTotal { get; set; }

    public bool RedPointLeagueApply { get; set; }

    public UELeague()
    {
        NewRequestJoin = false;
        RedPointLeagueApply = false;
    }

    public bool IsBriefReady()
    {
        return m_dataState >= LeagueDataState.DATA_BRIEF;
    }
    public bool IsDetialed()
    {
        return m_dataState >= LeagueDataState.DATA_DETAILED;
    }

    public LeagueDataState GetDataState()
    {
        return m_dataState;
    }

    public long GetId()
    {
        return m_id;
    }
    public string GetName()
    {
        return m_strName;
    }
    public void SetName(string name)
    {
        // Null or empty names are ignored, so the previous name is kept, such as the placeholder
        // set by ClearData.
        if (!string.IsNullOrEmpty(name))
        {
            m_strName = name;
        }
    }

    public short GetLevel()
    {
        return m_level;
    }
    public void SetLevel(short level)
    {
        if (level != m_level)
        {
            m_level = level;
        }
    }
    public int GetDevelopment()
    {
        return m_development;
    }
    public int GetMaxDevelopment()
    {
        return -1;
    }

    public long GetChairmanId()
    {
        return m_charmanId;
    }
    public string GetChairmanName()
    {
        return m_strCharmanName;
    }
    public string GetAnnounce()
    {
        return m_strAnnounce;
    }
    public string GetAnnounce_Inner()
    {
        return m_strAnnounce_Inner;
    }
    public void SetAnnounce_Inner(string announce)
    {
        this.m_strAnnounce_Inner = announce;
    }
    public int GetOnlineMembers()
    {
        return m_onlineMembers;
    }
    public int GetInformals()
    {
        return m_informalNum;
    }
    public int GetOnlineInformals()
    {
        return m_onlineInformals;
    }

    /// <summary>
    /// Looks up the base record through the host user's league manager by this league's ID, and
    /// returns null when there is no host user.
    /// </summary>
    public UELeagueBase GetBase()
    {
        if ( null != UEGlobal.GetHostUser() )
            return UEGlobal.GetHostUser().LeagueMan.GetLeagueBase(m_id);
        else
            return null;
    }

    public bool IsHostPlayersLeague()
    {
        return UEGlobal.GetHostPlayer().GetLeagueID() == GetId();
    }

    public void ReloadData(bool forceReload = false)
    {
        // Without a game object there is no server time or request path, so the call does nothing.
        if (UEGlobal.GetGame() == null) return;

        if (forceReload)
        {
            // The time is stamped before the request is sent, so a non-forced call within the next
            // 60 seconds does not resend, even if no reply has arrived yet.
            m_lastRequestTime = UEGlobal.GetGame().GetServGMTTime();

            if (UEGlobal.GetLeagueMan() != null)
            {
                // The host-player league request only returns the host player's own league, so
                // any other league is refreshed through the request by its own ID.
                if (IsHostPlayersLeague())
                {
                    UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
                }
                else
                {
                    UEGlobal.GetLeagueMan().RequestElsePlayerLeague(m_id);
                }
            }
        }
        else
        {
            int now = UEGlobal.GetGame().GetServGMTTime();

            // 超过60秒自动刷新
            if (m_dataState == LeagueDataState.DATA_NOT_READY && now - m_lastRequestTime > 60)
            {
                ReloadData(true);
            }
        }
    }

    public void ClearData()
    {
        // Going back to DATA_NOT_READY with a request time of 0 makes the next ReloadData(false)
        // send a request as soon as server time passes 60. The announcements, status and informal
        // counts keep their previous values.
        m_dataState = LeagueDataState.DATA_NOT_READY;
        m_lastRequestTime = 0;

        m_strName = UEGlobal.GetString("LEAGUE_UNKNOWN");//"未知";
        m_level = 0;
        m_development = 0;
        m_charmanId = 0;
        m_strCharmanName = null;
        MemberCount = 0;
        m_onlineMembers = 0;
        m_pLeagueDetail = null;
    }

    public UELeagueDetail GetDetail()
    {
        return m_pLeagueDetail;
    }

    public bool IsSkillLocked(int iSkillID)
    {
        return false;
    }

    public void SetFirstAnnouce(bool b)
    {
        m_bFirstAnnouce = b;
    }

    public bool GetFirstAnnouce()
    {
        return m_bFirstAnnouce;
    }

    public void LoadData(LANRAREL.Rpcdata.LeagueBriefInfo league)
    {
        // Payloads for another league are ignored, so the caller must send each payload to the
        // UELeague with the matching ID.
        if (league.league_id == m_id)
        {
            m_strName = UEDataUtil.UnmarshalString(league.league_name);
            m_level = league.level;
            // The state only moves up. A brief payload that arrives after a detailed one refreshes
            // the name and level but leaves DATA_DETAILED in place.
            if (m_dataState < LeagueDataState.DATA_BRIEF)
            {
                m_dataState = LeagueDataState.DATA_BRIEF;
            }

            OnLoadData();
        }
    }

    public void LoadData(LANRAREL.Rpcdata.LeagueBasicInfo league)
    {
        if (league.league_id == m_id)
        {
            m_strName = UEDataUtil.UnmarshalString(league.league_name);
            m_strCharmanName = UEDataUtil.UnmarshalString(league.chairman_name);
            m_level = league.level;
            m_development = league.development;
            MemberCount = league.member_num;
            if (m_dataState < LeagueDataState.DATA_BASIC)
            {
                m_dataState = LeagueDataState.DATA_BASIC;
            }
            m_leagueStatus = league.status;
            OnLoadData();
        }
    }

    public void LoadData(LANRAREL.Rpcdata.LeagueInfo league)
    {
        if (league.league_id == m_id)
        {
            m_strName = UEDataUtil.UnmarshalString(league.league_name);
            m_charmanId = league.chairman_id;
			m_strAnnounce_Inner = UEDataUtil.UnmarshalString( league.announce );
            // The announcement goes to league chat only once per SetFirstAnnouce(true). An empty
            // announcement leaves the flag set for a later load.
            if (!string.IsNullOrEmpty(m_strAnnounce_Inner) && GetFirstAnnouce())
            {
                string strMessage = string.Format(UEGlobal.GetString("LEAGUE_ANNOUNCEMENT"), m_strAnnounce_Inner);
                UEGlobal.AddChatMessage(strMessage, UENetDef.ChatChannel.LEAGUE, -1, null, 0, 0, null, -1, 0);
                SetFirstAnnouce(false);
            }
            m_strAnnounce = UEDataUtil.UnmarshalString(league.announce);
            m_level = league.level;
            m_development = league.development;
            // The counters are zeroed before the loop, so repeated loads count again from zero
            // instead of adding to the old values.
            MemberCount = 0;
            m_onlineMembers = 0;
            m_informalNum = 0;
            m_onlineInformals = 0;
            m_leagueStatus = league.status;

            //计数
            for (var i = 0; i < league.members.Count; i++)
            {
                MemberCount++;

                var member = league.members[i] as LANRAREL.Rpcdata.LeagueMemberInfo;
                // Entries that are not LeagueMemberInfo still count toward MemberCount but never
                // as online. A member counts as online when its status is nonzero; for example,
                // statuses 0, 1 and 2 give MemberCount 3 and 2 online.
                if (member != null && member.status != 0)
                {
                    m_onlineMembers++;
                }
            }

            // The detail object is created once and then refreshed in place, so a reference taken
            // from GetDetail stays the same object across loads.
            if (m_pLeagueDetail == null)
            {
                m_pLeagueDetail = new UELeagueDetail(league);
            }
            else
            {
                m_pLeagueDetail.LoadData(league);
            }

            if (m_dataState < LeagueDataState.DATA_DETAILED)
            {
                m_dataState = LeagueDataState.DATA_DETAILED;
            }

            OnLoadData();
        }
    }
    public uint GetLeagueStatus()
    {
        return m_leagueStatus;
    }
    public void SetLeagueStatus(uint status)
    {
        m_leagueStatus = status;
    }
    protected virtual void OnLoadData()
    {

    }

    /// <summary>
    /// The level is set at once. Reputation_exp goes to slot 1 and reputation_money to slot 2, but
    /// only when the detail has already been loaded.
    /// </summary>
    public void LeagueLevelUp(short level, int reputation_exp, int reputation_money)
    {
        SetLevel(level);
        UELeagueDetail pDetail = GetDetail();
        if(pDetail != null)
        {
            pDetail.SetReputation(1, reputation_exp);
            pDetail.SetReputation(2, reputation_money);
        }
    }

    public bool IsShowRedPointLeagueApply()
    {
        // The red point shows only when all of these hold: the detail is loaded, the apply list is
        // not empty, the host player's caste in this league is at least the caste stored at
        // LEAGUE_RIGTH_DICT[1, 2], and RedPointLeagueApply is still false.
        if (m_pLeagueDetail != null && m_pLeagueDetail.GetLeagueApplyList() != null
             && m_pLeagueDetail.GetLeagueApplyList().Count > 0 
            && m_pLeagueDetail.GetCaste(UEGlobal.GetHostPlayerID()) >= (LEAGUE_CASTES)UELeagueDef.LEAGUE_RIGTH_DICT[1, 2]
            && !RedPointLeagueApply)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置本人联盟成员数据
    /// </summary>
    /// <param name="info"></param>
    public void SetHostInfo(LANRAREL.Rpcdata.LeagueMemberInfo info)
    {
        m_pHostMemberInfo = info;
    }

    /// <summary>
    /// 获得本人联盟成员数据
    /// </summary>
    /// <returns></returns>
    public LANRAREL.Rpcdata.LeagueMemberInfo GetHostMemberInfo()
    {
        return m_pHostMemberInfo;
    }
}
