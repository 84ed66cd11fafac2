/*
 * Keeps the client's registry of leagues keyed by ID and routes incoming league payloads to them.
 * GetLeague creates an empty UELeague on the first lookup of an ID. Each OnLeagueDataReceived
 * overload loads its payload into that league, records the league's name in the name-to-ID map and
 * stores a fully updated entry in m_id2name. GetLeagueName registers unknown IDs as entries that
 * are not yet updated, and Tick sends a brief-info request for every such entry, period after
 * period, until a reply marks it updated. The other methods read league limits from the league
 * config or forward player actions as requests; some of these requests are refused while
 * IsServerCentral is true.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;
using LANRAREL;

public class UELeagueMan
{
    /// <summary>
    /// Holds one UELeague per nonzero ID until Clear runs; no single entry is ever removed.
    /// </summary>
    private Dictionary<long, UELeague> m_map;
    /// <summary>
    /// Maps each league name to its ID. The data handlers fill it and overwrite the ID when two
    /// leagues report the same name.
    /// </summary>
    private Dictionary<string, long> m_nameMap;
    bool m_bHostLeagueUpdated; // check if host's league updated in this client
    int m_iReference; // how many copy the host's league have reference 
    /// <summary>
    /// An entry in the name cache. Its updated field stays false until a payload for that ID
    /// arrives, and Tick keeps requesting data for entries in that state.
    /// </summary>
    public class NameInfo
    {
        public bool updated;
        public string name;
        public NameInfo()
        {
            updated = false;
        }
    }
    private Dictionary<long, NameInfo> m_id2name;

    private Dictionary<long, UELeagueBase> m_leagueIdToBaseMap;
    /// <summary>
    /// 获得联盟运营基础数据列表
    /// </summary>
    /// <returns></returns>
    public Dictionary<long, UELeagueBase> GetLeagueBaseMap()
    {
        return m_leagueIdToBaseMap;
    }

    public UELeagueMan()
    {
        m_Counter = new UECounter();
        m_id2name = new Dictionary<long, NameInfo>();

        m_leagueIdToBaseMap = new Dictionary<long, UELeagueBase>();

        m_nameMap = new Dictionary<string, long>();
        m_map = new Dictionary<long, UELeague>();

        m_bHostLeagueUpdated = false;
        m_iReference = 0;

        // Tick passes its deltime to IncCounter, which is checked against this period of 1000.
        m_Counter.period = 1000;
    }

    void AddPlayerNameCache(long id, LANRAREL.Common.Octets name)
    {

    }

    void CalcMyReference(UELeague pLeague)
    {
    }

    public UELeague GetLeague(long id)
    {
        // ID 0 returns null and is never cached, so the data handlers' null checks only skip
        // payloads with league_id 0.
        if (id == 0) return null;

        UELeague league;
        // An unknown ID gets a new empty league at DATA_NOT_READY, so later payloads and lookups
        // share that same object. A nonzero ID therefore never returns null.
        if (!m_map.TryGetValue(id, out league))
        {
            league = new UELeague();
            league.m_id = id;
            m_map[id] = league;
        }

        return league;
    }
    public UELeague GetLeague(string szName)
    {
        return null;
    }

    public long GetLeagueIdByName(string szName)
    {
        return -1;
    }

    public long GetLeagueIdByCopyID(int iCopyID)
    {
        return -1;
    }

    public string GetLeagueName(long leagueID)
    {
        // IDs of zero or below return null and are not queued for lookup.
        if (leagueID <= 0)
        {
            return null;
        }

        NameInfo info;
        if (m_id2name.TryGetValue(leagueID, out info))
        {
            if (info != null)
            {
                return info.name;
            }
        }

        // An unknown ID is registered with updated false and no name, so Tick will request its
        // brief info. The first call returns string.Empty. Later calls before a reply return the
        // entry's null name, and calls after OnLeagueDataReceived return the loaded name.
        info = new NameInfo();
        m_id2name.Add(leagueID, info);

        return string.Empty;
    }

    public UELeagueBase GetLeagueBase(long leagueId)
    {
        return null;
    }

    public int GetLeagueBaseId(long leagueId)
    {
        return -1;
    }

    //普通分页
    public uint PageNum { get; set; }
    public uint PageTotal { get; set; }

    /// <summary>
    /// Drops every cached league and name entry. League objects that callers still hold are no
    /// longer updated, because later payloads go to newly created objects. The counter and the
    /// host-league flag keep their values.
    /// </summary>
    public void Clear()
    {
        m_map.Clear();
        m_nameMap.Clear();
        m_leagueIdToBaseMap.Clear();
        m_id2name.Clear();
    }

    public void ClearDelegate()
    {

    }

    UECounter m_Counter;
    public void Tick(uint deltime)
    {
        UEGame game = UEGlobal.GetGame();
        // Each time IncCounter returns true, one request pass runs, and Reset then starts the next
        // period.
        if (m_Counter.IncCounter(deltime))
        {
            Dictionary<long, NameInfo>.Enumerator it = m_id2name.GetEnumerator();

            while (it.MoveNext())
            {
                // On each pass, every entry not yet marked updated gets a brief-info request, so a
                // league whose reply never comes is requested again in the next period.
                if (!it.Current.Value.updated)
                {
                    UEC2SDlv.GetLeagueBriefInfo(it.Current.Key);
                }
            }

            m_Counter.Reset(false);
        }
    }
    public void OnLeagueDataReceived(LANRAREL.Rpcdata.LeagueBriefInfo briefInfo) 
    {
        // Brief replies arrive here. Replacing the m_id2name entry with an updated one stops Tick
        // from requesting this ID again.
        UELeague league = GetLeague(briefInfo.league_id);
        if (league != null)
        {
            league.LoadData(briefInfo);
            // Dictionary keys cannot be null, so a league without a name is left out of m_nameMap
            // but still gets an updated entry in m_id2name.
            if (league.GetName() != null)
            {
                m_nameMap[league.GetName()] = league.GetId();
            }
            NameInfo info = new NameInfo();
            info.updated = true;
            info.name = league.GetName();
            m_id2name[league.GetId()] = info;
            OnDataReceived(league);
        }
    }

    public void OnLeagueDataReceived(LANRAREL.Rpcdata.LeagueBasicInfo basicInfo)
    {
        // Follows the same flow as the brief overload, for basic payloads.
        UELeague league = GetLeague(basicInfo.league_id);
        if (league != null)
        {
            league.LoadData(basicInfo);
            if (league.GetName() != null)
            {
                m_nameMap[league.GetName()] = league.GetId();
            }
            NameInfo info = new NameInfo();
            info.updated = true;
            info.name = league.GetName();
            m_id2name[league.GetId()] = info;
            OnDataReceived(league);
        }
    }

    public List<UELeague> GetLeagueList()
    {
        List<UELeague> leagueList = new List<UELeague>();
        // The keys are copied first and a new list is built, so callers can change the returned
        // list without affecting m_map. The order follows the dictionary's enumeration.
        List<long> keyList = new List<long>(m_map.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
            leagueList.Add(m_map[keyList[i]]);
        }
        return leagueList;
    }

    public void OnLeagueDataReceived(LANRAREL.Rpcdata.LeagueInfo league)
    {
        UELeague l = GetLeague(league.league_id);
        if (l != null)
        {
            l.LoadData(league);
            m_nameMap[l.GetName()] = l.GetId();
            NameInfo info = new NameInfo();
            info.updated = true;
            info.name = l.GetName();
            m_id2name[l.GetId()] = info;
            OnDataReceived(l);
            // The detail is non-null here whenever LoadData accepted the payload, because a full
            // load creates it. The reputation is applied after OnDataReceived.
            UELeagueDetail detail = l.GetDetail();
            if (detail != null)
            {
                detail.SetReputation(league.reputation);
            }
            // Each member entry is cast to LeagueMemberInfo and handed to the player info cache.
            // This step is skipped when no cache exists.
            for (int i = 0; i < league.members.Count; i++)
            {
                if (UEGlobal.GetPlayerInfoCache() != null)
                {
                    UEGlobal.GetPlayerInfoCache().CachePlayerInfo(league.members[i] as LANRAREL.Rpcdata.LeagueMemberInfo);
                }
            }
        }
    }

    public void OnLeagueMemberStatus(long roleid, char lineid)
    {
    }

    public void FireHostLeagueUpdateEvent()
    {
        m_bHostLeagueUpdated = true;
    }

    public void ReleaseGame()
    {
    }

    public bool IsInLeagueGame()
    {
        return false;
    }

    public int GetMyRererenceNum()
    {
        return m_iReference;
    }

    public bool CanHostReference()
    {
        return false;
    }

    public void OnDataReceived(UELeague pLeague)
    {
    }

    public int GetSelfTopMoney(int iIndex)
    {
        return -1;
    }

    public int GetAtLeastMoney(int iIndex)
    {
        return -1;
    }

    public int GetCreateLeagueCostMoney()
    {
        // The create-cost and required-level getters return -1 when the league config is not
        // available, so callers must treat a negative value as unknown.
        LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
        if(leagueConfig != null)
        return (int)leagueConfig.create_require_money;

        return -1;
    }

    public int GetCreateLeagueCostCash()
    {
        LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
        if (leagueConfig != null)
            return (int)leagueConfig.create_require_cash;

        return -1;
    }

    public int GetCreateLeagueRequireLevel()
    {
        LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
        if (leagueConfig != null)
            return (int)leagueConfig.create_require_player_level;

        return -1;
    }

    public int GetMaxAllNum(uint level)
    {
        LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
        // Levels are 1-based: level 3 reads league_level_ups[2], and level 0 or a level past the
        // array length returns -1 without indexing. The result is member_num plus reserve_num; for
        // example, 30 and 10 give 40.
        if (leagueConfig != null && level > 0 && level <= leagueConfig.league_level_ups.Length)
        {
            LEAGUE_CONFIG.league_level_up league_info = leagueConfig.league_level_ups[level-1];
            if (league_info != null)
                return (int)(league_info.member_num + league_info.reserve_num);
        }

        return -1;
    }

    /// <summary>
    /// Uses the same 1-based level lookup as GetMaxAllNum and returns only reserve_num, or -1 when
    /// the level or config is unavailable.
    /// </summary>
    public int GetMaxReserveNum(uint level)
    {
        LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
        if (leagueConfig != null && level > 0 && level <= leagueConfig.league_level_ups.Length)
        {
            LEAGUE_CONFIG.league_level_up league_info = leagueConfig.league_level_ups[level - 1];
            if (league_info != null)
                return (int)league_info.reserve_num;
        }

        return -1;
    }

    /// <summary>
    /// Uses the same 1-based level lookup as GetMaxAllNum and returns only member_num, or -1 when
    /// the level or config is unavailable.
    /// </summary>
    public int GetMaxMemberNum(uint level)
    {
        LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
        if (leagueConfig != null && level > 0 && level <= leagueConfig.league_level_ups.Length)
        {
            LEAGUE_CONFIG.league_level_up league_info = leagueConfig.league_level_ups[level - 1];
            if (league_info != null)
                return (int)league_info.member_num;
        }

        return -1;
    }

    #region 联盟 2.0新接口
    /// <summary>
    /// 请求联盟列表
    /// </summary>
    /// <param name="page"></param>
    public void RequestGetLeagueList(int page)
    {
        UEC2SDlv.GetLeaguesList((uint)page);
    }
    /// <summary>
    /// 申请加入联盟
    /// </summary>
    /// <param name="leagueID"></param>
    public void RequestJoinLeague(long leagueID)
    {
        // On the central server this request is refused locally with the ARENA_FORBID notice and
        // nothing is sent. The same check guards auditing, inviting and accepting invites.
        if(UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SDlv.ApplyJoinLeague(leagueID);
    }
    /// <summary>
    /// 批准/拒绝加入联盟
    /// </summary>
    /// <param name="apply_player_id"></param>
    /// <param name="isAgree"></param>
    public void RequestLeagueAuditApply(long apply_player_id, bool isAgree)
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SDlv.LeagueAuditApply(apply_player_id, isAgree);
    }
    /// <summary>
    /// 请求申请列表
    /// </summary>
    /// <param name="page"></param>
    public void RequestLeagueApplyList(uint page)
    {
        UEC2SDlv.GetLeagueApplyList(page);
    }
    /// <summary>
    /// 请求成员列表
    /// </summary>
    /// <param name="page"></param>
    public void RequestLeagueMemberList(uint page)
    {
        UEC2SDlv.GetLeagueMemberList(page);
    }
    /// <summary>
    /// 邀请
    /// </summary>
    /// <param name="targetPlayerID"></param>
    public void RequestLeagueInvite(long targetPlayerID)
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        else if(UEGlobal.GetHostLeague() == null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_NO_LEAGUE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SDlv.LeagueInvite(targetPlayerID);
    }
    /// <summary>
    /// 是否同意被邀请
    /// </summary>
    /// <param name="leagueID"></param>
    /// <param name="inviterID"></param>
    /// <param name="isAgree"></param>
    public void RequestAgreeJoinLeague(long leagueID, long inviterID, bool isAgree)
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEC2SDlv.AgreeJoinLeague(leagueID, inviterID, isAgree);
    }
    /// <summary>
    /// 提升联盟等级
    /// </summary>
    public void RequestLeagueLevelUp()
    {
        // This request and those after it run no local checks before sending.
        UEC2SDlv.LeagueLevelUp();
    }
    /// <summary>
    /// 获取本人联盟数据
    /// </summary>
    public void RequestHostPlayerLeague()
    {
        UEC2SDlv.GetLeague();
    }
    /// <summary>
    /// 退出联盟
    /// </summary>
    public void RequestWithdrawLeague()
    {
        UEC2SDlv.WithdrawLeague();
    }
    /// <summary>
    /// 辞职
    /// </summary>
    public void RequestResignLeague()
    {
        UEC2SDlv.ResignLeague();
    }
    /// <summary>
    /// 获取其他玩家联盟数据
    /// </summary>
    public void RequestElsePlayerLeague(long leagueID)
    {
        // Only brief info is requested here. ReloadData uses this path for any league other than
        // the host player's own.
        UEC2SDlv.GetLeagueBriefInfo(leagueID);
    }
    /// <summary>
    /// 解散联盟
    /// </summary>
    public void RequestDismissLeague()
    {
        UEC2SDlv.DismissLeague();
    }
    /// <summary>
    /// 取消解散联盟
    /// </summary>
    public void RequestRecoverLeague()
    {
        UEC2SDlv.RecoverLeague();
    }
    /// <summary>
    /// 委任
    /// </summary>
    /// <param name="targetPlayerID"></param>
    /// <param name="caste"></param>
    public void RequestCommission(long targetPlayerID, byte caste)
    {
        UEC2SDlv.LeagueCommission(targetPlayerID, caste);
    }
    /// <summary>
    /// 辞去职务
    /// </summary>
    public void RequestResign()
    {
        UEC2SDlv.LeagueResign();
    }
    /// <summary>
    /// 驱逐
    /// </summary>
    /// <param name="targetPlayerID"></param>
    public void RequestExpel(long targetPlayerID)
    {
        UEC2SDlv.LeagueExpel(targetPlayerID);
    }
    /// <summary>
    /// 权限转移
    /// </summary>
    /// <param name="targetPlayerID"></param>
    public void RequestDemise(long targetPlayerID)
    {
        UEC2SDlv.LeagueDemise(targetPlayerID);
    }
    /// <summary>
    /// 公告
    /// </summary>
    /// <param name="content"></param>
    public void RequestLeagueAnnouce(string content)
    {
        UEC2SDlv.RequestLeagueAnnouce(content);
    }
    /// <summary>
    /// 设置联盟是否自动加入
    /// </summary>
    /// <param name="level"></param>
    /// <param name="auto_join_switch"></param>
    public void SetLeagueAutoJoin(byte level, byte auto_join_switch)
    {
        UEC2SDlv.LeagueAutoJoinLevelSet(level, auto_join_switch);
    }
    /// <summary>
    /// 全部拒绝
    /// </summary>
    public void RefuseAllApply()
    {
        UEC2SDlv.LeagueRefuseAllApply();
    }
    /// <summary>
    /// 联盟权限设置
    /// </summary>
    /// <param name="rights"></param>
    public void RequestPrivilege(LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.LeagueRightsInfo> rights)
    {
        UEC2SDlv.LeaguePrivilege(rights);
    }

    /// <summary>
    /// 检测联盟名是否合理，数字不能大于一半
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool CheckNameNum(string name)
    {
        char[] charlist = name.ToCharArray();
        float numCount = 0;
        for (int i = 0; i < charlist.Length; i++)
        {
            // Only the ASCII digits '0' to '9' count (codes 48 to 57); all other characters,
            // including other digit forms, do not.
            if (charlist[i] >= 48 && charlist[i] <= 57)
            {
                numCount++;
            }
        }
        UELogMan.LogMsg("set league name,league name len =" + charlist.Length + "       num Length=" + numCount, LoggerFile.LF_DEFAULT);
        // Half the length is taken as a float, so odd lengths compare exactly. For example, 'a12'
        // has 2 digits against 1.5 and fails, 'ab12' has 2 against 2 and passes, and an empty name
        // passes.
        float dogNum = charlist.Length / 2f;
        if(numCount > dogNum)
        {
            return false;
        }
        return true;
    }
    #endregion
}
