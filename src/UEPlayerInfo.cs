/*
 * Caches other players' profession, gender, level, league id and online line by character id,
 * along with a two-way id/name index, all filled from several RPC record types. Every
 * CachePlayerInfo overload sends its name through CachePlayerName with overwrite on, so server
 * data always replaces a cached name. GetPlayerName with bAutoGen plants an empty ToRequest entry
 * for an unknown id. Once mCounter fires, Tick marks such entries Requesting and asks the session
 * for brief info. A GetPlayerBriefInfo_Re later passed to CachePlayerInfo stores the name as Done.
 */
using System;
using System.Collections.Generic;

public class UEPlayerInfo
{
    /// <summary>
    /// Sentinel values for line: the two negatives mean the player is not on any line, while 0xffff
    /// and any other non-negative value count as online in IsOnline.
    /// </summary>
    public class OnlineState
    {
        public const int ONLINE_STATE_UNKNOWN = -2;
        public const int ONLINE_STATE_OFFLINE = -1;
        public const int ONLINE_STATE_ONLINE = 0xffff;
    }

    public UEPlayerInfo()
    {
        prof = 0;
        gender = 0;
        level = 0;
        // A fresh record starts as unknown, so IsOnline stays false until some caller assigns a
        // line.
        line = OnlineState.ONLINE_STATE_UNKNOWN;
        leagueID = 0;
    }

    /// <summary>
    /// Both sentinels, -2 and -1, fail this test; 0xffff and ordinary line numbers such as 3 pass.
    /// </summary>
    public bool IsOnline()
    {
        return line >= 0;
    }

    public int prof;
    public int gender;
    public int level;
    public int line;
    public long leagueID;
}

public class UEPlayerInfoCache
{
    Dictionary<long, UEPlayerInfo> mInfoMap;

    /// <summary>
    /// Per-id name slot whose state drives the request loop in Tick: ToRequest is picked up there,
    /// Requesting waits for a reply, and Done holds a known name.
    /// </summary>
    public class NameInfo
    {
        public enum InfoState
        {
            ToRequest,
            Requesting,
            Done,
        }

        public NameInfo()
        {
            state = InfoState.ToRequest;
        }

        public InfoState state;
        public string name;
    }
    /// <summary>
    /// CachePlayerName keeps mId2NameMap and mName2IdMap in step; when two ids share one name, the
    /// name maps to whichever id was cached last.
    /// </summary>
    Dictionary<long, NameInfo> mId2NameMap;
    Dictionary<string, long> mName2IdMap;
    UECounter mCounter;

    public UEPlayerInfoCache()
    {
        mInfoMap = new Dictionary<long, UEPlayerInfo>();
        mId2NameMap = new Dictionary<long, NameInfo>();
        mName2IdMap = new Dictionary<string, long>();

        mCounter = new UECounter();
        // Throttles the name-request sweep in Tick; the period is 1000 in whatever units
        // IncCounter accumulates from deltime.
        mCounter.period = 1000;
    }

    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// 缓存玩家名字(cid->name), bOverwrite为true时覆盖旧值
    /// </summary>
    public void CachePlayerName(long cid, string playerName, bool bOverwrite = false)
    {
        if (string.IsNullOrEmpty(playerName))
        {
            return;
        }

        NameInfo info;
        if (mId2NameMap.TryGetValue(cid, out info))
        {
            // Without overwrite, any existing entry wins, even a nameless placeholder that is
            // still ToRequest or Requesting.
            if (!bOverwrite)
            {
                return;
            }
            // Placeholders made by GetPlayerName have a null name, so there is no reverse mapping
            // to remove.
            if (info != null && info.name != null)
            {
                mName2IdMap.Remove(info.name);
            }
            mId2NameMap.Remove(cid);
        }

        NameInfo newInfo = new NameInfo();
        newInfo.name = playerName;
        // Stored directly as Done, which also takes the id out of Tick's request sweep.
        newInfo.state = NameInfo.InfoState.Done;

        mName2IdMap[playerName] = cid;
        mId2NameMap[cid] = newInfo;
    }

    /// <summary>
    /// 缓存玩家相关信息
    /// </summary>
    public void CachePlayerInfo(LANRAREL.Rpcdata.ElsePlayerBaseInfo baseInfo)
    {
        if (baseInfo == null)
        {
            return;
        }

        UEPlayerInfo playerInfo;
        // An existing record keeps its leagueID and level and only refreshes prof and gender;
        // leagueID is copied only when the record is first created.
        if (mInfoMap.TryGetValue(baseInfo.id, out playerInfo))
        {
            playerInfo.prof = baseInfo.prof;
            playerInfo.gender = baseInfo.gender;
        }
        else
        {
            playerInfo = new UEPlayerInfo();
            playerInfo.prof = baseInfo.prof;
            playerInfo.gender = baseInfo.gender;
            playerInfo.leagueID = baseInfo.league_id;
            mInfoMap[baseInfo.id] = playerInfo;
        }

        CachePlayerName(baseInfo.id, UEDataUtil.UnmarshalString(baseInfo.name), true);
    }

