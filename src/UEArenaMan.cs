/*
 * Handles the client side of 3v3 arena registration on top of UETeamPlatformBaseMan. Registration
 * requests must pass CheckCanRegister before they reach the base class. Server replies rebuild
 * RegisterInfoList and refresh or close the arena dialogs. RegisterRe leaves exactly one entry in
 * RegisterInfoList, so the lookup overrides below read index 0 and ignore the tid they are given.
 * Opening hours come from the arena config and are compared with the game's server local time. The
 * win and fail counters, rank and reset count are plain public fields with no logic here.
 */
using System;
using UnityEngine;
using LANRAREL;
using LANRAREL.Rpcdata;
using System.Text;
using BelraVex;

//arena:竞技场
public class UEArenaMan : UETeamPlatformBaseMan
{
    public enum TICKET_TYPE
    {
        MONEY = 1,
        CASH = 2,
        MONEY_ITEM = 3,
        CASH_ITEM = 4,
    };
    public enum TICKET_STATUS
    {
        TICKET_STATUS_NULL = 0,
        TICKET_STATUS_MONEY = 1,//金钱状态
        TICKET_STATUS_CASH = 2,//元宝状态
    };

    public const int MAX_WIN_NUM = 5;
    public const int MAX_FAIL_NUM = 3;
    public const int ARENA3V3_INSTANCEID = 4301;
    public const int MaxMemberNum = 3;

    public int WeekFailNum;
    public int WeekWinNum;
    public int TodayFailNum;
    public int TodayWinNum;
    public int MyRank;
    public TICKET_STATUS ArenaTicketStatus = TICKET_STATUS.TICKET_STATUS_NULL;
    public int ResetTimes = 0;

    public UEArenaMan()
        : base(PlatformType.ARENA_INSTANCE)
    {
    }

    /// <summary>
    /// Returns false on the first rule that fails and shows an error notice for it. In a team, the
    /// host must be the leader and the team may hold at most MaxMemberNum members. The host must
    /// also not be in an instance. A host with no team skips the team rules. A team of four fails,
    /// and its notice is formatted with 3.
    /// </summary>
    public bool CheckCanRegister()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            if (host.Team != null)//有队伍
            {
                if (host.Team.GetLeaderId() != host.CID)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_ONLY_LEADER_REGISTER"), DlgTipMan.MessageType.ERROR);
                    return false;
                }

