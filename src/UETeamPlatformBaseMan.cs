/*
 * Keeps the client's view of matchmaking registrations for one platform and moves them through
 * UnRegister, Registered, MatchOk, Ready and AllReady. Requests go out through UEC2SDlv, and
 * server replies come back through the virtual reply handlers. Most paths that drop or revert a
 * registration go through DungeonCancel, which also picks the next MatchOkInfo. Tick expires
 * unanswered matches and paces a queue of commands onto the kill board dialog. Subclasses override
 * the handlers to add UI refreshes, and GetTeamPlatformManByType returns the global manager for a
 * platform type.
 */
using UnityEngine;
using System.Collections;
using LANRAREL;
using System.Collections.Generic;

public class UETeamPlatformBaseMan
{

    public enum TeamPlatform_STATE {UnRegister, Registered, MatchOk, Ready, AllReady }
    /// <summary>
    /// One entry per dungeon id; the three member lists are filled only once a match is found.
    /// </summary>
    public class RegisterInfo
    {
        public int instanceId;
        public int BeginTime;
        public ClientPlatformType type;
        public TeamPlatform_STATE state;

        /// <summary>
        /// MatchBeginTime holds UETimeUtil.GetMilliSecond at match time, and Tick compares TimeOut
        /// against the elapsed time in seconds.
        /// </summary>
        public uint MatchBeginTime;
        public float TimeOut;
        public long TeamId;
        public int PoolId;
        public sbyte RandomType;

        public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.PlatformMemberInfo> Memberlist= new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.PlatformMemberInfo>();
        public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.PlatformMemberInfo> Acceptlist=new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.PlatformMemberInfo>();
        public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.PlatformMemberInfo> Waitlist=new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.PlatformMemberInfo>();
       /// <summary>
       /// Empties the member lists but keeps the registration itself.
       /// </summary>
       public void ClearMatchInfo()
           {
               if (Memberlist != null)
                   Memberlist.Clear();
               if (Acceptlist != null)
                   Acceptlist.Clear();
               if (Waitlist != null)
                   Waitlist.Clear();
           }

    }
    /// <summary>
    /// Period given to mKillShowCounter, spacing kill board entries apart.
    /// </summary>
    public const int durationTime = 3000; 
    public List<RegisterInfo> RegisterInfoList = new List<RegisterInfo>();
    /// <summary>
    /// The registration the match dialog shows. DungeonCancel moves it to the next MatchOk entry or
    /// clears it.
    /// </summary>
    public RegisterInfo MatchOkInfo=null;

    /// <summary>
    /// Commands waiting for the kill board, one shown per counter period.
    /// </summary>
    protected Queue<UEGSCmd> mCellQueue;
    protected UECounter mKillShowCounter;

    private PlatformType mPlatformType;

    /// <summary>
    /// Client-side split of a registration. The team subclass tags entries as team, activity or
    /// random, and this class never sets it, so it stays at the default TEAM_INSTANCE.
    /// </summary>
    public enum ClientPlatformType
    {
        TEAM_INSTANCE,
        ACTIVITY_INSTANCE,
        RANDOM_INSTANCE,
        ARENA_INSTANCE,
        Battle_INSTANCE,
        CHAORS_WAR_INSTANCE,
    }
    public enum PlatformType
    {
        TEAM_INSTANCE,
        ARENA_INSTANCE,
        BATTLE_INSTANCE,
        CHAORS_WAR_INSTANCE,
    }
    public UETeamPlatformBaseMan(PlatformType type)
    {
        mCellQueue = new Queue<UEGSCmd>();
        mPlatformType = type;
        mKillShowCounter = new UECounter();
        mKillShowCounter.period = durationTime;
    }
    /// <summary>
    /// Also drops pending kill board entries; registrations leave here without going through
    /// DungeonCancel.
    /// </summary>
    public virtual void ClearAllInfo()
    {
        mCellQueue.Clear();
        RegisterInfoList.Clear();
        MatchOkInfo = null;
    }
    /// <summary>
    /// Sends the register request for this manager's platform; the local entry is created only when
    /// RegisterRe arrives.
    /// </summary>
    public virtual void DoRegister(int instanceId,int randomRegiste = 0)
    {
		UEC2SDlv.TeamPlatformRegister(instanceId,mPlatformType,randomRegiste);
    }

    /// <summary>
    /// Reuses the entry for p.tid when one exists, so each dungeon id appears at most once. A
    /// repeat reply resets BeginTime and returns the state to Registered without touching match
    /// data.
    /// </summary>
    public virtual void RegisterRe(PlatformRegister_Re p)
    {
        RegisterInfo Info = GetRegisterInfo(p.tid);
        if (Info == null)
        {
            Info = new RegisterInfo();
            RegisterInfoList.Add(Info);
        }
        Info.instanceId = p.tid;
        Info.BeginTime = UETimeUtil.GetTime();
        Info.state = TeamPlatform_STATE.Registered;
        Info.PoolId = p.pool_id;
        Info.RandomType = p.random_register;

    }

