/*
 * Handles the client side of league network messages: RegisterPrtclLeague binds message ids to the
 * private static handlers, and the registry later calls a handler with the decoded protocol
 * object. Most handlers first need a live session and return 1 without one. They then cast the
 * protocol to its concrete type and send a non-success retcode to the network error notice. After
 * that they update shared league state held by the host user's league manager, the global league
 * manager and the host league, and then refresh any existing league dialogs. Many handlers do not
 * patch local data fully and instead ask the server again for the member list, apply list or host
 * league, so later replies handled here finish the update.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own; every handler reads and writes league state through UEGlobal
/// accessors, so the order in which replies and broadcasts arrive decides what the dialogs show.
/// </summary>
public class UEPrtclLeague
{
    /// <summary>
    /// 创建军团响应
    /// </summary>
    private static int On_Protocol_CreateLeague_Re(LANRAREL.Protocol protocol)
    {
        // Every handler starts with this session check. With no session it returns 1 and touches
        // no state, which differs from the 0 returned for replies that were handled or rejected
        // with an error notice.
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.CreateLeague_Re re = (LANRAREL.CreateLeague_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;

        // A failed create only shows the error for the retcode and leaves league data and dialogs
        // as they were, so the create dialog stays open for another try.
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }
        // A success reply that carries no league_info does nothing more and returns 0; no success
        // notice is shown in that case.
        if (re.league_info != null)
        {
            UEHostUser hostUser = UEGlobal.GetHostUser();
            if (hostUser == null) return 0;

            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_CREATE_SUCCES"), DlgTipMan.MessageType.SPECIAL);
            
            // The league data must be stored in the host user's league manager before GetLeague
            // runs, because that lookup reads from the same manager. Swapping the two steps would
            // leave newLeageue null and skip the dialog switch.
            hostUser.LeagueMan.OnLeagueDataReceived(re.league_info);
            // The creator gets the chairman caste locally at once, before any refreshed league
            // data has come back.
            UEGlobal.GetHostPlayer().LeagueCaste = LEAGUE_CASTES.CASTE_CHAIRMAN;
            UELeague newLeageue = hostUser.LeagueMan.GetLeague(re.league_info.league_id);
            if (newLeageue != null)
            {
                UEGlobal.GetHostPlayer().SetLeague(newLeageue);
                if (UEGlobal.GetLeagueMan() != null)
                {
                    // Asks the server for the host player's league again. The reply goes to
                    // On_Protocol_LeagueGet_Re, which fills in the host member info and boss infos
                    // that the create reply does not set here.
                    UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
                }

                // The create dialog is swapped for the main league dialog only when the lookup
                // found the new league. Otherwise the success notice is shown but the create
                // dialog remains open.
                UEGlobal.GetUIMan().CloseDialog<DlgLeagueCreate>();
                UEGlobal.GetUIMan().OpenDialog<DlgLeagueMain>(false);

                UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.CREATE, newLeageue.GetId(), newLeageue.GetLevel());
            }
        }
        return 0;
    }

    /// <summary>
    /// 获得军团信息响应
    /// </summary>
    private static int On_Protocol_LeagueGet_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.LeagueGet_Re re = (LANRAREL.LeagueGet_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        // On failure the error is shown only when the reply still names a league (league_id not
        // 0). A failed reply for a player with no league stays silent.
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            if (re.league_info.league_id != 0)
            {
                UEGlobal.NotifyNetError(errorCode);
            }
            return 0;
        }

        if (re.league_info.league_id == 0)
        {
            // 玩家目前没有军团
            return 0;
        }

        // This path runs only for a real league id; id 0 has already returned above.
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if (hostUser == null) return 0;

        // Both managers are used below: the data goes into hostUser.LeagueMan, but the league is
        // read back through UEGlobal.GetLeagueMan().
        if (UEGlobal.GetLeagueMan() == null) return 0;

        hostUser.LeagueMan.OnLeagueDataReceived(re.league_info);

        UELeague ownLeague = UEGlobal.GetLeagueMan().GetLeague(re.league_info.league_id);

        // The first entry of members is taken as the host player's own member info and stored on
        // the league before the host player is linked to it.
        ownLeague.SetHostInfo(re.league_info.members[0] as LANRAREL.Rpcdata.LeagueMemberInfo);
        UEGlobal.GetHostPlayer().SetLeague(ownLeague);
        // Boss infos from the same reply are handed to the boss manager only when that manager
        // exists.
        if (UEGlobal.GetLeagueBossMan() != null)
            UEGlobal.GetLeagueBossMan().SetLeagueBossInfo(re.league_info.boss_infos);

        // 军团数据更新，重新请求军团相关数据
        UEGlobal.GetLeagueMan().RequestLeagueApplyList(0);
        // DlgLeague is refreshed only when GetDialog returns one; this handler does not open it.
        DlgLeague dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgLeague>();
        if (dlgLeague != null)
        {
            dlgLeague.SetData();
        }
        return 0;
    }

    /// <summary>
    /// 查询军团列表响应
    /// </summary>
    private static int On_Protocol_GetLeagueList_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.GetLeagueBasicInfoList_Re re = (LANRAREL.GetLeagueBasicInfoList_Re)protocol;
        // The retcode is not read here. An empty page shows the LEAGUE_NONE notice and returns
        // before the manager is touched, so the leagues stored earlier stay in it.
        if (re.leagues.Count <= 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_NONE"), DlgTipMan.MessageType.ERROR);
            return 0;
        }

        // The join-or-create dialog is closed only when the page has at least one league.
        UEGlobal.GetUIMan().CloseDialog<DlgLeagueJoinOrCreate>();

        if (UEGlobal.GetHostUser() != null)
        {
            // Clear runs before this page's counters and leagues are stored, so the manager is
            // rebuilt from this reply rather than added to.
            UEGlobal.GetHostUser().LeagueMan.Clear();
            UEGlobal.GetHostUser().LeagueMan.PageNum = re.page_num;
            UEGlobal.GetHostUser().LeagueMan.PageTotal = re.page_total;
            for (int i = 0; i < re.leagues.Count; i++)
            {
                // 处理军团数据
                UEGlobal.GetHostUser().LeagueMan.OnLeagueDataReceived(re.leagues[i] as LANRAREL.Rpcdata.LeagueBasicInfo);
            }
        }

        // 处理界面数据
        DlgLeagueJoin dlgJoinLeague = UEGlobal.GetUIMan().OpenDialog<DlgLeagueJoin>(false);
        // Init gets the raw reply list and page counters rather than the manager's copies, and
        // runs only when the opened dialog reports IsShow.
        if (dlgJoinLeague != null && dlgJoinLeague.IsShow())
        {
            dlgJoinLeague.Init(re.leagues, re.page_num, re.page_total);
        }
        return 0;
    }

    /// <summary>
    /// 申请加入军团响应
    /// </summary>
    private static int On_Protocol_ApplyJoinLeague_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.ApplyJoinLeague_Re re = (LANRAREL.ApplyJoinLeague_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        if (UEGlobal.GetLeagueMan() == null) return 0;
        // The success notice names the league only when the global league manager already knows
        // that id, for example from an earlier list page. Otherwise the application succeeds
        // without a notice.
        UELeague league = UEGlobal.GetLeagueMan().GetLeague(re.league_id);
        if (league != null)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_APPLY_SUCCESS"), league.GetName()), DlgTipMan.MessageType.ERROR);
        }
        // A create dialog that still exists is closed after a successful application.
        DlgLeagueCreate dlgCreateLeage = UEGlobal.GetUIMan().GetDialog<DlgLeagueCreate>();
        if (dlgCreateLeage != null)
        {
            dlgCreateLeage.Close();
        }
        return 0;
    }

    /// <summary>
    /// 审核入团申请响应
    /// </summary>
    private static int On_Protocol_LeagueAuditApply_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        // Unlike most handlers, the manager check comes before the retcode, so without a league
        // manager even errors are not shown.
        if (UEGlobal.GetLeagueMan() == null) return 0;

        LANRAREL.LeagueAuditApply_Re re = (LANRAREL.LeagueAuditApply_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        // This one error code is handled apart from the rest. The applicant is no longer in the
        // list, so besides the notice the apply page the dialog shows is requested again to drop
        // the stale entry.
        if (errorCode == LANRAREL.NET_ERROR.ERR_LEAGUE_ROLE_NOT_IN_APPLICANTS)
        {
            UEGlobal.NotifyNetError(errorCode);
            DlgLeagueApplyList dlgApplyList = UEGlobal.GetUIMan().GetDialog<DlgLeagueApplyList>();
            if (dlgApplyList!=null)
            {
                UEGlobal.GetLeagueMan().RequestLeagueApplyList(dlgApplyList.Page);
            }
            return 0;
        }

        if (errorCode == LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            // Only bAgree equal to 1 counts as acceptance; any other value, such as 0 or 2, shows
            // the refusal notice.
            if (re.bAgree != 1)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_AUDIT_REFUSE"), DlgTipMan.MessageType.ERROR);
            }
            else
            {
                // 审核入团申请通过时，通过将被审核申请者的身份更新为“议员”等待相应协议滞后更新
                UEPlayer player = UEGlobal.GetPlayer(re.apply_player_id, 0, false);
                // Only a player object the client already has gets the reserve caste. Players not
                // found here get their caste from the member list requested below.
                if (player != null)
                {
                    player.LeagueCaste = LEAGUE_CASTES.CASTE_RESERVE;
                }
            }
            // Both outcomes reload the apply page the dialog shows, since either one takes the
            // applicant off the list.
            DlgLeagueApplyList dlgApplyList = UEGlobal.GetUIMan().GetDialog<DlgLeagueApplyList>();
            if (dlgApplyList!=null)
            {
                UEGlobal.GetLeagueMan().RequestLeagueApplyList(dlgApplyList.Page);
            }

            // The member list is always requested from page 0, not from the page a member dialog
            // might show.
            UEGlobal.GetLeagueMan().RequestLeagueMemberList(0);
        }
        else
        {
            UEGlobal.NotifyNetError(errorCode);
        }
        return 0;
    }

    /// <summary>
    /// 有新的入团申请协议响应
    /// </summary>
    /// <param name="protocol"></param>
    /// <returns></returns>
    private static int On_Protocol_NewApplyJoinLeague_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.NewApplyJoinLeague re = (LANRAREL.NewApplyJoinLeague)protocol;

        // Only a flag on the host league is set; no apply list request is sent from here, and
        // nothing happens when the host has no league.
        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague != null)
        {
            myLeague.NewRequestJoin = true;
        }
        return 0;
    }

    /// <summary>
    /// 被军团踢出响应
    /// </summary>
    private static int On_Protocol_NotifyLeagueKickout(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.NotifyLeagueKickout re = (LANRAREL.NotifyLeagueKickout)protocol;
        // The expelled notice is shown before any state is changed.
        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_EXPELED"), DlgTipMan.MessageType.ERROR);

        // The BANISHMENT event is sent before the player's league is cleared, so GetId and
        // GetLevel are read from the league as it was.
        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague != null)
        {
            UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.BANISHMENT, myLeague.GetId(), myLeague.GetLevel());
        }

        // 清理玩家军团信息
        UELeagueUtils.ClearPlayerLeague(UEGlobal.GetPlayer(re.roleid, 0, false));

        DlgLeagueMain dlgLeagueMain = UEGlobal.GetUIMan().GetDialog<DlgLeagueMain>();
        // The main league dialog is closed only when it exists and is showing.
        if (dlgLeagueMain != null && dlgLeagueMain.IsShow())
        {
            dlgLeagueMain.Close();
        }
        return 0;
    }

    /// <summary>
    /// 查看军团入团申请列表响应
    /// </summary>
    private static int On_Protocol_GetLeagueApplyList_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        UELeague league = UEGlobal.GetHostLeague();
        // Replies are dropped when the host has no league or its m_id is 0. This check comes
        // before the retcode, and a failed retcode also returns 0 without a notice.
        if (league == null || league.m_id == 0) return 0;
        LANRAREL.GetLeagueApplyList_Re re = (LANRAREL.GetLeagueApplyList_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            return 0;
        }
        if (league != null)
        {
            // The apply entries and the page counters are stored on the host league first, so the
            // dialog and the red point check below read the new list.
            league.GetDetail().SetLeagueApplyList(re.applyinfos);
            league.ApplyPageNow = re.page_num;
            league.ApplyPageTotal = re.page_total;
        }
        
        DlgLeagueApplyList dlgApplyList = UEGlobal.GetUIMan().GetDialog<DlgLeagueApplyList>();
        if (dlgApplyList != null)
        {
            dlgApplyList.SetData();
        }

        if (UEGlobal.GetRedPointMan() != null)
        {
            // IsShowRedPointLeagueApply runs after the new list is stored, so the apply red point
            // matches this reply.
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.LeagueApply, league.IsShowRedPointLeagueApply());
        }
        return 0;
    }

    /// <summary>
    /// 天域邀请入团响应
    /// </summary>
    private static int On_Protocol_LeagueInvite_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        // Only the result of sending an invite is handled here; the invited player's answer comes
        // through other messages.
        LANRAREL.LeagueInvite_Re re = (LANRAREL.LeagueInvite_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }
        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_INVITE_SUCCESS"), DlgTipMan.MessageType.ERROR);
        return 0;
    }

    /// <summary>
    /// 申请加入军团结果回应
    /// </summary>
    private static int On_Protocol_JoinLeagueResult(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.JoinLeagueResult re = (LANRAREL.JoinLeagueResult)protocol;
        // Only bAgree equal to 1 counts as a successful join; any other value shows the join
        // failure notice.
        if (re.bAgree == 1)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_JOIN_SUCCESS"), DlgTipMan.MessageType.ERROR);

            DlgLeagueJoin dlgJoinLeague = UEGlobal.GetUIMan().GetDialog<DlgLeagueJoin>();
            // The join dialog is closed only when it exists and is showing.
            if (dlgJoinLeague != null && dlgJoinLeague.IsShow())
            {
                dlgJoinLeague.Close();
            }

            // 申请者等级的变更，但协议尚没有完整处理前先对玩家身份进行赋值
            UEPlayer player = UEGlobal.GetPlayer(re.roleid, 0, false);
            if (player != null)
            {
                player.LeagueCaste = LEAGUE_CASTES.CASTE_RESERVE;
            }

            // The host league is read right after the caste change. If it is not set yet, the JOIN
            // event is skipped.
            UELeague myLeague = UEGlobal.GetHostLeague();
            if (myLeague != null)
            {
                UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.JOIN, myLeague.GetId(), myLeague.GetLevel());
            }
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_JOIN_FAIL"), DlgTipMan.MessageType.ERROR);
        }
        return 0;
    }


    /// <summary>
    /// 收到军团邀请通知
    /// </summary>
    private static int On_Protocol_NotifyLeagueInvite(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.NotifyLeagueInvite re = (LANRAREL.NotifyLeagueInvite)protocol;
        // Invites from inviters on the blacklist return 3 before any name is read or any message
        // is added.
        if (UEGlobal.IsInBlackList(re.inviter_id))
        {      
            return 3;
        }

        // Both names are unmarshalled from octets into strings before they are put into the
        // LEAGUE_JOIN_NOTIFY text.
        string inviterName = UEDataUtil.UnmarshalString(re.inviter_name);
        string leagueName = UEDataUtil.UnmarshalString(re.league_name);
        string tip = string.Format(UEGlobal.GetString("LEAGUE_JOIN_NOTIFY"), inviterName, leagueName);
        UEMessageCenterMan.InviteInfo messageInfo = new UEMessageCenterMan.InviteInfo();
        messageInfo.Desc = tip;
        messageInfo.Roleid = re.inviter_id;
        // Name is read from the same octets as inviterName, but with getString and the UNICODE
        // encoding instead of UnmarshalString.
        messageInfo.Name = re.inviter_name.getString("UNICODE");
        messageInfo.Profession = re.inviter_prof;
        messageInfo.Level = re.inviter_level;
        // The whole notification is kept in obj so that AddRequestorCallback can later read
        // league_id and inviter_id from it.
        messageInfo.obj = re;
        messageInfo.time = UETimeUtil.GetTime();
        messageInfo.InvType = UEMessageCenterMan.InviteType.LeagueInvite;

        UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
        // HaveRepeatInvite is checked with the formatted tip and the inviter id, so a second
        // identical invite from the same inviter is not added again. With no message center the
        // invite is dropped.
        if (messageCenter != null && !messageCenter.HaveRepeatInvite(tip, messageInfo.Roleid))
        {
            messageCenter.AddMessage(tip, UEMessageCenterMan.MessageType.Invite, AddRequestorCallback, messageInfo);
        }
        return 0;
    }

    /// <summary>
    /// Callback that the message center gets for league invites. b carries the player's answer and
    /// obj is the InviteInfo built in On_Protocol_NotifyLeagueInvite; the stored NotifyLeagueInvite
    /// is unwrapped and the answer is sent for that league and inviter. An obj of another type
    /// gives null from the as cast and is ignored.
    /// </summary>
    private static void AddRequestorCallback(bool b, object obj)
    {
        UEMessageCenterMan.InviteInfo info = obj as UEMessageCenterMan.InviteInfo;
        if (info != null)
        {
            LANRAREL.NotifyLeagueInvite re = (LANRAREL.NotifyLeagueInvite)info.obj;
            if (UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestAgreeJoinLeague(re.league_id, re.inviter_id, b);
            }
        }
    }

    /// <summary>
    /// 同意加入军团响应
    /// </summary>
    private static int On_Protocol_AgreeJoinLeague_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.AgreeJoinLeague_Re re = (LANRAREL.AgreeJoinLeague_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        // agree equal to 1 means the join went through; for any other value only the host's own
        // refusal is shown.
        if (re.agree == 1)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_JOIN_SUCCESS"), DlgTipMan.MessageType.SUCCES);
            DlgLeagueJoin dlgJoinLeague = UEGlobal.GetUIMan().GetDialog<DlgLeagueJoin>();
            // The member list is requested only when the join dialog was showing and got closed
            // here; otherwise only the notice and event follow.
            if (dlgJoinLeague != null && dlgJoinLeague.IsShow())
            {
                dlgJoinLeague.Close();

                if (UEGlobal.GetLeagueMan() != null)
                {
                    UEGlobal.GetLeagueMan().RequestLeagueMemberList(0);
                }
            }

            UELeague myLeague = UEGlobal.GetHostLeague();
            if (myLeague != null)
            {
                UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.JOIN, myLeague.GetId(), myLeague.GetLevel());
            }
        }
        else if (re.roleid == UEGlobal.GetHostPlayer().CID)
        {
            // The failure notice appears only when the reply's roleid is the host player's CID, so
            // refusals concerning other roles stay silent.
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_JOIN_FAIL"), DlgTipMan.MessageType.ERROR);
        }
        return 0;
    }

    /// <summary>
    /// 退出团长职位响应
    /// </summary>
    /// <param name="protocol"></param>
    /// <returns></returns>
    private static int On_Protocol_LeagueResign_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.LeagueResign_Re re = (LANRAREL.LeagueResign_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        // After a successful resign, the role in the reply gets caste 1 both in the league detail
        // and in the member dialog. This keeps the two in step without a new member list request.
        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague != null)
        {
            UELeagueDetail leagueDetail = myLeague.GetDetail();
            if (leagueDetail != null)
            {
                leagueDetail.SetCaste(re.roleid, 1);
            }
        }

        DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlgLeagueMember != null)
        {
            dlgLeagueMember.OnCasteChanged(re.roleid, 1);
        }

        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_RESIGN_SUCCESS"), DlgTipMan.MessageType.ERROR);
        return 0;
    }

    /// <summary>
    /// 退出军团响应
    /// </summary>
    private static int On_Protocol_WithdrawLeague_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.WithdrawLeague_Re re = (LANRAREL.WithdrawLeague_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        // The host player's league is cleared before the main dialog closes. The WITHDRAWAL event
        // below reads GetHostLeague after this clear, so it is sent only if a host league is still
        // returned.
        UELeagueUtils.ClearPlayerLeague(UEGlobal.GetHostPlayer());
        
        UEGlobal.GetUIMan().CloseDialog<DlgLeagueMain>();

        // 这里消息代表了退出军团者本人退出军团
        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_WITHDRAW_SUCCESS"), DlgTipMan.MessageType.ERROR);

        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague != null)
        {
            UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.WITHDRAWAL, myLeague.GetId(), myLeague.GetLevel());
        }
        return 0;
    }

    /// <summary>
    /// 添加军团成员协议响应
    /// </summary>
    private static int On_Protocol_LeagueAddMember(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        // A member added while the host has no league, or no loaded detail, is ignored.
        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague == null) return 0;

        UELeagueDetail detail = myLeague.GetDetail();
        if (detail == null) return 0;

        LANRAREL.LeagueAddMember re = (LANRAREL.LeagueAddMember)protocol;
        // The member is added to the detail before the dialog refresh, so OnMemberChanged can find
        // it.
        detail.AddMember(re.member_info);

        // Only a player object the client already knows is linked to the host league here.
        UEElsePlayer changedPlayer = UEGlobal.GetElsePlayer(re.member_info.roleid, 0, false);
        if (changedPlayer != null)
        {
            // 通过添加军团成员的信息判断出玩家的军团，此时军团数据不完整（依赖其他协议对详细数据的更新）
            changedPlayer.SetLeague(myLeague);
        }

        // 更新界面数据
        DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlgLeagueMember != null)
        {
            // The dialog gets the raw member info from the message.
            dlgLeagueMember.OnMemberChanged(re.member_info);
        }
        return 0;
    }

    /// <summary>
    /// 同步军团成员协议响应
    /// </summary>
    private static int On_Protocol_LeagueSyncMember(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague == null) return 0;

        UELeagueDetail detail = myLeague.GetDetail();
        if (detail == null) return 0;

        // 更新军团数据
        LANRAREL.LeagueSyncMember re = (LANRAREL.LeagueSyncMember)protocol;
        // The detail is updated first. The dialog then gets the detail's updated entry, looked up
        // by roleid, instead of the raw change info.
        detail.SyncMemberInfo(re.member_change_info);

        // 更新界面数据
        DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlgLeagueMember != null)
        {
            dlgLeagueMember.OnMemberChanged(detail.GetLeagueMemberInfo(re.member_change_info.roleid));
        }
        return 0;
    }

    /// <summary>
    /// 查询军团简明信息响应
    /// </summary>
    private static int On_Protocol_GetLeagueBriefInfo_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        LANRAREL.GetLeagueBriefInfo_Re re = (LANRAREL.GetLeagueBriefInfo_Re)protocol;
        // No retcode is read; the brief league info is stored in the global league manager
        // whenever one exists.
        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().OnLeagueDataReceived(re.league_info);
        }
        return 0;
    }

    /// <summary>
    /// 查询军团成员信息响应
    /// </summary>
    private static int On_Protocol_GetLeagueMemberInfo_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.GetLeagueMemberInfo_Re re = (LANRAREL.GetLeagueMemberInfo_Re)protocol;

        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague != null)
        {
            // The member page and page totals are stored on the host league. Both the member
            // dialog and DlgLeague then read them again through SetData.
            myLeague.GetDetail().SetLeagueMemberList(re.members);
            myLeague.MemberPageNow = re.page;
            myLeague.MemberPageTotal = re.page_total;
        }

        DlgLeagueMember dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlg != null)
        {
            dlg.SetData();
        }
        DlgLeague dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgLeague>();
        if (dlgLeague != null)
        {
            dlgLeague.SetData();
        }
        return 0;
    }

    /// <summary>
    /// 军团广播响应
    /// </summary>
    private static int On_Protocol_LeagueBroadcast(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        // Without a league manager the broadcast is dropped before it is formatted, so it does not
        // reach chat either.
        if (UEGlobal.GetLeagueMan() == null) return 0;

        LANRAREL.LeagueBroadcast re = (LANRAREL.LeagueBroadcast)protocol;
        // 聊天框广播信息
        string broadcastInfo = UELeagueUtils.FormatLeagueMessage(re.msginfo, false);
        // An empty formatted text ends the handler with 1 before anything is added to chat or any
        // category is handled.
        if (string.IsNullOrEmpty(broadcastInfo))
        {
            return 1;
        }

        // Every broadcast that formats to text goes to the league chat channel, whatever its
        // category does next.
        UEGlobal.AddChatMessage(broadcastInfo, UENetDef.ChatChannel.LEAGUE);

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        LEAGUE_MESSAGE_CATEGORY category = (LEAGUE_MESSAGE_CATEGORY)re.msginfo.category;
        // The message data is read as a stream whose leading int is read into version. This read
        // must come first, so that the category payloads below (announcement text, level up
        // values, new name) start at the right place.
        LANRAREL.Common.OctetsStream os = new LANRAREL.Common.OctetsStream(re.msginfo.data);
        int version = 0;
        os.unmarshal(ref version);
        switch (category)
        {
            // 请求事情的广播都采用请求整个军团成员列表的方式进行数据同步
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_JOINED_BY_REQUEST:
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_AUTO_JOIN:
                {
                    // The page the member dialog shows is requested again, or page 0 when that
                    // dialog does not exist.
                    DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
                    if (dlgLeagueMember != null)
                    {
                        UEGlobal.GetLeagueMan().RequestLeagueMemberList(dlgLeagueMember.Page);
                    }
                    else
                    {
                        UEGlobal.GetLeagueMan().RequestLeagueMemberList(0);
                    }
                }
                break;

            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_NEW_JOIN_REQUEST:
                {
                    DlgLeagueCreate dlgCreateLeague = UEGlobal.GetUIMan().GetDialog<DlgLeagueCreate>();
                    // A new join request closes a create dialog that is showing and opens the main
                    // league dialog in its place.
                    if (dlgCreateLeague != null && dlgCreateLeague.IsShow())
                    {
                        dlgCreateLeague.Close();
                        UEGlobal.GetUIMan().OpenDialog<DlgLeagueMain>(false);
                    }
                }
                break;


            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_ANNOUNCEMENT:
                {
                    // The announcement text follows version. It is stored on the host player's
                    // league and also pushed to DlgLeague when that dialog is showing.
                    LANRAREL.Common.Octets announce = os.unmarshal_Octets();
                    UELeague league = hostPlayer.GetLeague();
                    if (league != null)
                    {
                        league.SetAnnounce_Inner(announce.getString("UNICODE"));
                    }

                    DlgLeague dlg = UEGlobal.GetUIMan().GetDialog<DlgLeague>();
                    if (dlg != null && dlg.IsShow())
                    {
                        dlg.SetAnnounce(announce.getString("UNICODE"));
                    }
                }
                break;

            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_DISMISS_START:
                // 军团解散倒计时开始事件不再处理，依赖军团解散的声明 -- 除非存在其他军团角色身份时
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RECOVERED:
                // 军团解散取消事件不再处理，依赖取消军团解散的声明
                break;
            // SET_ACTIVITY needs no step beyond the chat line already added.
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_SET_ACTIVITY:
                break;

            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_DISMISSED:
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RECYCLE:
                {
                    // 清理军团记录
                    UELeague myLeague = hostPlayer.GetLeague();
                    if (myLeague != null)
                    {
                        // Other members are cleared only when the league holds detailed data,
                        // since only then does the detail hold a member list. The host is skipped
                        // in the loop and cleared once, after ClearData.
                        if (myLeague.GetDataState() == UELeague.LeagueDataState.DATA_DETAILED
                            && myLeague.GetDetail() != null)
                        {
                            // 获取数据时将有此消息的玩家的军团数据清零 - 这个地方有优化空间
                            for (int i = 0; i < myLeague.GetDetail().GetMembers().Count; i++)
                            {
                                LANRAREL.Rpcdata.LeagueMemberInfo leagueMember =
                                    myLeague.GetDetail().GetMembers()[i] as LANRAREL.Rpcdata.LeagueMemberInfo;
                                if (leagueMember != null && leagueMember.roleid != hostPlayer.CID)
                                {
                                    // 这个地方有优化空间
                                    UELeagueUtils.ClearPlayerLeague(UEGlobal.GetPlayer(leagueMember.roleid, 0, false));
                                }
                            }
                        }

                        // ClearData runs after the loop because the loop reads the member list
                        // from this same league.
                        myLeague.ClearData();
                    }
                    // The host player's league is cleared even when hostPlayer.GetLeague returned
                    // null.
                    UELeagueUtils.ClearPlayerLeague(hostPlayer);
                    DlgLeagueMain dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueMain>();
                    if (dlg != null && dlg.IsShow())
                    {
                        dlg.Close();
                    }
                }
                break;

            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CHAIRMAN_DIVERTED:// 军团长授位处理依赖其他协议，及成员间身份的互相赋值
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CHAIRMAN_DEMISED:// 军团长退出处理依赖其他协议，及成员间身份的互相赋值
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RESIGN:// 新的军团长通知；顺带解除姿势变更并请求整个军团成员列表进行身份的同步操作。
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_AUTO_CASTE_CHANGED:// 军团在线人数满足条件时开放权限增加数据广播
                {
                    // The shown member page is reloaded only when the member dialog exists, while
                    // the host league is requested in all four cases so that castes are synced.
                    DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
                    if (dlgLeagueMember != null)
                    {
                        UEGlobal.GetLeagueMan().RequestLeagueMemberList(dlgLeagueMember.Page);
                    }

                    UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
                }
                break;

            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_CASTE_CHANGED:// 由于自动身份变更标志，间接依赖需要请求军团数据
                UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
                break;
            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_MEMBER_QUIT:// 军团成员退出广播，并请求整个军团成员列表进行数据的同步
                {
                    // 清理成员退出者的军团信息
                    UELeagueUtils.ClearPlayerLeague(UEGlobal.GetPlayer(re.msginfo.roleid, 0, false));
                    // Only an existing member dialog triggers a reload of its page after a member
                    // quits.
                    DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
                    if (dlgLeagueMember != null)
                    {
                        UEGlobal.GetLeagueMan().RequestLeagueMemberList(dlgLeagueMember.Page);
                    }

                    // The WITHDRAWAL event here is sent for the host league whenever another
                    // member's quit is broadcast.
                    UELeague myLeague = UEGlobal.GetHostLeague();
                    if (myLeague != null)
                    {
                        UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.WITHDRAWAL, myLeague.GetId(), myLeague.GetLevel());
                    }
                }
                break;

            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_LEVELUP:
                {
                    UELeague myLeague = UEGlobal.GetHostLeague();
                    if (myLeague != null)
                    {
                        // The level up payload is three values read in order after version: a
                        // ushort, then two ints. This order must match the data layout, or the
                        // later values are read from the wrong place.
                        ushort uHpMax = os.unmarshal_ushort();
                        int nMpMax = os.unmarshal_int();
                        int uAtkMax = os.unmarshal_int();

                        // The success notice is shown only to the player whose roleid is on the
                        // message; other members only get the chat line.
                        if (re.msginfo.roleid == UEGlobal.GetHostPlayerID())
                        {
                            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_LEVEL_UP_SUCCES"), DlgTipMan.MessageType.SPECIAL);
                        }

                        // LeagueLevelUp runs before GetLevel is read for the LEVEL_UP event.
                        myLeague.LeagueLevelUp((short)uHpMax, nMpMax, uAtkMax);
                        UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.LEVEL_UP, myLeague.GetId(), myLeague.GetLevel());
                    }
                    // The host league is requested again even when there is no host league to
                    // level up.
                    if (UEGlobal.GetLeagueMan() != null)
                    {
                        UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
                    }
                }
                break;

            case LEAGUE_MESSAGE_CATEGORY.LEAGUE_MSG_RENAME:
                {
                    // The new name is only shown in DlgLeague here; league objects are renamed in
                    // On_Protocol_SyncLeagueName.
                    LANRAREL.Common.Octets leagueName = os.unmarshal_Octets();
                    DlgLeague dlgLeague = UEGlobal.GetUIMan().GetDialog<DlgLeague>();
                    if (dlgLeague != null && dlgLeague.IsShow())
                    {
                        dlgLeague.SetName(leagueName.getString("UNICODE"));
                    }

                    UELeague myLeague = UEGlobal.GetHostLeague();
                    if (myLeague != null)
                    {
                        UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.CHANGE_NAME, myLeague.GetId(), myLeague.GetLevel());
                    }
                }
                break;

            // Any other category also shows the formatted text as a notice, in addition to the
            // chat line.
            default:
                UEGlobal.ShowNotify(broadcastInfo, DlgTipMan.MessageType.ERROR);
                break;
        }
        return 0;
    }

    /// <summary>
    /// 解散军团响应
    /// </summary>
    private static int On_Protocol_DismissLeague_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        LANRAREL.DismissLeague_Re re = (LANRAREL.DismissLeague_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        // A successful dismiss only changes local state when the host still has a league; the
        // success notice is shown either way.
        UELeague dismissLeague = UEGlobal.GetHostLeague();
        if (dismissLeague != null)
        {
            // 解散军团成功时军团状态的前端赋值
            dismissLeague.SetLeagueStatus(dismissLeague.GetLeagueStatus() | 32u);

            // 界面实时刷新
            DlgLeagueMember dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
            // The member dialog reads the new status again through SetData.
            if (dlg != null)
            {
                dlg.SetData();
            }

            UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.BREAK_UP, dismissLeague.GetId(), dismissLeague.GetLevel());
        }

        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_DISMISSED_SUCCESS"), DlgTipMan.MessageType.ERROR);
        return 0;
    }

    /// <summary>
    /// 取消解散军团响应
    /// </summary>
    private static int On_Protocol_UndoDismissLeague_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.UndoDismissLeague_Re re = (LANRAREL.UndoDismissLeague_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        UELeague undoDismissLeague = UEGlobal.GetHostLeague();
        if (undoDismissLeague != null)
        {
            // 取消解散军团成功时军团状态的前端赋值
            undoDismissLeague.SetLeagueStatus(undoDismissLeague.GetLeagueStatus() & ~32u);

            // 界面实时刷新
            DlgLeagueMember dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
            if (dlg != null)
            {
                dlg.SetData();
            }

            UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.CANCEL_BREAK_UP, undoDismissLeague.GetId(), undoDismissLeague.GetLevel());
        }

        UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_UNDODISMISSED_SUCCESS"), DlgTipMan.MessageType.ERROR);
        return 0;
    }

    /// <summary>
    /// 军团成员姿态变更响应
    /// </summary>
    private static int On_Protocol_LeagueCommission_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.LeagueCommission_Re re = (LANRAREL.LeagueCommission_Re)protocol;

        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        // The reply's target role gets the reply's caste in the league detail and in the member
        // dialog, so both agree without a reload.
        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague != null)
        {
            UELeagueDetail leagueDetail = myLeague.GetDetail();
            if (leagueDetail != null)
            {
                leagueDetail.SetCaste(re.target_player_id, re.caste);
            }
        }

        DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlgLeagueMember != null)
        {
            dlgLeagueMember.OnCasteChanged(re.target_player_id, re.caste);
        }

        return 0;
    }

    /// <summary>
    /// 开除玩家响应
    /// </summary>
    private static int On_Protocol_LeagueExpel_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        if (UEGlobal.GetLeagueMan() == null) return 0;

        LANRAREL.LeagueExpel_Re re = (LANRAREL.LeagueExpel_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        // After a successful expel only the shown member page is reloaded; without the member
        // dialog no request is sent.
        DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlgLeagueMember != null)
        {
            UEGlobal.GetLeagueMan().RequestLeagueMemberList(dlgLeagueMember.Page);
        }
        return 0;
    }

    /// <summary>
    /// 转移团长职位响应
    /// </summary>
    /// <param name="protocol"></param>
    /// <returns></returns>
    private static int On_Protocol_LeagueDemise_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        if (UEGlobal.GetLeagueMan() == null) return 0;

        LANRAREL.LeagueDemise_Re re = (LANRAREL.LeagueDemise_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        // Unlike expel, a successful transfer also asks for the host league again, so the host's
        // own caste is refreshed even when no member dialog exists.
        DlgLeagueMember dlgLeagueMember = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
        if (dlgLeagueMember != null)
        {
            UEGlobal.GetLeagueMan().RequestLeagueMemberList(dlgLeagueMember.Page);
        }

        UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
        return 0;
    }

    /// <summary>
    /// 军团声望变更响应
    /// </summary>
    private static int On_Protocol_LeagueReputationNotify(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.LeagueReputationNotify re = (LANRAREL.LeagueReputationNotify)protocol;

        UELeague myLeague = UEGlobal.GetHostLeague();
        // Reputation is applied only when the league id matches the host league and category is 0;
        // other categories are accepted and ignored.
        if (myLeague != null && myLeague.GetId() == re.leagueid)
        {
            UELeagueDetail leagueDetail = myLeague.GetDetail();
            if (leagueDetail != null &&
                re.category == 0)// 当前只添加了军团声望数
            {
                leagueDetail.SetReputation(re.reputation);
            }
        }
        return 0;
    }

    /// <summary>
    /// 军团名称同步
    /// </summary>
    private static int On_Protocol_SyncLeagueName(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.SyncLeagueName re = (LANRAREL.SyncLeagueName)protocol;

        UELeague myLeague = UEGlobal.GetHostLeague();
        // The host league and the manager's entry are looked up separately. The name is written to
        // the host league when its id matches, and to the manager's league stored under that id.
        if (myLeague != null && myLeague.GetId() == re.leagueid)
        {
            myLeague.SetName(UEDataUtil.UnmarshalString(re.league_name));
        }
        UELeagueMan leagueMan = UEGlobal.GetLeagueMan();
        if (leagueMan != null)
        {
            UELeague league = leagueMan.GetLeague(re.leagueid);
            if (league != null)
            {
                league.SetName(UEDataUtil.UnmarshalString(re.league_name));
            }
        }
        return 0;
    }

    /// <summary>
    /// 军团任务进度变更
    /// </summary>
    private static int On_Protocol_LeagueTaskCounterNotify(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.LeagueTaskCounterNotify re = (LANRAREL.LeagueTaskCounterNotify)protocol;

        return 0;
    }

    /// <summary>
    /// 修改军团公告响应
    /// </summary>
    private static int On_Protocol_LeagueAnnounceChange(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.ModifyLeagueAnnounce_Re re = (LANRAREL.ModifyLeagueAnnounce_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        // A successful reply changes nothing here; the announcement text is updated by the
        // LEAGUE_MSG_ANNOUNCEMENT case of the broadcast handler.
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// 军团重命名响应
    /// </summary>
    private static int On_Protocol_LeagueRename_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.LeagueRename_Re re = (LANRAREL.LeagueRename_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        // A successful rename only sends the CHANGE_NAME event; the name itself is set by the sync
        // and broadcast handlers.
        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague != null)
        {
            UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.CHANGE_NAME, myLeague.GetId(), myLeague.GetLevel());
        }
        return 0;
    }
    /// <summary>
    /// 拒绝所有入团申请
    /// </summary>
    private static int On_Protocol_RefuseAllApply_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        if (UEGlobal.GetLeagueMan() == null) return 0;

        LANRAREL.LeagueRefuseAllApply_Re re = (LANRAREL.LeagueRefuseAllApply_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }
        // After refusing all applications, the apply page the dialog shows is requested again so
        // it empties out. Without that dialog no request is sent.
        DlgLeagueApplyList dlgApplyList = UEGlobal.GetUIMan().GetDialog<DlgLeagueApplyList>();
        if (dlgApplyList != null)
        {
            UEGlobal.GetLeagueMan().RequestLeagueApplyList(dlgApplyList.Page);
        }

        return 0;
    }

    /// <summary>
    /// 修改军团权限响应
    /// </summary>
    private static int On_Protocol_ModifyRights_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;
        LANRAREL.LeagueModifyRights_Re re = (LANRAREL.LeagueModifyRights_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        UELeague myLeague = UEGlobal.GetHostLeague();
        // Each missing level (host league, detail, cached league info) ends the handler quietly
        // with 0.
        if (myLeague == null) return 0;
        UELeagueDetail detail = myLeague.GetDetail();
        if (detail == null) return 0;
        LANRAREL.Rpcdata.LeagueInfo leagueInfo = detail.GetLeagueInfo();
        if (leagueInfo == null) return 0;
        // The new rights are written into the cached LeagueInfo held by the detail, so later
        // GetLeagueInfo reads see them without a new request. DlgLeaguePower then reads them again
        // through SetData.
        leagueInfo.rights = re.rights;

        DlgLeaguePower dlgLeaguePow = UEGlobal.GetUIMan().GetDialog<DlgLeaguePower>();
        if (dlgLeaguePow != null)
        {
            dlgLeaguePow.SetData();
        }
        return 0;
    }

    /// <summary>
    /// 查询地图所属军团响应
    /// </summary>
    /// <param name="protocol"></param>
    /// <returns></returns>
    private static int On_Protocol_GetAllMapOwnerLeagueID_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return 1;
        }

        LANRAREL.GetAllMapOwnerLeague_Re re = (LANRAREL.GetAllMapOwnerLeague_Re)protocol;

        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        UEGameRun gameRun = UEGlobal.GetGameRun();
        // Without a game run or its map ownership table, returns 1 after a successful retcode.
        if (gameRun == null || gameRun.MapIDLeagugeOccupationID == null)
        {
            return 1;
        }
        UELeagueActivityMan lam = UEGlobal.GetLeagueActivityMan();
        // The table is cleared before it is refilled, so maps that are missing from this reply
        // lose their owner entry. Keys are map_tid cast to int.
        gameRun.MapIDLeagugeOccupationID.Clear();
        for (int i = 0; i < re.owner_infos.Count; i++ )
        {
            LANRAREL.Rpcdata.MapOwnerLeague ownerMap = re.owner_infos[i] as LANRAREL.Rpcdata.MapOwnerLeague;
            if (gameRun.MapIDLeagugeOccupationID != null && ownerMap != null)
            {
                gameRun.MapIDLeagugeOccupationID.Add((int)ownerMap.map_tid, ownerMap);

                //显示领地战胜利公告
                if (lam != null && lam.IsLeagueWarTimeEnd())
                {
                    UEInstance ueInstance = UEGlobal.GetInsanceConf();
                    if (ueInstance != null)
                    {
                        InstanceInfo insInfo = ueInstance.GetInstanceInfo((int)ownerMap.map_tid);
                        if (insInfo != null)
                        {
                            UEClientSpecialConf psConf = UEGlobal.GetClientSpecialConf();
                            if (psConf != null)
                            {
                                // The special war map announces its winner only on purgatory days,
                                // and any other map only on other days. Maps without instance info
                                // are stored but not announced, and no announcement is made
                                // without the client special conf.
                                if (psConf.SpecialLeagueWarMapid == ownerMap.map_tid)
                                {
                                    if (lam.IsPurgatoryDay())
                                    {
                                        UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("CHAT_LEAGUE_WAR_WIN"), ownerMap.league_name.getString("UNICODE"), insInfo.Name), UENetDef.ChatChannel.WORLD);
                                    }
                                }
                                else if (!lam.IsPurgatoryDay())
                                {
                                    UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("CHAT_LEAGUE_WAR_WIN"), ownerMap.league_name.getString("UNICODE"), insInfo.Name), UENetDef.ChatChannel.WORLD);
                                }
                            }
                            
                        }
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 军团自动加入设置响应
    /// </summary>
    /// <param name="protocol"></param>
    /// <returns></returns>
    private static int On_Protocol_SetAutoJoinLeagueCFG_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        LANRAREL.SetAutoJoinLeagueCfg_Re re = (LANRAREL.SetAutoJoinLeagueCfg_Re)protocol;

        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague == null) return 0;
        UELeagueDetail detail = myLeague.GetDetail();
        if (detail == null) return 0;
        LANRAREL.Rpcdata.LeagueInfo leagueInfo = detail.GetLeagueInfo();
        if (leagueInfo == null) return 0;
        // The auto join minimum level and switch are written into the cached league info; no
        // dialog is refreshed.
        leagueInfo.auto_join_level_min = re.level_min;
        leagueInfo.auto_join_switch = re.auto_join_switch;
        return 0;
    }

    /// <summary>
    /// 军团升级响应
    /// </summary>
    /// <param name="protocol"></param>
    /// <returns></returns>
    private static int On_Protocol_LeagueUpgrade_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        LANRAREL.LeagueUpgrade_Re re = (LANRAREL.LeagueUpgrade_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.NotifyNetError(errorCode);
            return 0;
        }

        UELeague myLeague = UEGlobal.GetHostLeague();
        if (myLeague != null)
        {
            // A successful upgrade only sends the LEVEL_UP event; the level change itself comes
            // through the LEAGUE_MSG_LEVELUP broadcast.
            UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.LEVEL_UP, myLeague.GetId(), myLeague.GetLevel());
        }
        return 0;
    }

    /// <summary>
    /// 请求别人帮自己祭炼
    /// </summary>
    /// <param name="protocol"></param>
    /// <returns></returns>
    private static int On_Protocol_HELPSACRIFICE_Re(LANRAREL.Protocol protocol)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null) return 1;

        LANRAREL.HelpSacrifice_Re re = (LANRAREL.HelpSacrifice_Re)protocol;
        LANRAREL.NET_ERROR errorCode = (LANRAREL.NET_ERROR)re.retcode;
        // ERR_LEAGUE_HELP_INFO_OK is a non-success code that carries help info. Instead of an
        // error notice, it opens the assist dialog once the limit check and the help count check
        // both pass.
        if (errorCode != LANRAREL.NET_ERROR.ERR_SUCCESS)
        {
            //特殊判断
            if(LANRAREL.NET_ERROR.ERR_LEAGUE_HELP_INFO_OK == errorCode)
            {
                //判断是否被限制
                if (UEGlobal.IsLimited(EnumLimited.HelpSacrificeLimited))
                {                 
                    // A limited player gets the limit tip and the dialog is not opened.
                    UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip(EnumLimited.HelpSacrificeLimited), DlgTipMan.MessageType.ERROR);
                    return 0;
                }
  
                UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
                UESacrificeMan Sacrificeman = UEGlobal.GetSacrificeMan();
                if (null == hostPlayer || null == Sacrificeman)
                    return 0;

                //判断是否助力次数已满
                if (hostPlayer.HelpSacrificeTime >= Sacrificeman.GetMaxHelpNum())
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_HELP_ERRO_NUM"), DlgTipMan.MessageType.ERROR);
                    return 0;
                }

                //打开助祭界面
                DlgLeagueSacrificeAssist dlgassist = UEGlobal.GetUIMan().OpenDialog<DlgLeagueSacrificeAssist>(false);
                if (null != dlgassist)
                    dlgassist.SetHelpInfo(re.target_rid, re.sacrifice_tid, re.token, re.altar_id);
            }
            else
            {
                UEGlobal.NotifyNetError(errorCode);
                return 0;
            }
        }
        else
        {
            // A successful help adds one to HelpSacrificeTime. For example, 2 becomes 3, so with a
            // maximum of 3 the next help info reply stops at the count check.
            UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_HELP_RE_OK"), DlgTipMan.MessageType.ERROR);
            //助力成功，增加次数
            UEHostPlayer player = UEGlobal.GetHostPlayer();
            if (null != player)
                player.HelpSacrificeTime++;
        }

        return 0;
    }
    /// <summary>
    /// Binds message ids to handlers on the given registry, and a null registry gets nothing. Each
    /// handler method of this class except AddRequestorCallback is registered exactly once, each
    /// under its own id, and every stub is built with the same trailing argument 2. The handlers
    /// are private, so this is the only way they are reached.
    /// </summary>
    public static void RegisterPrtclLeague(LANRAREL.ProtocolHandler handler)
    {
        if (handler == null) return;

        handler.RegisterHandler(901, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_CreateLeague_Re), 
            2));

        handler.RegisterHandler(949, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueGet_Re), 
            2));
        handler.RegisterHandler(938, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetLeagueList_Re), 
            2));
        handler.RegisterHandler(913, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_ApplyJoinLeague_Re), 
            2));
        handler.RegisterHandler(915, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueAuditApply_Re), 
            2));
        handler.RegisterHandler(951, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_NewApplyJoinLeague_Re), 
            2));
        handler.RegisterHandler(940, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetLeagueApplyList_Re), 
            2));
        handler.RegisterHandler(911, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueInvite_Re), 
            2));
        handler.RegisterHandler(952, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_JoinLeagueResult), 
            2));
        handler.RegisterHandler(954, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_NotifyLeagueInvite), 
            2));
        handler.RegisterHandler(944, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AgreeJoinLeague_Re), 
            2));
        handler.RegisterHandler(917, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_WithdrawLeague_Re), 
            2));
        handler.RegisterHandler(919, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueResign_Re), 
            2));
        handler.RegisterHandler(955, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueAddMember), 
            2));
        handler.RegisterHandler(956, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueSyncMember), 
            2));
        handler.RegisterHandler(958, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetLeagueBriefInfo_Re), 
            2));
        handler.RegisterHandler(932, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueBroadcast), 
            2));
        handler.RegisterHandler(909, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_DismissLeague_Re), 
            2));
        handler.RegisterHandler(923, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueCommission_Re), 
            2));
        handler.RegisterHandler(934, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_UndoDismissLeague_Re), 
            2));
        handler.RegisterHandler(921, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueDemise_Re), 
            2));
        handler.RegisterHandler(929,
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueExpel_Re),
            2));
        handler.RegisterHandler(959, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_NotifyLeagueKickout), 
            2));
        handler.RegisterHandler(947, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetLeagueMemberInfo_Re), 
            2));
        handler.RegisterHandler(966, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueReputationNotify), 
            2));
        handler.RegisterHandler(969, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueTaskCounterNotify), 
            2));
        handler.RegisterHandler(961, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueAnnounceChange), 
            2));
        handler.RegisterHandler(971, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueRename_Re), 
            2));
        handler.RegisterHandler(973, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_SyncLeagueName), 
            2));
        handler.RegisterHandler(977, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_RefuseAllApply_Re), 
            2));
        handler.RegisterHandler(925, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_ModifyRights_Re), 
            2));
        handler.RegisterHandler(983, 
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetAllMapOwnerLeagueID_Re),
            2));

        //自动加入设置的相应
        handler.RegisterHandler(975,
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_SetAutoJoinLeagueCFG_Re),
            2));

        //军团升级
        handler.RegisterHandler(936,
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_LeagueUpgrade_Re),
            2));

        //祭炼的相应
        handler.RegisterHandler(990,
            new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_HELPSACRIFICE_Re),
            2));
    }

}