                if (host.Team.memberList.Count > MaxMemberNum)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("ARENA_TOOMUCH_MEMBER"), MaxMemberNum), DlgTipMan.MessageType.ERROR);
                    return false;
                }
            }
        }

        // This check also runs when no host player was found.
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_REGIST_ERRO_INDUNGEON"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Forwards only instanceId to the base class, and only after CheckCanRegister passes. Every
    /// refusal has already been shown to the player by that check.
    /// </summary>
    public override void DoRegister(int instanceId, int randomRegiste = 0)
    {
        if (CheckCanRegister())
        {
            base.DoRegister(instanceId);
        }
    }

    public override void RegisterRe(PlatformRegister_Re p)
    {
        // Clearing first keeps at most one registration. The entry is rebuilt with the fixed 3v3
        // instance id, the current time and the pool id from the reply, whatever instance the
        // request named.
        RegisterInfoList.Clear();
        RegisterInfo info = new RegisterInfo();
        info.instanceId = ARENA3V3_INSTANCEID;
        info.BeginTime = UETimeUtil.GetTime();
        info.type = ClientPlatformType.ARENA_INSTANCE;
        info.state = TeamPlatform_STATE.Registered;
        info.PoolId = p.pool_id;
        RegisterInfoList.Add(info);

        DlgArena3V3 dlg = UEGlobal.GetUIMan().GetDialog<DlgArena3V3>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }
    }

    public override void RegisterCancelRe(PlatformCancel_Re re)
    {
        // A zero tid is replaced with the stored entry's instance id before the base class runs,
        // so the base class gets a concrete id. With no stored entry, the zero stays.
        if (re.tid == 0)
        {
            if (RegisterInfoList.Count > 0)
            {
                re.tid = RegisterInfoList[0].instanceId;
            }
        }

        base.RegisterCancelRe(re);
        DlgArena3V3 dlg = UEGlobal.GetUIMan().GetDialog<DlgArena3V3>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }

        // Cancelling also closes the match dialog that MatchOKRe opened.
        DlgArena3V3Match dlgMatch = UEGlobal.GetUIMan().GetDialog<DlgArena3V3Match>();
        if (dlgMatch != null)
        {
            dlgMatch.Close();
        }
    }

    public override void MatchOKRe(PlatformTeamInvite teamInvite)
    {
        base.MatchOKRe(teamInvite);
        // Opens the match dialog once the base class has handled the match. MemberStatusRe later
        // refreshes its ready info.
        DlgArena3V3Match dlg = UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Match>(false);
    }

    public override void MemberStatusRe(PlatformTeamInviteStatusNotify notify)
    {
        base.MemberStatusRe(notify);
        DlgArena3V3Match dlgMatch = UEGlobal.GetUIMan().GetDialog<DlgArena3V3Match>();
        if (dlgMatch != null)
        {
            dlgMatch.UpdataReadyInfo();
        }
    }

    public override void MemberRejectRe(PlatformTeamInviteRejectNotify notify)
    {
        base.MemberRejectRe(notify);
        UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_MEMBER_CANCEL"), DlgTipMan.MessageType.ERROR);
    }

    //------------------------protected function----------------------
    protected override void DungeonCancel(int tid, bool isRegist)
    {
        // The base handling runs first. Then the match dialog is closed and the register and
        // team-waiting dialogs are refreshed.
        base.DungeonCancel(tid, isRegist);
        DlgArena3V3Match dlgMatch = UEGlobal.GetUIMan().GetDialog<DlgArena3V3Match>();
        if (dlgMatch != null)
        {
            dlgMatch.Close();
        }

        DlgArena3V3 dlg = UEGlobal.GetUIMan().GetDialog<DlgArena3V3>();
        if (dlg != null)
        {
            dlg.RefreshRegisterState();
        }

        DlgTeamWaiting dlgTeamWaiting = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (dlgTeamWaiting != null)
        {
            dlgTeamWaiting.UpdateTeamInfo();
        }
    }

    public override void ClearAllInfo()
    {
        base.ClearAllInfo();
        // After the base reset, all three arena dialogs are closed.
        UEGlobal.GetUIMan().CloseDialog<DlgArena3V3Match>();
        UEGlobal.GetUIMan().CloseDialog<DlgArena3V3>();
        UEGlobal.GetUIMan().CloseDialog<DlgArenaMain>();
    }

    public override void ReceiveError(PlatformRegister_Re p)
    {
        base.ReceiveError(p);
        // Codes 129, 132, 130 and 121 get arena-specific notices, and the last three name the
        // member in p.err_role. Code 123 and every other code go to NotifyNetError, so the 123
        // case acts like the default.
        switch (p.retcode)
        {
            case 129://sys_err_arena_3v3_failed_max
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_MAX_FAILED"), DlgTipMan.MessageType.ERROR);
                    break;
                }

            case 123:
                {
                    UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                    break;
                }
            case 132://sys_err_arena_member_ticket_not_enough
                {
                    string name = UEGlobal.GetPlayerName(p.err_role, false);
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("ARENA_MEMBER_LESS_TICKET"), name), DlgTipMan.MessageType.ERROR);
                    break;
                }
            case 130://sys_err_arena_member_failed
                {
                    string name = UEGlobal.GetPlayerName(p.err_role, false);
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("ARENA_MEMBER_FAILED"), name), DlgTipMan.MessageType.ERROR);
                    break;
                }
            case 121://sys_err_arena_member_in_other_line
                {
                    string name = UEGlobal.GetPlayerName(p.err_role, false);
                    // Unlike the other member errors, the name is prepended to the text instead of
                    // filled into a format string.
                    UEGlobal.ShowNotify(name + UEGlobal.GetString("ROLE_NOT_IN_LINE"), DlgTipMan.MessageType.ERROR);
                    break;
                }
            default:
                UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                break;
        }
    }

    protected override void RemoveRegisterInstace(int tid)
    {
        // Clears every entry whatever tid is passed, which matches the single-entry list built by
        // RegisterRe.
        RegisterInfoList.Clear();
    }

    protected override RegisterInfo GetRegisterInfo(int tid)
    {
        // Returns the only entry, or null when nothing is registered. The tid is not compared.
        if (RegisterInfoList.Count > 0)
        {
            return RegisterInfoList[0];
        }
        return null;
    }

    public override bool RegisterContain(int tid)
    {
        // True whenever any registration exists, for any tid.
        if (RegisterInfoList.Count > 0)
        {
            return true;
        }
        return false;
    }

    public TeamPlatform_STATE GetArenaState()
    {
        // An empty list reads as UnRegister. Otherwise the stored entry's state is returned.
        if (RegisterInfoList.Count ==0 )
        {
            return TeamPlatform_STATE.UnRegister;
        }
        return RegisterInfoList[0].state;
    }

    public void SetArenaStatus(int state)
    {
        // The int is cast without a range check, so a value other than 0, 1 or 2 is stored as an
        // unnamed enum value.
        ArenaTicketStatus = (TICKET_STATUS)state;
    }

    public string GetAwardIconSpName(int id)
    {
        // An id of -2 maps to the "Gold" sprite and -1 maps to "Item_Diamond_Blue". A positive id
        // is an item template id, whose icon name is read from a newly created item. An id of 0 or
        // anything below -2 gives an empty string.
        if (id == -2)
        {
            return "Gold";
        }
        else if (id == -1)
        {
            return "Item_Diamond_Blue";
        }
        else if (id > 0)
        {
            UEIvtrItem tt = UEIvtrItem.CreateItem((uint)id, 0, 1, null);
            return tt.GetIconName();
        }
        return string.Empty;
    }
    
    public bool ArenaTimeOpen(bool showNotify = true)
    {
        // Returns false without a notice when the config or the game is not available.
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config == null)
        {
            return false;
        }

        if (UEGlobal.GetGame() == null)
        {
            return false;
        }

        DateTime nowTime = UEGlobal.GetGame().GetServLocalTime();

        // The arena is open when the current time has passed a window's start but not its end, and
        // the first such window returns true. If no window matches, the notice is shown unless
        // showNotify is false.
        for (int i = 0; i < config.openTimes.Length; ++i )
        {
            WEEKDAY_TIME start = config.openTimes[i].start;
            WEEKDAY_TIME end = config.openTimes[i].end;
            if (start.TimeIsOver(nowTime) && !end.TimeIsOver(nowTime))
            {
                return true;
            }
        }
        if (showNotify)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_TIME_OUT"), DlgTipMan.MessageType.ERROR);
        }
        return false;
    }

    public bool isAreanEnd(DateTime date)
    {
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config == null)
        {
            return false;
        }

        if (UEGlobal.GetGame() == null)
        {
            return false;
        }

        // True only when every window's end has passed at date. One window whose end is still
        // ahead returns false, and an empty openTimes array yields true. A missing config or game
        // gives false.
        for (int i = 0; i < config.openTimes.Length; ++i)
        {
            WEEKDAY_TIME end = config.openTimes[i].end;
            if (!end.TimeIsOver(date))
            {
                return false;
            }
        }
        return true;
    }
}
