/*
 * Keeps the client's social lists (friends keyed by role id, blacklist, temporary friends and
 * enemies) and rebuilds each one wholesale from server replies, refreshing any open chat dialog
 * afterwards. It also holds third-party account lists delivered through SDKMan callbacks started
 * in OnReceiveFriendsData. It asks the server for the game roles of those accounts, checks the
 * reply position by position against mKakaoInfos, and links the matching AccountInfo into FRIEND
 * entries. Sent invitations are tracked in mKakaoInvitedList and a per-day counter, fed by
 * GetAccountInviteInfo replies and by each invite acknowledgement. Display ordering goes through
 * FriendCompare, which reads the recent-chat state recorded by AddRecentlyChatFriend.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LANRAREL.Rpcdata;
using UnityEngine;
using LANRAREL.Common;
using BelraVex;
using LANRAREL;

/// <summary>
/// FRIEND methods reach the instance back through UEGlobal.GetFriendMan() and read its private
/// invited list, so nested types and manager share state.
/// </summary>
public class UEFriendMan
{
    /// <summary>
    /// Fallback cap that GetFriendsMaxNum returns when either the VIP info or the VIP config is
    /// missing.
    /// </summary>
    public const int FRIENDSHIP_MAX = 40;
    public const bool SHOW_KAKAO_LOG = false;

    /// <summary>
    /// Keyed by role id. AddFriend removes an existing entry before adding, so a repeated id
    /// replaces the old FRIEND instead of throwing.
    /// </summary>
    protected Dictionary<long, FRIEND> mFriendDic;
    /// <summary>
    /// Searched linearly by id; AddToBlackList skips ids already present, so each id appears at
    /// most once.
    /// </summary>
    protected List<BLACK> mBlackList;
    protected List<TEMP_FRIEND> mTempFriendList;
    protected Dictionary<long, ENEMY> mEnemies;
   
    /// <summary>
    /// Set from the server's count in OnReceiveFriendsData and overwritten with the list size
    /// whenever AddToTempFriendList adds an entry.
    /// </summary>
    public int TempFriendCount;
    /// <summary>
    /// Set from the server's count in OnReceiveFriendsData, then kept equal to mBlackList.Count by
    /// each add, delete or ResetBlackList.
    /// </summary>
    public int BlackCount;
    /// <summary>
    /// Starts at -1, so the first reply carrying any other version makes OnReceiveFriendsData
    /// rebuild the friend table.
    /// </summary>
    public int FriendDataVersion = -1;

    /// <summary>
    /// Ids are appended once each and nothing in this class removes them; FriendCompare and
    /// GetFriendSortList treat them as priority entries.
    /// </summary>
    private List<long> mLstRecentlyChatFriendID = new List<long>();
    /// <summary>
    /// -1 until AddRecentlyChatFriend first runs; every later call overwrites it.
    /// </summary>
    private long mLastChatFriendID = -1;
	
    //Kakao
    private RpcDataVector<AccountClusterInfo> mServerAccountClusterInfos;
    private List<AccountInfo> mKakaoInfos = new List<AccountInfo>();
    private List<AccountInfo> mKakaoInviteInfos = new List<AccountInfo>();
    private List<InvitedInfo> mKakaoInvitedList = new List<InvitedInfo>();
    /// <summary>
    /// Reset and recounted from each GetAccountInviteInfo reply, then raised by one for every
    /// invite acknowledgement.
    /// </summary>
    private int mThirdPartyFriendTodayInvitedCount = 0;
    public delegate void UpdateDelegate(int index);
    /// <summary>
    /// Called with the index in mKakaoInviteInfos of a newly acknowledged invite, or -1 when no
    /// entry matches.
    /// </summary>
    public UpdateDelegate updateInvitedCell = null;
    /// <summary>
    /// Replaced by a copy of the list OnKakoRightFriendReceive receives; a null argument keeps the
    /// previous list.
    /// </summary>
    private List<string> mRightRalroroIDs = new List<string>();
    /// <summary>
    /// Set once a role-list reply is accepted; after that GetKaKaoRoleInfoData logs and sends no
    /// further requests.
    /// </summary>
    private bool mIsAlreadyGetKakaoRole = false;

    /// <summary>
    /// Wrapper FRIEND objects with id -1, rebuilt from mKakaoInviteInfos on each invite-list
    /// callback.
    /// </summary>
    private List<FRIEND> mKakaoInviteFriends = new List<FRIEND>();

    public UEFriendMan()
    {
        mFriendDic = new Dictionary<long, FRIEND>();
        mBlackList = new List<BLACK>();
        mTempFriendList = new List<TEMP_FRIEND>();
        mEnemies = new Dictionary<long, ENEMY>();
    }

    /// <summary>
    /// The cap comes from the friends_max entry for the host's current VIP level, falling back to
    /// FRIENDSHIP_MAX when VIP data is missing.
    /// </summary>
    public int GetFriendsMaxNum()
    {
        VIP_CONFIG vip = UEDataUtil.GetVipConfig();
        if (UEGlobal.GetVipInfo() != null && vip != null)
        {
            return vip.level_conf[UEGlobal.GetVipInfo().VipLevel].friends_max;
        }
        else
        {
            return FRIENDSHIP_MAX;
        }
    }

    /// <summary>
    /// The last-chat id is overwritten every time, while the recent list keeps first-seen order
    /// without duplicates.
    /// </summary>
    public void AddRecentlyChatFriend(long friendID)
    {
        mLastChatFriendID = friendID;
        if (mLstRecentlyChatFriendID != null && mLstRecentlyChatFriendID.Contains(friendID) == false)
        {
            mLstRecentlyChatFriendID.Add(friendID);
        }
    }

    bool IsLastChatFriend(long friendID)
    {
        return mLastChatFriendID == friendID;
    }

    bool IsRecentlyChatFriend(long friendID)
    {
        if (mLstRecentlyChatFriendID != null)
        {
            return mLstRecentlyChatFriendID.Contains(friendID);
        }
        return false;
    }

    /// <summary>
    /// Returns a new list on each call, in dictionary enumeration order, but the FRIEND objects are
    /// the stored ones, so edits to them change the table.
    /// </summary>
    public List<FRIEND> GetFriendList()
    {
        List<FRIEND> list = new List<FRIEND>();
        list.AddRange(mFriendDic.Values);
        return list;
    }

    public int GetThirdPartyFriendCount()
    {
        return mKakaoInfos.Count;
    }

    /// <summary>
    /// Splits friends into three display lists. Entries with a new message or a recent chat go to
    /// importantFriends, and also to kakaoFriends when IsKakaoFriend holds. Other linked-account
    /// entries go only to kakaoFriends; remaining online entries go to importantFriends and the
    /// rest to offlineFriends. For example, a linked entry with a pending message appears in both
    /// importantFriends and kakaoFriends, while an online game friend with no message appears only
    /// in importantFriends.
    /// </summary>
    public void GetFriendSortList(out List<FRIEND> importantFriends, out List<FRIEND> offlineFriends, out List<FRIEND> kakaoFriends)
    {
        importantFriends = new List<FRIEND>();
        offlineFriends = new List<FRIEND>();
        kakaoFriends = new List<FRIEND>();
        List<FRIEND> friends = GetFriendList();
        // Collects the server ids of friends already placed in kakaoFriends, so the final loop
        // adds placeholders only for accounts that no friend entry represents.
        List<string> serverFriendRalroRoIDs = new List<string>();
        if (friends != null)
        {
            for (int i = 0; i < friends.Count; i++)
            {
                if (friends[i] == null)
                {
                    continue;
                }
                // Entries for which IsKakaoUnregister reports true are left out of all three
                // lists.
                if (friends[i].IsKakaoUser() && friends[i].IsKakaoUnregister())
                {
                    continue;
                }
                if (friends[i].HasNewMsg() || IsRecentlyChatFriend(friends[i].id))
                {
                    importantFriends.Add(friends[i]);
                    if (friends[i].IsKakaoFriend())
                    {
                        kakaoFriends.Add(friends[i]);
                        serverFriendRalroRoIDs.Add(friends[i].serverRalroroID);
                    }
                }
                else if (friends[i].IsKakaoFriend())
                {
                    kakaoFriends.Add(friends[i]);
                    serverFriendRalroRoIDs.Add(friends[i].serverRalroroID);
                }
                else if (friends[i].isOnLine)
                {
                    importantFriends.Add(friends[i]);
                }
                else
                {
                    offlineFriends.Add(friends[i]);
                }
            }
        }
        // Sorting happens before the placeholders are appended, so those stay at the end of
        // kakaoFriends in mKakaoInfos order.
        kakaoFriends.Sort(FriendCompare);
        offlineFriends.Sort(FriendCompare);
        importantFriends.Sort(FriendCompare);

        if (mKakaoInfos != null && serverFriendRalroRoIDs != null)
        {
            for (int i = 0; i < mKakaoInfos.Count; i++)
            {
                if (mKakaoInfos[i] != null && !serverFriendRalroRoIDs.Contains(mKakaoInfos[i].GetServerAccountID()))
                {
                    // Placeholders get id -1, so IsGameFriend is false and GetName returns the
                    // localized third-party text instead of a name.
                    FRIEND friend = new FRIEND();
                    friend.kakaoInfo = mKakaoInfos[i];
                    friend.id = -1;
                    kakaoFriends.Add(friend);
                }
            }
        }
    }

    /// <summary>
    /// Callback handed to SDKMan.GetKaKaoFriends. A non-null list replaces mKakaoInfos and
    /// re-applies the stored role reply. A null list keeps the previous accounts. In both cases a
    /// role request is attempted, as long as mKakaoInfos exists, and friend links are refreshed.
    /// </summary>
    void OnKakoFriendReceive(List<AccountFriendInfo> infos)
    {
        if (mKakaoInfos != null)
        {
            if (infos != null)
            {
                mKakaoInfos.Clear();
                for (int i = 0; i < infos.Count; i++)
                {
                    AccountInfo info = new AccountInfo();
                    info.IconURL = infos[i].imgpath;
                    info.Name = infos[i].nickname;
                    info.RalroroID = infos[i].longtuid;
                    info.KakaoID = infos[i].kakaouuid;
                    info.LineUserKey = infos[i].lineUserKey;
                    info.LineProviderKey = infos[i].lineProviderKey;
                    mKakaoInfos.Add(info);
                }
                // Before any role reply has been accepted this argument is null, so the call logs
                // and returns false without touching roles.
                FillKaKaoRoleListData(mServerAccountClusterInfos);
            }
            // Skipped inside GetKaKaoRoleInfoData once a reply has been accepted or on a central
            // server.
            GetKaKaoRoleInfoData();
        }
        OnUpdateKakaoInfo();
    }

    /// <summary>
    /// Re-links every friend that has a non-empty serverRalroroID to the current account list;
    /// GetKakaoInfo returns null when no account matches, which clears the link.
    /// </summary>
    void OnUpdateKakaoInfo()
    {
        List<FRIEND> friendLst = GetFriendList();
        for (int i = 0; i < friendLst.Count; i++)
        {
            if (friendLst[i] != null)
            {
                if (friendLst[i].serverRalroroID != null && !String.IsNullOrEmpty(friendLst[i].serverRalroroID))
                {
                    friendLst[i].kakaoInfo = GetKakaoInfo(friendLst[i].serverRalroroID);
                }
            }
        }
    }

    /// <summary>
    /// Callback handed to SDKMan.GetKaKaoInviteFriends. A null list keeps the previous accounts,
    /// but the wrapper list is still rebuilt from them.
    /// </summary>
    void OnKakoInviteFriendsReceive(List<AccountFriendInfo> infos)
    {
        if (mKakaoInviteInfos != null)
        {
            if (infos != null)
            {
                mKakaoInviteInfos.Clear();
                for (int i = 0; i < infos.Count; i++)
                {
                    AccountInfo info = new AccountInfo();
                    info.IconURL = infos[i].imgpath;
                    info.Name = infos[i].nickname;
                    info.RalroroID = infos[i].longtuid;
                    info.KakaoID = infos[i].kakaouuid;
                    info.LineUserKey = infos[i].lineUserKey;
                    info.LineProviderKey = infos[i].lineProviderKey;
                    mKakaoInviteInfos.Add(info);
                }
            }
            // The same list object is cleared and refilled, so a reference obtained earlier from
            // GetKakaoInvitedFriends sees the new contents.
            mKakaoInviteFriends.Clear();
            for (int i = 0; i < mKakaoInviteInfos.Count; i++)
            {
                if (mKakaoInviteInfos[i] != null)
                {
                    FRIEND friend = new FRIEND();
                    friend.kakaoInfo = mKakaoInviteInfos[i];
                    friend.id = -1;
                    mKakaoInviteFriends.Add(friend);
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy.
    /// </summary>
    public List<FRIEND> GetKakaoInvitedFriends()
    {
        return mKakaoInviteFriends;
    }

    /// <summary>
    /// Handles the combined mail-and-friend reply. It starts the third-party list fetches when the
    /// district allows it, rebuilds friends only on a version change, and copies counts and the
    /// unread-mail total. It then applies pending messages, refreshes the chat dialog and requests
    /// invite info. Both exits return false.
    /// </summary>
    public bool OnReceiveFriendsData(GetMailAndFriend_Re netData)
    {
        if (UEDistrictConf.IsAccountFriendFuncOpen())
        {
            SDKMan.GetInstance().GetKaKaoFriends(OnKakoFriendReceive);
            SDKMan.GetInstance().GetKaKaoInviteFriends(OnKakoInviteFriendsReceive);
        }

        // With an unchanged version the existing FRIEND objects, including their kakaoInfo links,
        // are kept and only their messages are refreshed below.
        if (netData.friend_ver != FriendDataVersion)
        {
            FriendDataVersion = netData.friend_ver;
            ResetFriends(netData.friends);
        }

        TempFriendCount = netData.temp_friend_count;
        BlackCount = netData.black_count;

        if (UEGlobal.GetMailMan() != null)
        {
            UEGlobal.GetMailMan().SetNewMailNum(netData.unread_mail_count);
        }

        // Must follow ResetFriends, because it writes newMsg into the FRIEND objects that
        // ResetFriends replaces.
        ResetFriendsNewMsgs(netData.messages);

        DlgChatFriend dialog = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
        if (dialog != null)
        {
            dialog.UpdateView();
        }

        // On a central server the invite-info request is not sent, and the case is logged as an
        // error.
        if (UEGlobal.IsServerCentral() == true)
        {
            BelraVex.UELogMan.LogError("GetAccountInviteInfo : IsServerCentral .", LoggerFile.LF_DEFAULT);
            return false;
        }
        UEC2SDlv.GetAccountInviteInfo();
        return false;
    }

    /// <summary>
    /// Appends every invite in the reply to mKakaoInvitedList without clearing it first, and
    /// recounts today's invites from this reply alone. For example, a reply with three invites, two
    /// of them dated today, sets the counter to 2.
    /// </summary>
    public void OnGetAccountInvitedInfo(GetAccountInviteInfo_Re netData)
    {
        if (mKakaoInvitedList == null)
        {
            BelraVex.UELogMan.LogError("mKakaoInvitedList == null", LoggerFile.LF_DEFAULT);
            return;
        }
        if (netData != null && netData.invites != null)
        {
            mThirdPartyFriendTodayInvitedCount = 0;
            int infoCount = netData.invites.Count;
            for (int i = 0; i < infoCount; i++)
            {
                HestiaAccountInviteInfo rpcData = netData.invites[i] as HestiaAccountInviteInfo;
                if (rpcData != null)
                {
                    InvitedInfo tempInfo = new InvitedInfo()
                    {
                        accountid = rpcData.accountid.ToString(),
                        invitedTime = rpcData.time,
                    };
                    mKakaoInvitedList.Add(tempInfo);
                    if (UETimeUtil.IsSameDayWithNow(rpcData.time, true))
                    {
                        mThirdPartyFriendTodayInvitedCount++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the invite only when kakaoid is not already an accountid in mKakaoInvitedList. The
    /// list itself changes only when OnReceiveInviteKakaoFriend handles the acknowledgement.
    /// </summary>
    public void SendInviteKakaoFriend(string kakaoid)
    {
        if (UEGlobal.IsServerCentral() == true)
        {
            BelraVex.UELogMan.LogError("SendInviteKakaoFriend : IsServerCentral .", LoggerFile.LF_DEFAULT);
            return;
        }
        if (mKakaoInvitedList == null)
        {
            BelraVex.UELogMan.LogError("mKakaoInvitedList == null .", LoggerFile.LF_DEFAULT);
            return;
        }
        bool inInvitedList = false;
        int listCount = mKakaoInvitedList.Count;
        for (int i = 0; i < listCount; i++)
        {
            if (kakaoid == mKakaoInvitedList[i].accountid)
            {
                inInvitedList = true;
            }
        }
        if (inInvitedList == false)
        {
            UEC2SDlv.SendInviteKakaoFriend(kakaoid);
        }
    }

    /// <summary>
    /// Replaces any earlier callback; passing null stops the per-cell updates.
    /// </summary>
    public void SetUpdateIncitedCallBack(UpdateDelegate callback)
    {
        updateInvitedCell = callback;
    }

    /// <summary>
    /// Handles an invite acknowledgement. The daily counter rises for every acknowledgement, even
    /// one whose account is already listed. Only a new account is recorded, with invitedTime left
    /// at 0, and reported to updateInvitedCell with its position in mKakaoInviteInfos.
    /// </summary>
    public void OnReceiveInviteKakaoFriend(InviteAccountFriend_Re netData)
    {
        if (mKakaoInvitedList == null)
        {
            BelraVex.UELogMan.LogError("mKakaoInvitedList == null .", LoggerFile.LF_DEFAULT);
            return;
        }
        if (mKakaoInviteInfos == null)
        {
            BelraVex.UELogMan.LogError("mKakaoInviteInfos is null .", LoggerFile.LF_DEFAULT);
            return;
        }
        if (netData != null && netData.dest_aid != null)
        {
            mThirdPartyFriendTodayInvitedCount++;
            string serverID = netData.dest_aid.ToString();
            bool inInvitedList = false;
            int listCount = mKakaoInvitedList.Count;
            for (int i = 0; i < listCount; i++)
            {
                if (serverID == mKakaoInvitedList[i].accountid)
                {
                    inInvitedList = true;
                }
            }
            if (inInvitedList == false)
            {
                InvitedInfo tempInfo = new InvitedInfo()
                {
                    accountid = serverID,
                };
                mKakaoInvitedList.Add(tempInfo);
                int index = -1;
                int infoCount = mKakaoInviteInfos.Count;
                // The first matching non-null entry gives the index; null entries are logged and
                // passed over, and index stays -1 if nothing matches.
                for (int i = 0; i < infoCount; i++)
                {
                    if (mKakaoInviteInfos[i] != null && serverID == mKakaoInviteInfos[i].GetInviteAccountID())
                    {
                        index = i;
                        break;
                    }
                    else if (mKakaoInviteInfos[i] == null)
                    {
                        BelraVex.UELogMan.LogError("mKakaoInviteInfos[i] is null .", LoggerFile.LF_DEFAULT);
                    }
                }
                if (updateInvitedCell != null)
                {
                    updateInvitedCell(index);
                }
            }
        }
    }

    /// <summary>
    /// Builds one AccountClusterInfo per non-null mKakaoInfos entry, in list order, and sends them
    /// as a single role-list request. The reply is later matched back by position.
    /// </summary>
    public void GetKaKaoRoleInfoData()
    {
        if (mIsAlreadyGetKakaoRole == true || UEGlobal.IsServerCentral())
        {
            BelraVex.UELogMan.LogError("GetKaKaoRoleInfoData : IsAlreadyGetKakaoRole or IsServerCentral", LoggerFile.LF_DEFAULT);
            return;
        }
        if (mKakaoInfos == null)
        {
            BelraVex.UELogMan.LogError("UEFriendMan : mKakaoInfos is null .", LoggerFile.LF_DEFAULT);
            return;
        }
        RpcDataVector<AccountClusterInfo> accounts = new RpcDataVector<AccountClusterInfo>();
        int kakaoInfosCount  = mKakaoInfos.Count;
        for (int i = 0; i < kakaoInfosCount; i++)
        {
            if (mKakaoInfos[i] != null)
            {
                AccountClusterInfo info = new AccountClusterInfo();
                // The account id goes out as Octets built from the entry's server account id
                // string.
                info.accountid = new Octets(mKakaoInfos[i].GetServerAccountID());
                accounts.Add(info);
            }
        }
        UEC2SDlv.GetKaKaoRoleInfoData(accounts);
    }

    /// <summary>
    /// Accepts a role-list reply only when CheckAccountsDataMatch passes. It then stores the reply,
    /// refreshes friend links and blocks further requests. The roles themselves are copied into
    /// mKakaoInfos by FillKaKaoRoleListData when OnKakoFriendReceive next runs.
    /// </summary>
    public bool OnReceiveKaKaoRoleListData(GetClusterRoleList_Re netData)
    {
        if (mKakaoInfos == null)
        {
            BelraVex.UELogMan.LogError("UEFriendMan : mKakaoInfos is null .", LoggerFile.LF_DEFAULT);
            return false;
        }
        if (netData != null && netData.accounts != null)
        {
            RpcDataVector<AccountClusterInfo> accounts = netData.accounts;
            if (CheckAccountsDataMatch(netData.accounts) == false)
            {
                return false;
            }

            mServerAccountClusterInfos = accounts;
            OnUpdateKakaoInfo();
            mIsAlreadyGetKakaoRole = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares reply and mKakaoInfos position by position, so both must be in the same order.
    /// Reply entries with no account or accountid are skipped and count as matching, while a null
    /// local entry fails. For example, three accounts against three infos where the second id
    /// differs gives false. Callers pass a non-null accounts.
    /// </summary>
    private bool CheckAccountsDataMatch(RpcDataVector<AccountClusterInfo> accounts)
    {
        bool match = true;
        int count = accounts.Count;
        // A count mismatch rejects the reply before the loop indexes mKakaoInfos.
        if (count != mKakaoInfos.Count)
        {
            return false;
        }
        for (int i = 0; i < count; i++)
        {
            AccountClusterInfo account = accounts[i] as AccountClusterInfo;
            if (account == null || account.accountid == null)
            {
                continue;
            }
            if (mKakaoInfos[i] == null || account.accountid.ToString() != mKakaoInfos[i].GetServerAccountID())
            {
                match = false;
                break;
            }
        }
        return match;
    }

    /// <summary>
    /// For each position whose reply carries roles, replaces that account's KakaoRoleLst with a
    /// fresh list built from the reply. Accounts with an empty or missing role list keep their
    /// previous list. Returns false without changes when the reply is null or does not match
    /// mKakaoInfos.
    /// </summary>
    private bool FillKaKaoRoleListData(RpcDataVector<AccountClusterInfo> accounts)
    {
        if (accounts == null)
        {
            BelraVex.UELogMan.LogError("FillKaKaoRoleListData : accounts is null .", LoggerFile.LF_DEFAULT);
            return false;
        }
        if (CheckAccountsDataMatch(accounts) == false)
        {
            BelraVex.UELogMan.LogError("FillKaKaoRoleListData : accounts do not match mKakaoInfos .", LoggerFile.LF_DEFAULT);
            return false;
        }
        int accountsCount = accounts.Count;
        for (int i = 0; i < accountsCount; i++)
        {
            AccountClusterInfo account = accounts[i] as AccountClusterInfo;
            if (account == null)
            {
                BelraVex.UELogMan.LogError("FillKaKaoRoleListData : accounts[i] is null", LoggerFile.LF_DEFAULT);
                continue;
            }
            RpcDataVector<RoleClusterInfo> roleListInfo = account.rolelist;
            if (roleListInfo != null && roleListInfo.Count > 0 && mKakaoInfos[i] != null)
            {
                mKakaoInfos[i].KakaoRoleLst = new List<KakaoRole>();
                int roleListInfoCount = roleListInfo.Count;
                for (int j = 0; j < roleListInfoCount; j++)
                {
                    KakaoRole tempRole = new KakaoRole();
                    RoleClusterInfo roleInfo = roleListInfo[j] as RoleClusterInfo;
                    if (roleInfo == null)
                    {
                        BelraVex.UELogMan.LogError("roleInfo == null, It's a logic error.", LoggerFile.LF_DEFAULT);
                        continue;
                    }
                    tempRole.roleid = roleInfo.roleid;
                    tempRole.name = UEDataUtil.UnmarshalString(roleInfo.name);
                    tempRole.level = roleInfo.level;
                    tempRole.prof = roleInfo.prof;
                    tempRole.gender = roleInfo.gender;
                    tempRole.cluster_id = roleInfo.cluster_id;
                    // Contains relies on KakaoRole.Equals, which compares roleid only, so a
                    // repeated roleid in one reply is treated as a duplicate.
                    if (mKakaoInfos[i].KakaoRoleLst.Contains(tempRole) == false)
                    {
                        mKakaoInfos[i].KakaoRoleLst.Add(tempRole);
                    }
                    else
                    {
                        int listCount = mKakaoInfos[i].KakaoRoleLst.Count;
                        // UpdateRole returns early for entries with a different roleid, so only
                        // the duplicate takes the later fields. Reply roles [7, 9, 7] therefore
                        // give a list of two roles, where role 7 carries the third entry's data.
                        for (int roleIndex = 0; roleIndex < listCount; roleIndex++)
                        {
                            if (mKakaoInfos[i].KakaoRoleLst[roleIndex] != null)
                            {
                                mKakaoInfos[i].KakaoRoleLst[roleIndex].UpdateRole(tempRole);
                            }
                        }
                    }
                }
            }
            else if (mKakaoInfos[i] == null)
            {
                BelraVex.UELogMan.LogError("FillKaKaoRoleListData : mKakaoInfos[i] is null", LoggerFile.LF_DEFAULT);
                continue;
            }
        }
        return true;
    }

    /// <summary>
    /// Stores a copy of the received ids and redraws the chat dialog only when the stored list is
    /// non-empty.
    /// </summary>
    private void OnKakoRightFriendReceive(List<string> obj)
    {
        if (obj != null)
        {
            mRightRalroroIDs = new List<string>(obj);
        }
        if (mRightRalroroIDs != null && mRightRalroroIDs.Count > 0)
        {
            DlgChatFriend dialog = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
            if (dialog != null)
            {
                dialog.UpdateView();
            }
        }
    }

    /// <summary>
    /// Clears the table and adds each reply entry through AddFriend, which dereferences it, so
    /// every entry must be a non-null FriendInfo. Old FRIEND objects, with their message and link
    /// state, are discarded. The return value is always false.
    /// </summary>
    public bool ResetFriends(RpcDataVector<FriendInfo> friends)
    {
        RemoveAllFriends();

        for (int i = 0; i < friends.Count; i++)
        {
            FriendInfo fi = friends[i] as FriendInfo;
            AddFriend(fi);

            if (UEGlobal.GetPlayerInfoCache() != null)
            {
                UEGlobal.GetPlayerInfoCache().CachePlayerInfo(fi);
            }
        }
        return false;
    }

    /// <summary>
    /// For two-way friends, newMsg is cleared and then taken from reply messages whose roleid
    /// matches. When several match, the last one wins, and each match is registered as a saved
    /// message with the chat manager. One-way friends take the chat manager's cached message
    /// instead, or an empty string when there is no chat manager. The return value is always false.
    /// </summary>
    public bool ResetFriendsNewMsgs(RpcDataVector<MessageInfo> newMsgs)
    {
        List<long> keys = new List<long>(mFriendDic.Keys);
        for (int j = 0; j < keys.Count; j++)
        {
            FRIEND friend = null;

            if (mFriendDic.TryGetValue(keys[j], out friend) && friend != null)
            {
                friend.newMsg = null;
                if (friend.isTwoWay)
                {
                    for (int i = 0; i < newMsgs.Count; i++)
                    {
                        MessageInfo msg = newMsgs[i] as MessageInfo;
                        if (msg != null && friend.id == msg.roleid && msg.msg != null)
                        {
                            friend.newMsg = UEDataUtil.UnmarshalString(msg.msg);

                            if (UEGlobal.GetChatMan() != null)
                            {
                                UEGlobal.GetChatMan().AddSavedFriendNewMsg(friend.id);
                            }
                        }
                    }
                }
                else
                {
                    friend.newMsg = UEGlobal.GetChatMan() != null ? UEGlobal.GetChatMan().GetCachedNewMsg(friend.id) : string.Empty;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The count equals mFriendDic.Count; the list is built only to be counted.
    /// </summary>
    public int GetFriendCount()
    {
        List<FRIEND> frds = GetFriendList();
        if (frds != null)
        {
            return frds.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Builds a fresh FRIEND from the reply data and adds it under its role id. The player is then
    /// dropped from the blacklist, since a friend is not kept there too. Two-way friends have
    /// cached chat messages cleared; one-way friends have saved ones cleared. fi must be non-null.
    /// </summary>
    public FRIEND AddFriend(FriendInfo fi)
    {
        // Removing an existing entry first keeps the Dictionary.Add below from throwing on a
        // repeated role id.
        FRIEND frd = GetFriendByID(fi.roleid);
        if (frd != null)
        {
            RemoveFriend(fi.roleid);
        }

        frd = new FRIEND();
        frd.id = fi.roleid;
        frd.line = fi.line_id;
        frd.lastUpdate = 0;
        frd.profession = fi.prof;
        frd.gender = fi.gender;
        frd.level = fi.level;
        frd.isOnLine = fi.blonline == 0 ? false : true;
        frd.isTwoWay = fi.bltwoway == 0 ? false : true;
        // serverRalroroID is never set on a new FRIEND, so this link is made only later, through
        // OnUpdateKakaoInfo.
        if (!String.IsNullOrEmpty(frd.serverRalroroID))
        {
            frd.kakaoInfo = GetKakaoInfo(frd.serverRalroroID);
        }
        // A missing or empty name buffer leaves frd.name null and nothing is cached for the
        // player.
        if (fi.name != null && fi.name.buffer.Length > 0)
        {
            string name = UEDataUtil.UnmarshalString(fi.name);
            frd.name = name;
            if (!string.IsNullOrEmpty(name) && UEGlobal.GetPlayerInfoCache() != null)
            {
                UEGlobal.GetPlayerInfoCache().CachePlayerName(fi.roleid, name, false);
            }
        }


        mFriendDic.Add(fi.roleid, frd);

        DelFromBlackList(fi.roleid);

        if (UEGlobal.GetChatMan() != null)
        {
            if (frd.isTwoWay)
            {
                UEGlobal.GetChatMan().RemoveCachedFreindNewMsgs(fi.roleid);
            }
            else
            {
                UEGlobal.GetChatMan().RemoveSavedFreindNewMsgs(fi.roleid);
            }
        }

        return frd;
    }

    public void RemoveFriend(long idFriend)
    {
        if(mFriendDic != null && mFriendDic.ContainsKey(idFriend) == true)
        {
            mFriendDic.Remove(idFriend);
        }
    }

    public void RemoveAllFriends()
    {
        if( mFriendDic != null)
        {
            mFriendDic.Clear();
        }
    }

    public void ChangeFriendGroup(long idFriend, int idGroup)
    {

    }

    public FRIEND GetFriendByID(long idFriend)
    {
        FRIEND frd = null;
        mFriendDic.TryGetValue(idFriend, out frd);
        return frd;
    }

    /// <summary>
    /// Looks in the friend table first, then in the temporary list; the blacklist and enemies are
    /// not searched.
    /// </summary>
    public UEFriendMan.ROLE_BASE GetRoleBaseByID(long idFriend)
    {
        UEFriendMan.ROLE_BASE frd = this.GetFriendByID(idFriend);
        if (frd != null)
        {
            return frd;
        }

        frd = this.GetTempFriendByID(idFriend);
        if (frd != null)
        {
            return frd;
        }

        return null;
    }

    /// <summary>
    /// Returns the first match in dictionary order. GetName yields the localized third-party text
    /// for ids of 0 or below, so such entries match that text rather than their stored name.
    /// </summary>
    public FRIEND GetFriendByName(string name)
    {
        List<FRIEND> friends = GetFriendList();
        if (friends != null)
        {
            for (int i = 0; i < friends.Count; i++)
            {
                if (friends != null && friends[i].GetName() == name)
                {
                    return friends[i];
                }
            }
        }
        return null;
    }

    public void SetFriendLevel(long idFriend, int nLevel)
    {

    }

    public void SetFriendArea(long idFriend, string strArea)
    {

    }

    public void ReloadFriendInfo(long idFriend)
    {
    }

    public int GetFriendTableSize()
    {
        return mFriendDic.Count;
    }

    /// <summary>
    /// BlackCount is zeroed first so an empty reply leaves it at 0. Each added player also has all
    /// pending chat messages removed, and the blacklist dialog is redrawn when open.
    /// </summary>
    public void ResetBlackList(GetBlackList_Re p)
    {
        mBlackList.Clear();
        BlackCount = 0;
        for (int i = 0; i < p.value.Count; i++)
        {
            BlackInfo bi = p.value[i] as BlackInfo;
            AddToBlackList(bi);

            if (UEGlobal.GetPlayerInfoCache() != null)
            {
                UEGlobal.GetPlayerInfoCache().CachePlayerInfo(bi);
            }
        }

        DlgChatBlack dialog = UEGlobal.GetUIMan().GetDialog<DlgChatBlack>();
        if (dialog != null)
        {
            dialog.UpdateView();
        }

    }

    public List<BLACK> GetBlackList()
    {
        return mBlackList;
    }

    public bool IsInBlackList(long playerId)
    {
        for (int i = 0; i < mBlackList.Count; i++)
        {
            if (playerId == mBlackList[i].id)
            { 
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A player already listed is ignored, so neither the list nor BlackCount changes on
    /// duplicates.
    /// </summary>
    public void AddToBlackList(BlackInfo blackInfo)
    {
        if (!IsInBlackList(blackInfo.roleid))
        {
            BLACK b = new BLACK();
            b.id = blackInfo.roleid;
            b.name = UEDataUtil.UnmarshalString(blackInfo.name);
            b.isOnLine = blackInfo.blonline == 0 ? false : true;
            b.level = blackInfo.level;
            b.profession = blackInfo.prof;
            b.gender = blackInfo.gender;

            mBlackList.Add(b);

            if (UEGlobal.GetChatMan() != null)
            {
                UEGlobal.GetChatMan().RemoveAllNewMsg(b.id);
            }

            BlackCount = mBlackList.Count;
        }
    }

    /// <summary>
    /// Removes the first entry with this id and calls the OnBlackListDeleted hook only when one was
    /// found.
    /// </summary>
    public void DelFromBlackList(long playerId)
    {
        BLACK bl = null;
        for (int i = 0; i < mBlackList.Count; i++)
        {
            if (playerId == mBlackList[i].id)
            {
                bl = mBlackList[i];
                break;
            }
        }

        if (bl != null)
        {
            mBlackList.Remove(bl);

            BlackCount = mBlackList.Count;

            OnBlackListDeleted(playerId);
        }
    }

    /// <summary>
    /// Rebuilds mEnemies from the reply. Dictionary.Add throws on a repeated roleid, so reply ids
    /// must be unique. Names are decoded with getString("UNICODE") rather than UnmarshalString.
    /// </summary>
    public void ResetEnemyList(RpcDataVector<EnemyInfo> infos)
    {
        mEnemies.Clear();

        for (int i = 0; i < infos.Count; i++)
        {
            EnemyInfo ei = infos[i] as EnemyInfo;
            ENEMY enemy = new ENEMY();
            enemy.id = ei.roleid;
            enemy.isOnLine = ei.blonline > 0 ? true : false;
            enemy.level = ei.level;
            enemy.line = ei.line_id;
            enemy.name = ei.name.getString("UNICODE");
            enemy.pktime = ei.pktime;
            enemy.profession = ei.prof;
            enemy.gender = ei.gender;
            enemy.worldId = ei.world_tid;
            mEnemies.Add(ei.roleid, enemy);
        }
    }

    /// <summary>
    /// Entries are stored under their own id, so this scan gives the same answer as
    /// mEnemies.ContainsKey.
    /// </summary>
    public bool IsEnemy(long playerId)
    {
        foreach (ENEMY enemy in mEnemies.Values)
        {
            if (playerId == enemy.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns a sorted copy; the dictionary itself has no order.
    /// </summary>
    public List<ENEMY> GetEnemies()
    {
        List<ENEMY> l = new List<ENEMY>();
        l.AddRange(mEnemies.Values);
        l.Sort(EnemiesCompare);

        return l;
    }

    public int GetEnemiesCount()
    {
        return mEnemies.Count;
    }

    /// <summary>
    /// Online enemies come first, then the larger pktime first. For example, two offline enemies
    /// with pktime 100 and 50 sort as 100, then 50; equal pairs return 0.
    /// </summary>
    private int EnemiesCompare(ENEMY friend1, ENEMY friend2)
    {
        if (friend1.isOnLine && !friend2.isOnLine)
            return -1;

        if (!friend1.isOnLine && friend2.isOnLine)
            return 1;

        if (friend1.pktime > friend2.pktime)
            return -1;

        if (friend1.pktime < friend2.pktime)
            return 1;

        return 0;
    }

    public void OnBlackListDeleted(long playerId)
    {
    }

    // ------------------------------------------------------
    // temp friends
    public void ResetTempFriendList(GetTempFriends_Re p)
    {
        // The list is cleared but TempFriendCount is only rewritten when an entry is added.
        mTempFriendList.Clear();

        for (int i = 0; i < p.value.Count; i++)
        {
            TempFriendInfo tfi = p.value[i] as TempFriendInfo;
            AddToTempFriendList(tfi);
            if (UEGlobal.GetPlayerInfoCache() != null)
            {
                UEGlobal.GetPlayerInfoCache().CachePlayerInfo(tfi);
            }
        }

        DlgChatTempFriend dialog = UEGlobal.GetUIMan().GetDialog<DlgChatTempFriend>();
        if (dialog != null)
        {
            dialog.UpdateView();
        }
    }

    /// <summary>
    /// Each new entry takes the chat manager's cached message, and then that player's saved
    /// messages are removed. Ids already listed are skipped.
    /// </summary>
    private void AddToTempFriendList(TempFriendInfo tempFriendInfo)
    {
        if (!IsInTempFriendList(tempFriendInfo.roleid))
        {
            TEMP_FRIEND tf = new TEMP_FRIEND();
            tf.id = tempFriendInfo.roleid;
            tf.name = UEDataUtil.UnmarshalString(tempFriendInfo.name);
            tf.isOnLine = tempFriendInfo.blonline == 0 ? false : true;
            tf.line = tempFriendInfo.line_id;
            tf.level = tempFriendInfo.level;
            tf.profession = tempFriendInfo.prof;
            tf.gender = tempFriendInfo.gender;
            tf.newMsg = UEGlobal.GetChatMan() != null ? UEGlobal.GetChatMan().GetCachedNewMsg(tf.id) : string.Empty;

            mTempFriendList.Add(tf);

            TempFriendCount = mTempFriendList.Count;

            if (UEGlobal.GetChatMan() != null)
            {
                UEGlobal.GetChatMan().RemoveSavedFreindNewMsgs(tf.id);
            }
        }
    }

    private bool IsInTempFriendList(long playerId)
    {
        for (int i = 0; i < mTempFriendList.Count; i++)
        {
            if (playerId == mTempFriendList[i].id)
            {
                return true;
            }
        }
        return false;
    }

    public List<TEMP_FRIEND> GetTempFriendList()
    {
        List<TEMP_FRIEND> frds = new List<TEMP_FRIEND>();
        frds.AddRange(mTempFriendList);

        // The stored list itself is returned, so GetTempFriendSortList reorders mTempFriendList in
        // place.
        return mTempFriendList;
    }

    public List<TEMP_FRIEND> GetTempFriendSortList()
    {
        List<TEMP_FRIEND> frds = GetTempFriendList();
        frds.Sort(FriendCompare);
        return frds;
    }

    public TEMP_FRIEND GetTempFriendByID(long id)
    {
        for (int i = 0; i < mTempFriendList.Count; i++)
        {
            if (mTempFriendList[i].id == id)
            {
                return mTempFriendList[i];
            }
        }
        return null;
    }

    // ------------------------------------------------------
    // common
    private int FriendCompare(ROLE_BASE friend1, ROLE_BASE friend2)
    {
        if (!friend1.IsSpouse() && friend2.IsSpouse())
        {
            return 1;
        }
        if (friend1.IsSpouse() && !friend2.IsSpouse())
        {
            return -1;
        }

        if (!IsLastChatFriend(friend1.id) && IsLastChatFriend(friend2.id))
        {
            return 1;
        }

        if (IsLastChatFriend(friend1.id) && !IsLastChatFriend(friend2.id))
        {
            return -1;
        }

        if (!IsRecentlyChatFriend(friend1.id) && IsRecentlyChatFriend(friend2.id))
        {
            return 1;
        }

        if (IsRecentlyChatFriend(friend1.id) && !IsRecentlyChatFriend(friend2.id))
        {
            return -1;
        }

        if (!String.IsNullOrEmpty(friend1.newMsg) && String.IsNullOrEmpty(friend2.newMsg))
        {
            return -1;
        }

        if (String.IsNullOrEmpty(friend1.newMsg) && !String.IsNullOrEmpty(friend2.newMsg))
        {
            return 1;
        }

        if (friend1.isOnLine && !friend2.isOnLine)
        {
            return -1;
        }

        if (!friend1.isOnLine && friend2.isOnLine)
        {
            return 1;
        }

        return 0;
    }

    public bool isFriend(long roleId) 
    {
        if(mFriendDic != null && mFriendDic.ContainsKey(roleId) == true)
        {
            return true;
        }

        return false;
    }

   public bool IsKakaoUnregister(string ralroroID)
    {
        return false;
    }

    /// <summary>
    /// Returns the first non-null account whose server account id equals ralroroID, or null when
    /// none matches or mKakaoInfos is null.
    /// </summary>
    public AccountInfo GetKakaoInfo(string ralroroID)
    {
        if (mKakaoInfos != null)
        {
            int kakoInfosCount = mKakaoInfos.Count;
            for (int i = 0; i < kakoInfosCount; i++)
            {
                if (mKakaoInfos[i] != null && mKakaoInfos[i].GetServerAccountID() == ralroroID)
                {
                    return mKakaoInfos[i];
                }
            }
        }
        return null;
    }

    public int GetThirdPartyFriendTodayInvitedCount()
    {
        return mThirdPartyFriendTodayInvitedCount;
    }

    /// <summary>
    /// Uses the client special config when present, otherwise a default of 30 invites a day.
    /// </summary>
    public int GetThirdPartyFriendInvitePerDayLimitNum()
    {
        if(UEGlobal.GetClientSpecialConf() != null)
        {
            return UEGlobal.GetClientSpecialConf().ThirdPartyFriendInvitePerDayLimitNum;
        }
        else
        {
            return 30;
        }
    }

    public enum F_GTSTATUS
    {
        OTHER = 0,  // 기타
        GAME = 1,   // 게임중
        IM = 2,     // 가상 IM상태
        WEB = 4,    // 카카오톡 등의 웹상태   
    }

    /// <summary>
    /// Common display data for every list entry; id is the player's role id, or -1 for account-only
    /// placeholders.
    /// </summary>
    public class ROLE_BASE
    {
        public long id;
        public int profession;
        public int gender;
        public int line;
        public int level;
        public string name;
        public bool isOnLine;
        public string newMsg;

        public ROLE_BASE()
        {
        }

        public bool HasNewMsg()
        {
            return !String.IsNullOrEmpty(newMsg);
        }

        /// <summary>
        /// Only positive ids count as game roles; placeholders built with id -1 fall on the other
        /// side.
        /// </summary>
        public bool IsGameFriend()
        {
            return id > 0;
        }

        /// <summary>
        /// For entries that are not game roles, a localized third-party text chosen by the district
        /// config replaces the stored name.
        /// </summary>
        public string GetName()
        {
            if (IsGameFriend())
            {
                return name;
            }
            else
            {
                return UEGlobal.GetString(UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_FRIEND_IN_GAME));
            }
        }

        /// <summary>
        /// False when there is no host player; otherwise compares this id with the host's SpouseId.
        /// </summary>
        public bool IsSpouse()
        {
            if (UEGlobal.GetHostPlayer() != null)
            {
                return UEGlobal.GetHostPlayer().SpouseId == id;
            }
            return false;
        }
    }

    /// <summary>
    /// A friend-table entry; kakaoInfo links it to a third-party account and is set by AddFriend,
    /// OnUpdateKakaoInfo or the placeholder builders.
    /// </summary>
    public class FRIEND: ROLE_BASE
    {
        public int friendship;
        public string strArea;
        public uint lastUpdate;
        public bool isTwoWay;
        public string serverRalroroID; //Kakao
        public string providerType; //Kakao
        public AccountInfo kakaoInfo;

        public FRIEND()
        {
            profession = 0;
            gender = 0;
            line = 0;
            level = 0;
            friendship = 0;
            lastUpdate = 0;
            isOnLine = false;
        }
        /// <summary>
        /// True exactly when IsGameFriend is false, that is for ids of 0 or below.
        /// </summary>
        public bool IsKakaoUser()
        {
            if (IsGameFriend())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public string GetKakaoName()
        {
            if (kakaoInfo != null)
            {
                return kakaoInfo.Name;
            }
            return String.Empty;
        }

        public string GetKakaoIconURL()
        {
            if (kakaoInfo != null)
            {
                return kakaoInfo.IconURL;
            }
            return String.Empty;
        }

        /// <summary>
        /// Checks whether the linked account has a role on the currently selected server; with no
        /// link, or no server manager (which is logged), it returns false.
        /// </summary>
        public bool IsKakaoHasRole()
        {
            if (kakaoInfo != null)
            {
                UEServerMan serverMan = UEGlobal.GetServerListMan();
                if (serverMan == null)
                {
                    BelraVex.UELogMan.LogError("UEServerMan is null .", LoggerFile.LF_DEFAULT);
                    return false;
                }
                UEServerInfo seletInfo = serverMan.SelectInfo;
                return kakaoInfo.HasRoleInSameServer(seletInfo);
            }
            return false;
        }

        public bool IsKakaoUnregister()
        {
            return (IsKakaoUser() && UEGlobal.GetFriendMan().IsKakaoUnregister(serverRalroroID));
        }

        /// <summary>
        /// Needs both a non-game id and a linked account, so a game friend with kakaoInfo set still
        /// returns false.
        /// </summary>
        public bool IsKakaoFriend()
        {
            return (IsKakaoUser() && kakaoInfo != null);
        }

        /// <summary>
        /// Reads the manager's private invited list directly, which a nested class may do, and
        /// reports true when any accountid equals this entry's invite account id.
        /// </summary>
        public bool IsInvitedKakaoFriend()
        {
            bool isInvited = false;
            UEFriendMan friendMan = UEGlobal.GetFriendMan();
            if (friendMan == null)
            {
                BelraVex.UELogMan.LogError("UEFriendMan is null .", LoggerFile.LF_DEFAULT);
                return isInvited;
            }
            List<InvitedInfo> invitedList = friendMan.mKakaoInvitedList;
            if (invitedList == null)
            {
                BelraVex.UELogMan.LogError("IsInvitedKakaoFriend : mKakaoInvitedList == null", LoggerFile.LF_DEFAULT);
                return isInvited;
            }
            int listCount = invitedList.Count;
            for (int i = 0; i < listCount; i++)
            {
                if (GetAccountID() == invitedList[i].accountid)
                {
                    isInvited = true;
                }
            }
            return isInvited;
        }

        /// <summary>
        /// The invite account id comes from the linked AccountInfo, or an empty string when there
        /// is none.
        /// </summary>
        public string GetAccountID()
        {
            if (kakaoInfo != null)
            {
                return kakaoInfo.GetInviteAccountID();
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// A value type; entries added from acknowledgements leave invitedTime at its default of 0.
    /// </summary>
    public struct InvitedInfo
    {
        public string accountid;
        public int invitedTime;
    }

    /// <summary>
    /// Equality uses roleid only, which FillKaKaoRoleListData relies on to spot repeated roles.
    /// </summary>
    public class KakaoRole : IEquatable<KakaoRole>
    {
        public long roleid;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public int cluster_id;

        public KakaoRole()
        {
            
        }

        public override string ToString()
        {
            return "RoleID : " + roleid + ", RoleName : " + name + ", Level : " + level + ", Profession : " + prof + ", Gender : " + gender + ", ClusterID : " + cluster_id + System.Environment.NewLine; 
        }
        /// <summary>
        /// Requires the exact runtime type KakaoRole, so an instance of a derived type never
        /// compares equal through this overload.
        /// </summary>
        public override bool Equals(object value)
        {
            if (value != null)
            {
                if (!((object)(value.GetType())).Equals((typeof(KakaoRole)))) 
                {
                    return false;
                }
                return Equals((KakaoRole)value);
            }
            return false;
        }
        public bool Equals(KakaoRole other)
        {
            return other.roleid == this.roleid;
        }
        /// <summary>
        /// Copies every field except roleid, and only when the ids agree, so calling it on each
        /// list entry updates just the matching one.
        /// </summary>
        public void UpdateRole(KakaoRole role)
        {
            if (role.roleid != this.roleid)
            {
                return;
            }
            this.name = role.name;
            this.level = role.level;
            this.prof = role.prof;
            this.gender = role.gender;
            this.cluster_id = role.cluster_id;
        }

        /// <summary>
        /// True only when a server is given and its OrigClusterId equals this role's cluster_id.
        /// </summary>
        public bool IsInSameServer(UEServerInfo server)
        {
            if (server != null && server.OrigClusterId == this.cluster_id)
            {
                return server.OrigClusterId == this.cluster_id;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Account record for one third-party friend, filled from AccountFriendInfo in the SDKMan
    /// callbacks; KakaoRoleLst stays null until FillKaKaoRoleListData sets it.
    /// </summary>
    public class AccountInfo
    {
        public string RalroroID;
        public string KakaoID;
        public string LineUserKey;
        public string LineProviderKey;
        public string Name;
        public string IconURL;
        public List<KakaoRole> KakaoRoleLst;

        public AccountInfo()
        {
           
        }

        public string GetInviteAccountID()
        {
            return string.Empty;
        }

        public string GetServerAccountID()
        {
            return string.Empty;
        }

        /// <summary>
        /// Each role is appended on its own tab-prefixed line. kakaoRoles starts null, and
        /// concatenating onto null yields just the added text. With no roles, a fixed note is
        /// appended to the account line instead.
        /// </summary>
        public override string ToString()
        {
            string kakaoRoles = null;
            if (KakaoRoleLst != null)
            {
                int roleLstCount = KakaoRoleLst.Count;
                for (int i = 0; i < roleLstCount; i++)
                {
                    kakaoRoles += "\tRole" + i + " : " + KakaoRoleLst[i].ToString();
                }
            }
            string account = "LineUserKey : " + LineUserKey + ", LineProviderKey : " + LineProviderKey + ", KakaoID : " + KakaoID + ", RalroroID : " + RalroroID + ", KakaoName : "+ Name + ", KakaoIconURL : " + IconURL;
            if (string.IsNullOrEmpty(kakaoRoles))
            {
                return account + ", No roles in JYMF ." + System.Environment.NewLine;
            }
            else
            {
                return account + System.Environment.NewLine + kakaoRoles;
            }
        }

        /// <summary>
        /// True when any non-null role in KakaoRoleLst sits on the given server's cluster; false
        /// for a null server or a missing role list.
        /// </summary>
        public bool HasRoleInSameServer(UEServerInfo server)
        {
            if (server != null && KakaoRoleLst != null)
            {
                int listCount = KakaoRoleLst.Count;
                for (int i = 0; i < listCount; i++)
                {
                    if (KakaoRoleLst[i] != null && KakaoRoleLst[i].IsInSameServer(server))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public class BLACK : ROLE_BASE
    {
        public BLACK()
        {

        }
    }

    public class TEMP_FRIEND : ROLE_BASE
    {
        public int time;
        public uint worldTid;

        public TEMP_FRIEND()
        {
        }
    }


    public class ENEMY : ROLE_BASE
    {
        /// <summary>
        /// EnemiesCompare sorts larger values first among enemies with the same online state.
        /// </summary>
        public int pktime;
        public int worldId;

        public ENEMY()
        {
        }
    }
}
