/*
 * Wraps the LeagueInfo received from the server and keeps client-side views derived from it: a
 * reputation list parsed from an octet stream and a caste-name table filled from server names or
 * localized defaults. The constructor allocates these containers and then calls LoadData, which
 * stores the LeagueInfo, shifts its dismiss time and rebuilds both views. Member edits work
 * directly on the stored member vector, and SetCaste and SetLeagueMemberList also copy the host
 * player's caste into global host-player state. DoHaveRight builds a right-by-caste table from the
 * server rights, or from the UELeagueDef defaults when none are configured.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Rpcdata;

public class UELeagueDetail
{
    /// <summary>
    /// Set by LoadData and read by nearly all other members; GetMembers and GetLeagueMemberList
    /// both return its member vector, so edits made through this class show up there.
    /// </summary>
    private LeagueInfo m_league;

    //reputation
    private List<int> m_vecReputation;

    //castes
    private string[] m_vecCasteNames;

    //league task
    private Dictionary<int, int> m_mapLeagueTaskCounter;

    //league store unlock counter
    private Dictionary<int, int> m_mapLeagueStoreUnlockCounter;

    //戒指战副本入口位置
    private int m_warEnterBaseId = 0;

    // 构造
    public UELeagueDetail(LeagueInfo league)
    {
        // The containers must exist before LoadData runs, since it clears the reputation list and
        // writes into the caste-name array.
        m_vecReputation = new List<int>();
        m_vecCasteNames = new string[(int)LEAGUE_CASTES.CASTE_MAX];
        m_mapLeagueTaskCounter = new Dictionary<int, int>();
        m_mapLeagueStoreUnlockCounter = new Dictionary<int, int>();
        LoadData(league);
    }

    // 贡献度（个人）
    // 取某玩家的贡献度
    public int Contribution
    {
        get;
        set;
    }

    // 功勋(个人)
    // 取某玩家的功勋
    public int Exploit
    {
        get;
        set;
    }

    //取声望数据
    public void SetReputation(LANRAREL.Common.Octets data)
    {
        // The list is rebuilt from the stream, not appended to.
        m_vecReputation.Clear();

        LANRAREL.Common.OctetsStream os = new LANRAREL.Common.OctetsStream(data);

        int size = 0;
        int minLevel = 0;

        // The stream holds a minimum level that is read only to skip it, then a count and that
        // many ints; for example 3, 2, 10, 20 yields the list [10, 20].
        os.unmarshal(ref minLevel);
        os.unmarshal(ref size);
        for (int i = 0; i < size; i++)
        {
            int count = 0;
            os.unmarshal(ref count);
            m_vecReputation.Add(count);
        }
    }

    public void LoadReputation(uint data, bool bInit = false)
    {
    }

    public void LoadIncrementReputation(uint data)
    {
    }

    public void LoadLeagueTaskCounter(LANRAREL.Common.Octets data)
    {
    }

    //load caste-right relation
    public void LoadCastePrivilege(LANRAREL.Common.RpcDataVector<LeagueRightsInfo> rights)
    {
    }

    public void LoadCasteName(LANRAREL.Common.RpcDataVector<LeagueCasteNameInfo> castenames)
    {
        // For each caste index, the first server entry with a matching caste supplies the name;
        // null entries are skipped.
        for (int i = 0; i < (int)LEAGUE_CASTES.CASTE_MAX; i++)
        {
            bool exist = false;
            for (int j = 0; j < castenames.Count; j++)
            {
                LeagueCasteNameInfo caste = castenames[j] as LeagueCasteNameInfo;
                if (caste != null)
                {
                    if (caste.caste == i)
                    {
                        exist = true;
                        m_vecCasteNames[i] = UEDataUtil.UnmarshalString(caste.name);
                        break;
                    }
                }
            }
            // Without a server name the localized default is used, keyed by the enum name, so
            // CASTE_MEMBER looks up LEAGUE_CASTE_MEMBER.
            if (!exist)
            {
                m_vecCasteNames[i] = UEGlobal.GetString("LEAGUE_" + ((LEAGUE_CASTES)i).ToString());
            }
        }
    }

    public void LoadLeagueStoreUnlockCounter(LANRAREL.Common.Octets data)
    {
    }

    public void LoadLeagueStoreUnlockCounterFromData()
    {
    }

    public void SetLeagueStoreUnlockCounterFromData(int iID)
    {
    }

    /**
     * @brief chang member status
     **/
    public void ChangeMemberStatus(Int64 roleid, char lineid)
    {
    }

    //取公告
    public string GetAnnouncement()
    {
        return null;
    }

    //返回成员列表
    public LANRAREL.Common.RpcDataVector<LeagueMemberInfo> GetMembers()
    {
        return m_league.members;
    }

    //获取解锁的物品
    public Dictionary<int, int> GetUnlockedItemsCount()
    {
        return m_mapLeagueStoreUnlockCounter;
    }

    //返回帮主
    public LeagueMemberInfo GetChairman()
    {
        // Scans the whole list without stopping, so if several members carry chairman_id the last
        // one is returned; null when none matches.
        LeagueMemberInfo chairman = null;
        for (int i = 0; i < m_league.members.Count; i++)
        {
            LeagueMemberInfo member = m_league.members[i] as LeagueMemberInfo;
            if (member.roleid == m_league.chairman_id)
            {
                chairman = member;
            }
        }
        return chairman;
    }

    public void ChangeChairman(Int64 chairmanID)
    {
        // Passing the current chairman id changes nothing. Otherwise the first member holding the
        // chairman caste is demoted to plain member, then the first member with the new id is
        // promoted; if that id is not in the list, chairman_id still changes but no one is
        // promoted.
        if (chairmanID != m_league.chairman_id)
        {
            m_league.chairman_id = chairmanID;
            for (int i = 0; i < m_league.members.Count; i++)
            {
                LeagueMemberInfo member = m_league.members[i] as LeagueMemberInfo;
                if ((member != null) && (member.caste == (int)LEAGUE_CASTES.CASTE_CHAIRMAN))
                {
                    member.caste = (int)LEAGUE_CASTES.CASTE_MEMBER;
                    m_league.members[i] = member;
                    break;
                }
            }

            for (int i = 0; i < m_league.members.Count; i++)
            {
                LeagueMemberInfo member = m_league.members[i] as LeagueMemberInfo;
                if ((member != null) && (member.roleid == chairmanID))
                {
                    member.caste = (int)LEAGUE_CASTES.CASTE_CHAIRMAN;
                    m_league.members[i] = member;
                    break;
                }
            }
        }
    }

    public Int64 GetChairmanID()
    {
        return m_league.chairman_id;
    }


    //取本地玩家封号
    public LEAGUE_CASTES GetCaste(Int64 playerID)
    {
        // The host player's caste comes from the host league's own member record, while anyone
        // else is looked up in this detail's member list; with no host league, or no record found,
        // the result is CASTE_RESERVE.
        UELeague league = UEGlobal.GetHostLeague();
        if (league != null)
        {
            if ((playerID == UEGlobal.GetHostPlayerID()) && (league.GetHostMemberInfo() != null))
            {
                return (LEAGUE_CASTES)league.GetHostMemberInfo().caste;
            }
            else
            {
                LeagueMemberInfo member = GetLeagueMemberInfo(playerID);
                if (member != null)
                {
                    return (LEAGUE_CASTES)member.caste;
                }
            }
        }

        return LEAGUE_CASTES.CASTE_RESERVE;
    }

    public void SetCaste(Int64 playerID, byte caste)
    {
        // Updates only the first member with this id and ignores unknown ids; when the target is
        // the host player, the host league's member record is updated too so GetCaste reports the
        // new caste for the host.
        if (m_league.members != null)
        {
            for (int i = 0; i < m_league.members.Count; i++)
            {
                LeagueMemberInfo member = m_league.members[i] as LeagueMemberInfo;
                if ((member != null) && (member.roleid == playerID))
                {
                    member.caste = caste;
                    m_league.members[i] = member;

                    if (playerID == UEGlobal.GetHostPlayer().CID)
                    {
                        UELeague league = UEGlobal.GetHostLeague();
                        if (league != null && league.GetHostMemberInfo() != null)
                        {
                            league.GetHostMemberInfo().caste = caste;
                        }
                    }
                    break;
                }
            }
        }
    }

    //取某个成员的信息
    public LeagueMemberInfo GetLeagueMemberInfo(Int64 playerID)
    {
        // Linear search by role id; returns the first match, or null when nothing matches or the
        // member vector is null.
        if (m_league.members != null)
        {
            for (int i = 0; i < m_league.members.Count; i++)
            {
                LeagueMemberInfo member = m_league.members[i] as LeagueMemberInfo;
                if ((member != null) && (member.roleid == playerID))
                {
                    return member;
                }
            }
        }

        return null;
    }

    //取职位名
    public string GetCasteName(LEAGUE_CASTES caste)
    {
        // The index is the caste's integer value, so a caste outside 0 to CASTE_MAX - 1 throws.
        return m_vecCasteNames[(int)caste];
    }

    //取俱乐部职位权限
    public int GetCastePrivilege(LEAGUE_CASTES caste)
    {
        return -1;
    }

    //声望
    public int GetReputation(int index)
    {
        // An index past the end gives 0 instead of throwing.
        if (index < m_vecReputation.Count)
        {
            return m_vecReputation[index];
        }
        return 0;
    }

    public void SetReputation(int index, int value)
    {
        // Writes only existing slots; an index past the end is ignored and the list does not grow.
        if (index < m_vecReputation.Count)
        {
            m_vecReputation[index] = value;
        }
    }

    // task counter
    public int GetTaskCounter(int taskId)
    {
        return -1;
    }

    public int GetLeagueUnlockedCount(int iCfgID)
    {
        return -1;
    }

    public int GetWarEnterBaseId()
    {
        return m_warEnterBaseId;
    }

    public void SetWarEnterBaseId(int warEnterBaseId)
    {
        m_warEnterBaseId = warEnterBaseId;
    }

    // API
    public void LoadData(LeagueInfo league)
    {
        // The stored dismiss_time is moved forward by LEAGUE_DISMISS_BUFF here, so later readers
        // of GetLeagueInfo see the shifted value.
        m_league = league;
        m_league.dismiss_time += UELeagueDef.LEAGUE_DISMISS_BUFF;//在显示解散时间时需要考虑15天buff

        // Caste names need no clearing because LoadCasteName writes every caste index.
        m_vecReputation.Clear();
        SetReputation(league.reputation);

        LoadCasteName(league.castenames);
        LoadCastePrivilege(league.rights);
    }

    public void AddMember(LeagueMemberInfo leagueMemberInfo)
    {
        // Null input and a role id already present are both ignored, so this adds at most one
        // entry per role id.
        if (leagueMemberInfo != null)
        {
            LeagueMemberInfo member = GetLeagueMemberInfo(leagueMemberInfo.roleid);
            if (member == null)
            {
                m_league.members.Add(leagueMemberInfo);
            }
        }
    }

    //remove member
    public void RemoveMember(Int64 roleID)
    {
        // Removes the instance found by id, so only the first entry with that role id goes.
        LeagueMemberInfo removeMember = GetLeagueMemberInfo(roleID);
        if (removeMember != null)
        {
            m_league.members.Remove(removeMember);
        }
    }

    //sync member info
    public void SyncMemberInfo(LeagueMemberChangeInfo changeInfo)
    {
        // Copies caste, level, offline time, status and both contribution values onto the existing
        // entry; a change for an unknown role id is ignored.
        if (changeInfo != null)
        {
            LeagueMemberInfo member = GetLeagueMemberInfo(changeInfo.roleid);
            if (member != null)
            {
                member.caste = changeInfo.caste;
                member.level = changeInfo.level;
                member.offline_time = changeInfo.offline_time;
                member.status = changeInfo.status;
                member.contribution = changeInfo.contribution;
                member.contribution_total = changeInfo.contribution_total;
            }
        }
    }

    /// <summary>
    /// 设置俱会请求列表
    /// </summary>
    public void SetLeagueApplyList(LANRAREL.Common.RpcDataVector<LeagueApplyInfo> rpcDataVector)
    {
        // A null vector keeps the previous apply list.
        if (rpcDataVector == null)
        {
            return;
        }

        m_league.applys = rpcDataVector;

    }

    // 取俱会申请列表
    public LANRAREL.Common.RpcDataVector<LeagueApplyInfo> GetLeagueApplyList()
    {
        return m_league.applys;
    }

    /// <summary>
    /// 设置玩家列表
    /// </summary>
    /// <param name="rpcDataVector"></param>
    public void SetLeagueMemberList(LANRAREL.Common.RpcDataVector<LeagueMemberInfo> rpcDataVector)
    {
        // A null vector keeps the previous list; otherwise the vector is taken over as is, and the
        // host player's LeagueCaste is refreshed from the first entry with the host's id, staying
        // unchanged when the host is absent.
        if (rpcDataVector == null)
        {
            return;
        }

        m_league.members = rpcDataVector;
        for (int i = 0; i < m_league.members.Count; i++)
        {
            LeagueMemberInfo member = m_league.members[i] as LeagueMemberInfo;
            if (member.roleid == UEGlobal.GetHostPlayer().CID)
            {
                UEGlobal.GetHostPlayer().LeagueCaste = (LEAGUE_CASTES)member.caste;
                break;
            }
        }
    }

    /// <summary>
    /// 取俱会成员列表
    /// </summary>
    /// <returns></returns>
    public LANRAREL.Common.RpcDataVector<LeagueMemberInfo> GetLeagueMemberList()
    {
        return m_league.members;
    }

    /// <summary>
    /// 获取俱会信息
    /// </summary>
    /// <returns></returns>
    public LeagueInfo GetLeagueInfo()
    {
        return m_league;
    }

    /// <summary>
    /// 查询是否有某种身份的权限
    /// </summary>
    /// <param name="right"></param>
    /// <returns></returns>
    public bool DoHaveRight(LEAGUE_RIGHTS right)
    {
        // Rows are rights and columns are castes starting at caste 1, so caste c is read from
        // column c - 1 in both the default and the server-built tables.
        List<List<int>> defaultRights = new List<List<int>>();
        {
            defaultRights.Clear();
            LANRAREL.Common.RpcDataVector<LeagueRightsInfo> rights = m_league.rights;
            //等级配置权限为null
            //web默认设置权限
            if (rights.Count == 0)
            {
                defaultRights = GetDefaultSetting();
            }
            else//服务器配有权限
            {
                
                // Each server rights entry contributes one column in vector order, 1 when its
                // right word has this right's mask bit set; null entries add no column, which
                // shifts later columns left.
                for (int i = 0; i < (int)LEAGUE_RIGHTS.LEAGUE_PR_NUM; i++)
                {
                    List<int> rightList = new List<int>();
                    for (int j = 0; j < rights.Count; j++)
                    {
                        LeagueRightsInfo rightInfo = rights[j] as LeagueRightsInfo;
                        if (rightInfo != null )
                        {
                            // Each right is tested against its own mask bit, so LEAGUE_RIGHT_MASK
                            // must hold at least LEAGUE_PR_NUM entries; for example right 10 tests bit
                            // 0x4000.
                            if((rightInfo.rights & UELeagueDef.LEAGUE_RIGHT_MASK[i])>0)
                            {
                                rightList.Add(1);
                            }
                            else
                            {
                                rightList.Add(0);
                            }
                        }
                    }
                    defaultRights.Add(rightList);
                } 
            }
        }

        // The test does not depend on i, so a non-empty row is decided on the first pass: true
        // when the host player's caste is above 0 and the row's entry at caste - 1 is 1, for
        // example caste 3 reads entry 2; an empty row gives false.
        for (int i = 0; i < defaultRights[(int)right].Count; i++ )
        {
            if ( (int)GetCaste(UEGlobal.GetHostPlayer().CID)>0&&
                 defaultRights[(int)right][(int)GetCaste(UEGlobal.GetHostPlayer().CID)-1] > 0)
            {
                return true;
            }
        }
 
        return false;
    }

    /// <summary>
    /// 设置默认权限配置
    /// </summary>
    /// <returns></returns>
    public List<List<int>> GetDefaultSetting()
    {
        // Builds LEAGUE_PR_NUM rows with one entry per caste from 1 to CASTE_MAX - 1; row 15, {15,
        // 4, 0}, marks every tested caste up to 4 because its lower bound 0 is below all of them.
        List<List<int>> standerDefaultRight = new List<List<int>>();
        for (int i = 0; i < (int)LEAGUE_RIGHTS.LEAGUE_PR_NUM; i++)
        {
            List<int> rightList = new List<int>();
            for (int j = 1; j < (int)LEAGUE_CASTES.CASTE_MAX; j++)
            {
                if (j <= UELeagueDef.LEAGUE_RIGTH_DICT[i,1] && j >= UELeagueDef.LEAGUE_RIGTH_DICT[i,2])
                {
                    rightList.Add(1);
                }
                else
                {
                    rightList.Add(0);
                }  
            }
            standerDefaultRight.Add(rightList);
        }
        return standerDefaultRight;
    }
   

}