    public virtual void DoRegisterCancel(int InstanceInfo)
    {
        UEC2SDlv.TeamPlatformCancel(InstanceInfo, mPlatformType);
    }

    public virtual void RegisterCancelRe(PlatformCancel_Re re)
    {
        DungeonCancel(re.tid,false);
		DlgTeamWaiting waiting = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
		if (waiting != null && waiting.IsShow ())
			waiting.UpdateTeamInfo ();
    }

    /// <summary>
    /// A match for an unknown tid is logged and ignored. Otherwise the entry moves to MatchOk with
    /// the server's member list, timeout and waiting team id. Only the first concurrent match
    /// becomes MatchOkInfo, and the dialog opens only on the team platform.
    /// </summary>
    public virtual void MatchOKRe(PlatformTeamInvite teamInvite)
    {
        RegisterInfo Info = GetRegisterInfo(teamInvite.tid);
        if (Info == null)
        {
            BelraVex.UELogMan.LogError("ERRO team match ok,but can not find the regist info which match ok", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }
        Info.instanceId = teamInvite.tid;

        Info.Memberlist = teamInvite.member_list;
        
        Info.MatchBeginTime = UETimeUtil.GetMilliSecond();
        Info.TimeOut = teamInvite.timeout;
        Info.TeamId=teamInvite.wait_team_id;
        Info.state = TeamPlatform_STATE.MatchOk;
        Info.PoolId=teamInvite.pool_id;

		DlgTeamWaiting waiting = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
		if (waiting != null)
			waiting.UpdateTeamInfo ();
        if (MatchOkInfo == null)
        {
            MatchOkInfo = Info;
            if (mPlatformType == PlatformType.TEAM_INSTANCE)
                UEGlobal.GetUIMan().OpenDialog<DlgTeamMatch>();
        }
    }
    /// <summary>
    /// The answer is sent either way; declining also removes the local entry at once.
    /// </summary>
    public virtual void DoMatchEnter(bool isAgree,  int tid, long teamId,int poolId)
    {
        UEC2SDlv.TeamPlatformEnter(isAgree, tid, teamId, mPlatformType, poolId);

        if (!isAgree)
        {
            DungeonCancel(tid,false);
        }

    }
    /// <summary>
    /// accept_list and wait_list together must account for the matched member list. Example: 5
    /// members with 3 accepted and 2 waiting keeps the match. With 3 accepted and 1 waiting the
    /// total is 4, so a MatchOk or Ready entry drops back to Registered and its lists are cleared.
    /// </summary>
    public virtual void MemberStatusRe(PlatformTeamInviteStatusNotify notify)
    {
        RegisterInfo info = GetRegisterInfo(notify.tid);
        if (info == null)
        {
            BelraVex.UELogMan.LogError("MemberStatusRe: can not find registerinfo", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }
         info.Acceptlist = notify.accept_list;
         info.Waitlist = notify.wait_list;
         info.PoolId=notify.pool_id;

         int membernum = info.Acceptlist.Count + info.Waitlist.Count;

        if (info.Memberlist==null||info.Memberlist.Count==0||membernum==0||membernum!=info.Memberlist.Count)
         {
             if (info.state == TeamPlatform_STATE.MatchOk||info.state==TeamPlatform_STATE.Ready)
             {
                 info.state = TeamPlatform_STATE.Registered;
                 DungeonCancel(info.instanceId,true);
             }
             info.ClearMatchInfo();
         }
        else
        {
            // The state changes only when the host is among the accepted: AllReady if everyone
            // accepted (5 of 5), otherwise Ready (3 of 5).
            if (info.Acceptlist != null)
            {
                for (int i=0;i<info.Acceptlist.Count;i++)
                {
                    LANRAREL.Rpcdata.PlatformMemberInfo member = info.Acceptlist[i] as LANRAREL.Rpcdata.PlatformMemberInfo;
                    if (member != null && member.roleid == UEGlobal.GetHostPlayerID())
                    {
                        if(info.Acceptlist.Count==membernum)
                            info.state = TeamPlatform_STATE.AllReady;
                        else
                            info.state = TeamPlatform_STATE.Ready;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Any rejection removes the registration entirely.
    /// </summary>
    public virtual void MemberRejectRe(PlatformTeamInviteRejectNotify notify)
    {
        RegisterInfo info = GetRegisterInfo(notify.tid);
        if (info == null)
        {
            BelraVex.UELogMan.LogError("MemberRejectRe: can not find registerinfo", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }
        info.PoolId = notify.pool_id;
        DungeonCancel(notify.tid,false);
    }

    /// <summary>
    /// The command is queued only when canAddIn is true.
    /// </summary>
    public virtual void AddInfo(UEGSCmd warInfo, bool canAddIn)
    {
        if (mCellQueue != null && mKillShowCounter != null && canAddIn)
        {
            mCellQueue.Enqueue(warInfo);
        }
    }

    /// <summary>
    /// Per-frame update. Example: matched at 10000 ms and now at 25500 ms gives 15.5 s, so a 15 s
    /// TimeOut expires the entry and removes it.
    /// </summary>
    public virtual void Tick(uint delTime)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].state == TeamPlatform_STATE.MatchOk)
            {
                float time = (UETimeUtil.GetMilliSecond() - RegisterInfoList[i].MatchBeginTime) / 1000.0f;
                if (time > RegisterInfoList[i].TimeOut)
                {
                    RegisterInfoList[i].state = TeamPlatform_STATE.UnRegister;
                    DungeonCancel(RegisterInfoList[i].instanceId,false);
                }
            }
        }
        // Each time IncCounter returns true, the counter restarts and one queued command is shown;
        // if the dialog cannot be opened, the command stays queued.
        if (mCellQueue != null && mCellQueue.Count > 0 && mKillShowCounter != null)
        {
            if (mKillShowCounter.IncCounter(delTime))
            {
                mKillShowCounter.Reset();    
                DlgChaosBattleKill killBoard = UEGlobal.GetUIMan().OpenDialog<DlgChaosBattleKill>();
                if (killBoard != null)
                {
                    UEGSCmd tempCell = mCellQueue.Dequeue();
                    killBoard.Refresh(tempCell);
                }
            }
        }

    }

    /// <summary>
    /// Removes only the first entry with this id, which is enough because RegisterRe keeps ids
    /// unique.
    /// </summary>
    protected virtual void RemoveRegisterInstace(int tid)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].instanceId == tid)
            {
                RegisterInfoList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Entries marked UnRegister do not count.
    /// </summary>
    public virtual bool RegisterContain(int tid)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].instanceId == tid && RegisterInfoList[i].state != TeamPlatform_STATE.UnRegister)
                return true;
        }
        return false;
    }
    public virtual void ReceiveError(PlatformRegister_Re p)
    {
    }
    /// <summary>
    /// Returns the first entry with this id, or null.
    /// </summary>
    protected virtual RegisterInfo GetRegisterInfo(int tid)
    {
        
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].instanceId == tid)
            {
                return RegisterInfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// isRegist true reverts the entry to Registered and keeps it for a later match; false marks it
    /// UnRegister and removes it. Afterwards, if MatchOkInfo is in the Registered or UnRegister
    /// state, it moves to the first remaining MatchOk entry or becomes null.
    /// </summary>
    protected virtual void DungeonCancel(int tid ,bool isRegist)
    {
        RegisterInfo Info = GetRegisterInfo(tid);
        if (Info == null)
            return;
        if (isRegist)
        {
            Info.state = TeamPlatform_STATE.Registered;
        }
        else
        {
            Info.state = TeamPlatform_STATE.UnRegister;
            RemoveRegisterInstace(tid);
        }

        if (MatchOkInfo != null)
        {
            if (MatchOkInfo.state == TeamPlatform_STATE.Registered || MatchOkInfo.state == TeamPlatform_STATE.UnRegister)
            {
                MatchOkInfo = null;
                for (int i = 0; i < RegisterInfoList.Count; i++)
                {
                    if (RegisterInfoList[i].state == TeamPlatform_STATE.MatchOk)
                    {
                        MatchOkInfo = RegisterInfoList[i];
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Values outside the four listed types return null.
    /// </summary>
    public static UETeamPlatformBaseMan GetTeamPlatformManByType(PlatformType type)
    {
        if (type == PlatformType.ARENA_INSTANCE)
            return UEGlobal.GetArenaMan();
        else if (type == PlatformType.TEAM_INSTANCE)
            return UEGlobal.GetTeamDungeonMan();
        else if (type == PlatformType.BATTLE_INSTANCE)
            return UEGlobal.GetBattleMan();
        else if (type == PlatformType.CHAORS_WAR_INSTANCE)
            return UEGlobal.GetChaorsWarMan();
        else
            return null;
    }
    /// <summary>
    /// Also true for an empty list.
    /// </summary>
    public bool IsAllUnRegister()
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].state != TeamPlatform_STATE.UnRegister)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Counts only entries still waiting for a match, not matched or ready ones.
    /// </summary>
    public bool HaveRegisteredStateInstance()
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].state == TeamPlatform_STATE.Registered)
                return true;
        }
        return false;
    }
}