    public void CachePlayerInfo(LANRAREL.GetPlayerBriefInfo_Re info)
    {
        // Each list element is cast to PlayerBriefInfo. The reply updates prof, level and gender
        // but never leagueID or line, and its names overwrite placeholders, turning ToRequest or
        // Requesting entries into Done.
        if (info.playerlist != null && info.playerlist.Count > 0)
        {
            for (int i = 0; i < info.playerlist.Count; ++i)
            {
                LANRAREL.Rpcdata.PlayerBriefInfo briefInfo = (LANRAREL.Rpcdata.PlayerBriefInfo)info.playerlist[i];
                UEPlayerInfo playerInfo;
                if (mInfoMap.TryGetValue(briefInfo.roleid, out playerInfo))
                {
                    playerInfo.prof = briefInfo.prof;
                    playerInfo.level = briefInfo.level;
                    playerInfo.gender = briefInfo.gender;
                }
                else
                {
                    playerInfo = new UEPlayerInfo();
                    playerInfo.prof = briefInfo.prof;
                    playerInfo.level = briefInfo.level;
                    playerInfo.gender = briefInfo.gender;
                    mInfoMap[briefInfo.roleid] = playerInfo;
                }

                CachePlayerName(briefInfo.roleid, UEDataUtil.UnmarshalString(briefInfo.name), true);
            }
        }
    }

    private void CachePlayerInfo(UEPlayer pPlayer)
    {
        if (pPlayer == null)
        {
            return;
        }

        // Unlike the other overloads, this replaces any existing record outright, so line goes
        // back to unknown and leagueID to 0.
        UEPlayerInfo playerInfo = new UEPlayerInfo();
        playerInfo.prof = pPlayer.Profession;
        playerInfo.level = pPlayer.Level;
        playerInfo.gender = pPlayer.Gender;
        mInfoMap[pPlayer.CID] = playerInfo;

        CachePlayerName(pPlayer.CID, pPlayer.Name, true);
    }
    
    /// <summary>
    /// 返回玩家相关属性
    /// </summary>
    public UEPlayerInfo GetPlayerInfo(long cid)
    {
        // Returns the same cached instance as GetWritablePlayerInfo, so edits made through either
        // one reach the cache; returns null when the id was never cached.
        return GetWritablePlayerInfo(cid);
    }
    /// <summary>
    /// 返回玩家相关属性, 可以修改info
    /// </summary>
    public UEPlayerInfo GetWritablePlayerInfo(long cid)
    {
        UEPlayerInfo info;
        mInfoMap.TryGetValue(cid, out info);
        return info;
    }

    /// <summary>
    /// 返回玩家名字
    /// </summary>
    public string GetPlayerName(long cid, bool bAutoGen = false)
    {
        NameInfo info;
        // With bAutoGen, a missing id gets a nameless ToRequest entry and null is returned for
        // now; the name appears on later calls once Tick's request is answered.
        if (!mId2NameMap.TryGetValue(cid, out info) && bAutoGen)
        {
            info = new NameInfo();
            mId2NameMap.Add(cid, info);
        }

        return (info != null) ? info.name : null;
    }

    // 从好友模块缓存名字
    public void CachePlayerInfo(LANRAREL.Rpcdata.FriendInfo friendInfo)
    {
        String name = UEDataUtil.UnmarshalString(friendInfo.name);
        CachePlayerName(friendInfo.roleid, name, true);
    }

    // 从黑名单缓存名字
    public void CachePlayerInfo(LANRAREL.Rpcdata.BlackInfo blackInfo)
    {
        String name = UEDataUtil.UnmarshalString(blackInfo.name);
        CachePlayerName(blackInfo.roleid, name, true);
    }

    // 从临时好友缓存名字
    public void CachePlayerInfo(LANRAREL.Rpcdata.TempFriendInfo tempFriendInfo)
    {
        String name = UEDataUtil.UnmarshalString(tempFriendInfo.name);
        CachePlayerName(tempFriendInfo.roleid, name, true);
    }

    // 从帮派成员缓存名字
    public void CachePlayerInfo(LANRAREL.Rpcdata.LeagueMemberInfo leagueMemberInfo) {
        String name = UEDataUtil.UnmarshalString(leagueMemberInfo.name);
        CachePlayerName(leagueMemberInfo.roleid, name, true);
	}

    public void Tick(uint deltime)
    {
        UEGame game = UEGlobal.GetGame();

        // request player name
        if (mCounter.IncCounter(deltime))
        {
            // Only each value's state field changes during enumeration, so the dictionary's keys
            // are untouched; an entry already Requesting is not asked for again.
            var itor = mId2NameMap.GetEnumerator();
            while (itor.MoveNext())
            {
                if (itor.Current.Value.state == NameInfo.InfoState.ToRequest)
                {
                    itor.Current.Value.state = NameInfo.InfoState.Requesting;
                    UEGlobal.GetSession().RequestPlayerBriefInfo(itor.Current.Key);
                }
            }

            // Reset after the sweep, so the next pass waits a full period.
            mCounter.Reset();
        }
    }
}
