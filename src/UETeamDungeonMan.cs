/*
 * Team-dungeon version of the platform registration manager. It adds UI refreshes and error
 * messages on top of the base class's bookkeeping in RegisterInfoList. Each overridden reply
 * handler calls the base version first, so the list and MatchOkInfo are current before it
 * refreshes DlgDungeon, DlgActivityInfo, DlgDungeonRandom, DlgTeamWaiting or DlgTeamMatch.
 * RegisterRe also classifies each registration as an activity, random or plain team instance.
 * ReceiveError turns failure codes into notices, chat lines and message boxes whose callbacks open
 * the strength dialog or request a paid dungeon reset.
 */
using UnityEngine;
using LANRAREL;
using System.Collections.Generic;

public class UETeamDungeonMan : UETeamPlatformBaseMan
{
	/// <summary>
	/// Set by ReceiveError to the last failed register reply; its tid is the id the reset message
	/// box passes on to CallbackReset.
	/// </summary>
	public LANRAREL.PlatformRegister_Re pR;

    /// <summary>
    /// Fixes the platform type to TEAM_INSTANCE, so base requests go to that platform and the base
    /// MatchOKRe opens DlgTeamMatch.
    /// </summary>
    public UETeamDungeonMan() : base(PlatformType.TEAM_INSTANCE)
    {

    }
    /// <summary>
    /// Opens the match dialog only while the team dungeon manager holds a matched registration in
    /// MatchOkInfo; otherwise it shows the match-failure notice.
    /// </summary>
    public void TeamMatch(bool b,object obj)
    {
        if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
        {
			UEGlobal.GetUIMan().OpenDialog<DlgTeamMatch>();
		}
        else
        {
			UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_FAIL"), DlgTipMan.MessageType.ERROR);
        }
    }

	/// <summary>
	/// Before the base records the reply, registrations whose RandomType differs from the reply's
	/// random_register are cancelled locally. After the reply, every entry shares one random mode.
	/// </summary>
	public override void RegisterRe (PlatformRegister_Re p)
	{
		// Walks backwards because DungeonCancel with false removes the entry, and going downward
		// keeps the indices not yet visited valid.
		for (int i=RegisterInfoList.Count-1;i>=0;i--)
		{
			if(RegisterInfoList[i].RandomType!=p.random_register)
				DungeonCancel(RegisterInfoList[i].instanceId,false);
		}


        base.RegisterRe (p);
        // The base call has just created or updated the entry for p.tid, so this lookup finds it.
        RegisterInfo info = GetRegisterInfo(p.tid);
        bool bactivity = false;
        // A dungeon counts as an activity instance when any activity's dungeonTeamID equals the
        // reply's tid, and that check takes priority over the random flag.
        Dictionary<int,UIDataBase> ActDic = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.ActivityInfo);
        if(ActDic!=null)
        {
            foreach(KeyValuePair<int,UIDataBase> item in ActDic)
            {
               UIDataActivityInfo actinfo = item.Value as UIDataActivityInfo;
               if(actinfo!=null&&actinfo.dungeonTeamID==p.tid)
               {
                    info.type = ClientPlatformType.ACTIVITY_INSTANCE;
                    bactivity = true;
                    break;
               }
            }
        }
        if(bactivity==false)
        {
            // Example: RandomType 1 with no matching activity gives RANDOM_INSTANCE; 0 or any
            // other value gives TEAM_INSTANCE.
            if(info.RandomType==1)
                info.type = ClientPlatformType.RANDOM_INSTANCE;
            else
               info.type = ClientPlatformType.TEAM_INSTANCE;
        }

        // The dungeon list is refreshed only while it is shown: first the cell for this tid, then
        // the overall register flag.
        DlgDungeon dlgDungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
		if(dlgDungeon != null && dlgDungeon.IsShow())
		{
			DlgDungeonCell dlgCell = dlgDungeon.GetDungeonCell(p.tid);
			if(dlgCell != null)
				dlgCell.RefreshTeamRegisterInfo();
			dlgDungeon.CheckRegisterFlag();
		}

		DlgActivityInfo actInfo = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo> ();
		if (actInfo != null)
			actInfo.CheckTeamRegiser ();

        DlgDungeonRandom dlgRandom = UEGlobal.GetUIMan().GetDialog<DlgDungeonRandom>();
        if(dlgRandom!=null&&dlgRandom.IsShow())
        {
            dlgRandom.RefreshRegisterState();
        }

	}

	/// <summary>
	/// Inside a team only the leader may cancel; a player without a team, or the leader, sends the
	/// request through the base.
	/// </summary>
	public override void DoRegisterCancel (int dungeonId)
	{
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host.Team != null && host.Team.GetLeaderId() != host.CID)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_ONLY_LEADER"), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            base.DoRegisterCancel(dungeonId);
        }
	}
	/// <summary>
	/// The base removes the entry and updates the waiting dialog; this override then refreshes the
	/// dungeon views and closes any open match dialog.
	/// </summary>
	public override void RegisterCancelRe (PlatformCancel_Re re)
	{
		base.RegisterCancelRe (re);

		DlgDungeon dlgDungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
		if(dlgDungeon != null && dlgDungeon.IsShow())
		{
			DlgDungeonCell dlgCell = dlgDungeon.GetDungeonCell(re.tid);
			if(dlgCell != null)
				dlgCell.RefreshTeamRegisterInfo();
			dlgDungeon.CheckRegisterFlag();
		}

		DlgActivityInfo actInfo = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo> ();
		if (actInfo != null)
			actInfo.CheckTeamRegiser ();

        DlgTeamMatch dlgTimeMatch = UEGlobal.GetUIMan().GetDialog<DlgTeamMatch>();
        if(dlgTimeMatch!=null)
        {
            dlgTimeMatch.Close();
        }

        DlgDungeonRandom dlgRandom = UEGlobal.GetUIMan().GetDialog<DlgDungeonRandom>();
        if (dlgRandom != null && dlgRandom.IsShow())
        {
            dlgRandom.RefreshRegisterState();
        }
	}

    public override void MatchOKRe(PlatformTeamInvite teamInvite)
    {
        base.MatchOKRe(teamInvite);
    }

    /// <summary>
    /// The base state change runs first, so MatchOkInfo may already point at another pending match.
    /// The match dialog is then reopened and refreshed for that match, or closed when none remains.
    /// </summary>
    protected override void DungeonCancel(int tid, bool isRegist)
    {
        base.DungeonCancel(tid, isRegist);
        DlgDungeon dlgDungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
        if (dlgDungeon != null && dlgDungeon.IsShow())
        {
            DlgDungeonCell dlgCell = dlgDungeon.GetDungeonCell(tid);
            if (dlgCell != null)
                dlgCell.RefreshTeamRegisterInfo();
            dlgDungeon.CheckRegisterFlag();
        }

        DlgActivityInfo actInfo = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo>();
        if (actInfo != null)
            actInfo.CheckTeamRegiser();

        DlgTeamWaiting waitinig = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (waitinig != null)
            waitinig.UpdateTeamInfo();

        if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
        {
            DlgTeamMatch teamMatch = UEGlobal.GetUIMan().OpenDialog<DlgTeamMatch>();
            if (teamMatch != null)
                teamMatch.RefreshDungeonInfo();
        }
        else
        {
            UEGlobal.GetUIMan().CloseDialog<DlgTeamMatch>();
        }

        DlgDungeonRandom dlgRandom = UEGlobal.GetUIMan().GetDialog<DlgDungeonRandom>();
        if (dlgRandom != null && dlgRandom.IsShow())
        {
            dlgRandom.RefreshRegisterState();
        }
    }
    /// <summary>
    /// After the base stores the accept and wait lists and updates the state, refreshes the match
    /// dialog's members and buttons if the dialog exists.
    /// </summary>
    public override void MemberStatusRe(PlatformTeamInviteStatusNotify notify)
    {
        base.MemberStatusRe(notify);
        DlgTeamMatch teamMatch = UEGlobal.GetUIMan().GetDialog<DlgTeamMatch>();
        if (teamMatch != null)
        {
            teamMatch.RefreshMemberState();
            teamMatch.RefreshBtnState();
        }
    }
    /// <summary>
    /// Closes the match dialog after the base has emptied the queue, the list and MatchOkInfo.
    /// </summary>
    public override void ClearAllInfo()
    {
        base.ClearAllInfo();
        UEGlobal.GetUIMan().CloseDialog<DlgTeamMatch>();
    }
	/// <summary>
	/// Maps p.retcode to player feedback. For most codes the failing role is named: the host's own
	/// name when err_role equals roleid, otherwise the known player name, falling back to the
	/// member name in team p.team_id. If that fallback is needed but no team manager exists, the
	/// method returns before any message is shown.
	/// </summary>
	public override void ReceiveError (PlatformRegister_Re p)
	{
		base.ReceiveError (p);
		pR = p;
		DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig ((uint)pR.tid);
		string roleName = string.Empty;
		switch (p.retcode) 
		{
		case (int)NET_ERROR.GSERR_PLATFORM_NOVITAL:
		{
			// When the host lacks the resource, a yes/no box is offered; CallbackVital opens the
			// strength point dialog on OK.
			if(p.err_role == p.roleid)
			{
				roleName = UEGlobal.GetHostPlayerName();
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,string.Format(UEGlobal.GetString("MESSAGEBOX_FAIL_DETAIL_VITAL"),dungeonConfig.name),UEGlobal.GetString("TEAM_MATCH_FAIL"),CallbackVital);
			}
			else
			{
				roleName = UEGlobal.GetPlayerName(p.err_role);
				if(string.IsNullOrEmpty(roleName))
				{
					if(UEGlobal.GetTeamMan() == null)
						return;
					UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id);
					if(team != null)
					{
						LANRAREL.Rpcdata.TeamMember member = team.GetMemberById(p.err_role);
						if( null != member)
							roleName = member.name.getString("UNICODE");
					}
				}
			}
			// Host and other members both end with the same text, in team chat and as an error
			// notice.
			UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"),roleName,UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode)),UENetDef.ChatChannel.TEAM,-1L);
			UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"),roleName,UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode)),DlgTipMan.MessageType.ERROR);
		}
			break;
		case (int)NET_ERROR.GSERR_PLATFORM_INLINE:
		{
			roleName = string.Empty;
			if(p.err_role == p.roleid)
			{
				if(dungeonConfig != null)
				{
					roleName = UEGlobal.GetHostPlayerName();
					// Difficulty 0 only gets a notice. Other difficulties get a box that hands the
					// dungeon id to CallbackReset, so the player can pay for a reset.
					if(dungeonConfig.difficulty == 0)
					{
						UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MESSAGEBOX_FAIL_DETAIL_MATCH_NORESET"),(dungeonConfig).name),DlgTipMan.MessageType.ERROR);
					}
					else
						UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,string.Format(UEGlobal.GetString("MESSAGEBOX_FAIL_DETAIL_MATCH"),(dungeonConfig).name),UEGlobal.GetString("TEAM_MATCH_FAIL"),CallbackReset,pR.tid);
				}
			}
			else
			{
				roleName = UEGlobal.GetPlayerName(p.err_role);
				if(string.IsNullOrEmpty(roleName))
				{
					if(UEGlobal.GetTeamMan() == null)
						return;
					UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id);
					if(team != null)
					{
						LANRAREL.Rpcdata.TeamMember member = team.GetMemberById(p.err_role);
						if( null != member)
							roleName = member.name.getString("UNICODE");
					}
				}
				UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"),roleName,UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode)),DlgTipMan.MessageType.ERROR);
			}
			// The chat line is added for both host and members, while the notice above appears
			// only for another member.
			UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"),roleName,UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode)),UENetDef.ChatChannel.TEAM,-1L);
		}
			break;
        case (int)NET_ERROR.GSERR_PLATFORM_NOCOND:
            PremiseNotEnough((uint)p.tid, p.err_role);
            break;
        case (int)NET_ERROR.GSERR_LOGICDUNGEON_NOT_IN_LINE:
            // Unlike the other cases, there is no team-data fallback; the name is prefixed
            // directly to the message.
            roleName=UEGlobal.GetPlayerName(p.err_role);
            UEGlobal.ShowNotify(roleName+UEGlobal.GetString("ROLE_NOT_IN_LINE"),DlgTipMan.MessageType.ERROR);
            break;
		default:
			roleName = string.Empty;
			if(p.err_role == p.roleid)
			{
				roleName = UEGlobal.GetHostPlayerName();
			}
			else
			{
				roleName = UEGlobal.GetPlayerName(p.err_role);
				if(string.IsNullOrEmpty(roleName))
				{
					if(UEGlobal.GetTeamMan() == null)
						return;
					UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id);
					if(team != null)
					{
						LANRAREL.Rpcdata.TeamMember member = team.GetMemberById(p.err_role);
						if( null != member)
							roleName = member.name.getString("UNICODE");
					}
				}
			}
			UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"),roleName,UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode)),DlgTipMan.MessageType.ERROR);
			UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"),roleName,UEGlobal.GetNetErrorMsg((NET_ERROR)p.retcode)),UENetDef.ChatChannel.TEAM,-1L);
			break;
		}
	}

	public void CallbackVital(DlgMsgBox.MB_BUTTON btn,object info1 = null,object info2 = null,object info3 = null)
	{
		if(btn == DlgMsgBox.MB_BUTTON.OK)
			UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>();
	}

	/// <summary>
	/// Reset flow for a dungeon the host cannot enter. tid arrives boxed as the int id passed by
	/// ReceiveError, so the unboxing cast must stay int.
	/// </summary>
	public void CallbackReset(DlgMsgBox.MB_BUTTON btn,object tid = null,object info2 = null,object info3 = null)
	{
		if(btn == DlgMsgBox.MB_BUTTON.OK)
		{
			int dungeonId = (int)tid;
			DYNAMIC_INSTANCE_CONFIG instancConfig = UEDataUtil.GetDungeonConfig((uint)dungeonId);
			UEDungeon dungeonMan = UEGlobal.GetDungeon();
			if(dungeonMan != null && instancConfig != null)
			{
				// Continues only when CheckDungeonReset allows it. The price is for the next
				// reset: after 2 resets at this difficulty, the price of reset number 3 is
				// requested.
				if(dungeonMan.CheckDungeonReset(dungeonId,true))
				{
					long cost = dungeonMan.GetResetPrice((UEDungeon.DUNGEON_GRADE)instancConfig.difficulty,dungeonMan.GetDifficultyResetTime(instancConfig.difficulty)+1);
                    // With the cash double-check switch on, the player confirms the shown cost
                    // first, and the id is boxed as uint so the callback's (uint) unboxing
                    // matches. Otherwise the reset request is sent at once.
                    if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
                    {
                        string info = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_DUNGEONRESET"), cost);
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, info, string.Empty, delegate(DlgMsgBox.MB_BUTTON whickBtn, object param1, object param2, object param3)
                        {
                            if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
                                UEC2SCmd.CmdResetInstanceTimes((uint)param1);
                            return;
                        }, ((uint)dungeonId));
                    }
                    else
                    {
                        UEC2SCmd.CmdResetInstanceTimes(((uint)dungeonId));
                    }
				}
			}
		}
	}
    /// <summary>
    /// Shows a notice only when the config names a premise item with id above 0 and its essence
    /// data exists. who is compared with the host id to choose between the self text and the member
    /// text.
    /// </summary>
    public void PremiseNotEnough(uint tid,long who)
    {
        DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig(tid);
        if(dungeonConfig!=null&&dungeonConfig.premise_item!=null)
        {
            if(dungeonConfig.premise_item.id>0)
            {
                DATA_TYPE dt;
                DATA_ESSENCE essence = UEGlobal.GetGame().DataMan.GetData((uint)dungeonConfig.premise_item.id, ID_SPACE.ID_SPACE_ESSENCE, out dt) as DATA_ESSENCE;
                if(essence!=null)
                {
                    if(who==UEGlobal.GetHostPlayerID())
                    {
                        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUNGEON_NOTENOUGH_PREMISE"), essence.name, dungeonConfig.premise_item.count), DlgTipMan.MessageType.ERROR);
                    }
                    else
                    {
                        string name = UEGlobal.GetPlayerName(who);
                        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUNGEON_MEMBER_NOTENOUGH_PREMISE"), name, essence.name, dungeonConfig.premise_item.count), DlgTipMan.MessageType.ERROR);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when any entry has the given client type, whatever its state.
    /// </summary>
    public bool IsHaveRegistType(ClientPlatformType clientType)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].type == clientType)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Like RegisterContain, but also requires the client type that RegisterRe assigned.
    /// </summary>
    public bool IsRegisteDungeon(int tid, ClientPlatformType type)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].type == type && RegisterInfoList[i].instanceId == tid && RegisterInfoList[i].state != TeamPlatform_STATE.UnRegister)
                return true;
        }
        return false;
    }

}
