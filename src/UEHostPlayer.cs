/*
 * Drives the locally controlled player character: it builds its own movement, state machine, skill
 * and QTE helpers, loads its model and marker effects, and reacts to frames, input messages and
 * server commands. Init runs the one-time InitFirst until it has succeeded once and runs InitReset
 * on every call. Tick does nothing until the entity model is loaded; it then advances movement,
 * target checks, the state machine, gathering, fight timers and markers in a fixed order. Input
 * arrives through ProcessMessage, and target choice funnels into UCSelectTarget, which changes
 * local selection through SetSelTarget only when UEC2SCmd.CmdSelectTarget returns true. Several
 * UECounter fields throttle repeated hints or expire remembered IDs, and mLstTabSelTarget holds
 * the tab-cycling history that the auto-select helpers share.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LANRAREL;
using BelraVex;

public class UEHostPlayer : UEPlayer
{
    /// <summary>
    /// Becomes true in OnAllDataReady; until then every InitReset call requests the full data set
    /// again with UEC2SCmd.CmdGetAllData.
    /// </summary>
    protected bool mAllDataReady;
    /// <summary>
    /// History of recently tab-selected target IDs, capped at four entries by OnMsgHstAutoSelect.
    /// GetTabSelNPC and GetTabSelPlayer skip any ID in it, and when they find nothing new the
    /// auto-select cycles through it instead.
    /// </summary>
    protected List<long> mLstTabSelTarget;
    /// <summary>
    /// While true, OnMsgHstPushMove drops joystick input. SetTransporting restarts transportingCnt,
    /// and Tick clears this flag once that counter fills, so a transport that is never ended ends
    /// by itself after the 5000 period.
    /// </summary>
    private bool IsTransporting;
    private UEService mNpcService;
    /// <summary>
    /// Set by UCSelectTarget and cleared to 0 by SetSelTarget and UNSelectTarget; read back through
    /// GetUCSelTarget.
    /// </summary>
    private long mUCSelTargetID;
    /// <summary>
    /// Requested visibility and position of the navigation mark, kept apart from the mark object so
    /// that OnNavMarkLoaded can apply them when the object appears after SetNavMarkShow was called.
    /// </summary>
    private bool mIsShowNavMark;
    private Vector3 mPosNavMark;
    private CHARACTER_CLASS_CONFIG mCharacterClassConf;
    /// <summary>
    /// Wall-hit effect created once in InitFirst, shown and placed by PlayMeetWallEffect, updated
    /// in Tick only after it has loaded, and destroyed in Release.
    /// </summary>
    private UEEffect mMeetWallEffect;
    /// <summary>
    /// Cleared on an instance change in OnJumpToInst and set only when PlayEnterWorldEffect finds a
    /// loaded actor, so OnEnterWorld and OnPlayerModelLoaded both retry the effect until it has
    /// played once for that arrival.
    /// </summary>
    private bool isPlayedEnterWorldEffect;
    /// <summary>
    /// Head sprite shown while the robot runs; TickPateText adds it once and deletes it when the
    /// robot stops, using null to mean not shown.
    /// </summary>
    private UISprite mRobotSp;
    protected bool mPrepareFighting;
    /// <summary>
    /// Together with mCurGatherHint this throttles gather-check hints: the same code is shown again
    /// only after the 10000 period has run out, while a different code shows at once.
    /// </summary>
    private UECounter mCntGatherHint;
    private uint mCurGatherHint;
    /// <summary>
    /// Same throttling scheme as the gather hint, applied to team dungeon errors in
    /// HandleTeamDungeonError.
    /// </summary>
    private UECounter mCntTeamDungeonNotify;
    private NET_ERROR mCurNotifyError;
    /// <summary>
    /// PK mask set by SetPkMask; IsEnemyElsePlayer tests its PVPMASK_TEAM, PVPMASK_WHITE and
    /// PVPMASK_RED bits.
    /// </summary>
    private sbyte mPkMask;
    public int skillToCast;
    /// <summary>
    /// Raised by OnMsgHstPushMove; Tick uses it to detect the first tick after joystick input
    /// stops.
    /// </summary>
    private bool isHostInputing;
    /// <summary>
    /// Player ID waiting to be selected as soon as its object exists; Tick selects and clears it,
    /// or clears it once invisibleTargetRecordCnt fills 5000 after the last SetInvisibleTarget.
    /// </summary>
    public long invisibleTargetRecord;
    private UECounter invisibleTargetRecordCnt;
    /// <summary>
    /// Last attacker recorded by OnCmd_ObjectBeAttacked for the COUNTER_ATTACK strategy in
    /// OnMsgHstAutoSelect; Tick forgets it once latestAttackerCnt fills 5000 after the last
    /// SetLatestAttacker.
    /// </summary>
    private long latestAttacker;
    private UECounter latestAttackerCnt;
    /// <summary>
    /// Scratch lists reused by GetTabSelLeagueWarPlayer; both are cleared at the start of each
    /// call, so their contents are meaningful only during that call.
    /// </summary>
    private List<UEElsePlayer> leagueWarPlayers = new List<UEElsePlayer>();
    private List<UEElsePlayer> otherPlayers = new List<UEElsePlayer>();

    /// <summary>
    /// Builds the host-only helpers and gives every counter its period. CntPrepareFighting and
    /// CntOutOfFighting are additionally paused, so the prepare-fight phase cannot time out until
    /// they run. Revive_Times and Revive_Delay start at -1, which ShowRevive treats as unknown.
    /// </summary>
    public UEHostPlayer(UEPlayerMan manager) : base(manager)
    {
        mNpcService = new UEService();
        MoveInfo = new UEMoveInfo();
        MoveCtrl = new UEHostMove(this);
        FSM = new UEHostFSM(this);
        ExtProp = new UEHostDef.HostProp();
        skillHandeler = new UEHostSkillHandler(this);
        ClassID = OBJECT_CLASS.OCID_HOSTPLAYER;
        MoveCD = new HostMoveCD();
        mTargetArrow = null;
        mTargetSelectEffect = null;
        mNavMark = null;
        mIsShowNavMark = false;
        InQTEState = false;
        QTEMan = new UEHostQTEMan();
        mLstTabSelTarget = new List<long>();
        noticeArrowMan = new UEHostNoticeArrowMan();

        DistToHost = 0f;
        DistToHostH = 0f;
        isPlayedEnterWorldEffect = false;

        Revive_Times = -1;
        Revive_Delay = -1;
        IsTransporting = false;
        transportingCnt = new UECounter();
        transportingCnt.period = 5000;
        transportingCnt.Reset(false);
        FatigueCnt = new UECounter();
        FatigueCnt.period = 5000;
        FatigueCnt.Reset(false);
        ResetSanctuary();
        mFirstInited = false;
        CntPrepareFighting = new UECounter();
        CntPrepareFighting.period = 10000;
        CntPrepareFighting.Reset(false);
        CntPrepareFighting.pause = true;
        CntOutOfFighting.period = 10000;
        CntOutOfFighting.Reset(false);
        CntOutOfFighting.pause = true;
        mCntGatherHint = new UECounter();
        mCntGatherHint.period = 10000;
        mCntGatherHint.Reset(false);
        mCntTeamDungeonNotify = new UECounter();
        mCntTeamDungeonNotify.period = 10000;
        mCntTeamDungeonNotify.Reset(false);
        invisibleTargetRecordCnt = new UECounter();
        invisibleTargetRecordCnt.period = 5000;
        invisibleTargetRecordCnt.Reset(false);
        latestAttackerCnt = new UECounter();
        latestAttackerCnt.period = 5000;
        latestAttackerCnt.Reset(false);
    }
    public UEMoveInfo MoveInfo {get;set;}
    public UEHostMove MoveCtrl {get;set;}
    public UEHostFSM FSM {get;set;}
    public UEHostDef.HostProp ExtProp {get;set;}
    public UEHostSkillHandler skillHandeler {get;set;}
    /// <summary>
    /// OR of the enemy_factions entries for every faction bit set in CampMask, rebuilt by
    /// SetCampMask. IsEnemyNPC, IsNpcCanAutoSelect and the arena camp rule in IsEnemyElsePlayer
    /// test overlap with it.
    /// </summary>
    public uint EnemyCampMask {get;set;}
    public HostMoveCD MoveCD {get;set;}
    public UEHostQTEMan QTEMan {get; private set;}
    public UEHostNoticeArrowMan noticeArrowMan { get; private set; }
    /// <summary>
    /// Index of the next bezier sample to report during a path move; StartPathMove resets it,
    /// CorrectPathMove repositions it and CheckPathMove advances it.
    /// </summary>
    public int PathMoveSampleIndex {get;set;}
    public bool InQTEState {get;set;}
    /// <summary>
    /// Restarted by SetTransporting; Tick advances it only while IsTransporting is true.
    /// </summary>
    public UECounter transportingCnt {get; private set;}
    public long BreakBossID {get;set;}
    public long IdKiller { get; set; }
    public int Fatigue { get; set; }
    public int FatigueClearTimes { get; set; }
    public UECounter FatigueCnt { get; private set; }
    /// <summary>
    /// -1 until set; ShowRevive passes both values to the revive dialog only when both are
    /// non-negative.
    /// </summary>
    public int Revive_Times { get; set; }
    public int Revive_Delay { get; set; }
    public bool AutoMountTraceTask { get; set; }
    public bool PrepareFighting { get; set; }
    public UECounter CntPrepareFighting { get; set; }
    public int MaxActiveEffectLvl { get; protected set; }
    public int MaxEffectLvl { get; protected set; }
    public int PlayerLevelBeginDungeon { get; set; }
    /// <summary>
    /// Set true at the end of a successful InitFirst; Init checks it so the one-time setup runs
    /// again only if the earlier attempt failed.
    /// </summary>
    public bool mFirstInited { get; private set; }
    /// <summary>
    /// Created by the asset callbacks after OnPlayerModelLoaded requests the assets; null until
    /// then, so the code using these objects here checks for null first.
    /// </summary>
    public UETargetArrow mTargetArrow { get; private set; }
    public UETargetSelectEffect mTargetSelectEffect { get; private set; }
    public GameObject mNavMark { get; private set; }

	/// <summary>
	/// Copies the server's self info into the player, runs the one-time InitFirst if it has not yet
	/// succeeded, then InitReset, and finally refreshes the fight-power cool-down. Returns false
	/// when either stage fails; the fields copied above stay assigned in that case.
	/// </summary>
	public bool Init(UEGSS2CSelfInfo info)
	{
        CID = info.cid;
        Level = info.level;
        PKLevel = info.pkLevel;
        Profession = info.prof;
        Branch = info.branch;
        Flowers = info.flowers;
        HelpSacrificeTime = info.help_sacrifice_time;
        States = info.infoState.state;
        TouchRadius =  0.3f;
        ExtProp.exp = info.exp;
        SpouseId = info.spouseId;
        MarriageState = (UEPlayerDef.MARRIAGE_STATE)info.marry_status;
        // The short-circuit skips InitFirst once it has succeeded. Because InitFirst sets
        // mFirstInited only at its end, a missing class config or failed resource load lets the
        // next Init try the whole setup again.
        if (!mFirstInited && !InitFirst(info))
        {
            UELogMan.LogError("host init first error!", LoggerFile.LF_DEFAULT);
            return false;
        }
		if(!InitReset(info))
		{
			return false;
		}

        UEFightPowerMan fightpower_man = UEGlobal.GetFightPowerMan();
        if (null != fightpower_man)
        {
            fightpower_man.SetCoolDownFightPower();
        }

        return true;
	}

    /// <summary>
    /// One-time setup: skin, shortcut manager, profession config and QTE data, model resources, the
    /// wall-hit effect, then a burst of server requests. Returns false without setting mFirstInited
    /// when the profession has no class config or the model fails to load, so the earlier steps may
    /// repeat on the next attempt.
    /// </summary>
    private bool InitFirst(UEGSS2CSelfInfo info)
    {
        SetNewSkin(info.skinId);
        UEShortcutMan.Get().Init();
        // Profession was copied from the self info in Init just before this call, so the config
        // matches the current character.
        mCharacterClassConf = UEDataUtil.GetCharacterClassConfig(Profession);
        if (mCharacterClassConf == null)
            return false;
        QTEMan.Init(mCharacterClassConf);
        if (!LoadResources())
        {
            return false;
        }

        // The guard keeps a repeated InitFirst, after an earlier failure, from creating a second
        // wall-hit effect.
        if (mMeetWallEffect == null)
        {
            mMeetWallEffect = new UEEffect();
            mMeetWallEffect.PathName = "Effect&Program&Prefabs&PengQiang";
            // Loaded without waiting and kept hidden; PlayMeetWallEffect ignores calls until
            // IsLoaded reports true.
            mMeetWallEffect.LoadType = UEENTITY_LOAD_TYPE.NO_WAITING;
            mMeetWallEffect.Visible = false;
            mMeetWallEffect.Load();
        }

        // None of these requests waits for a reply here; they only start the exchanges.
        UEC2SDlv.QueryNewNotify();
        UEC2SDlv.GetMailAndFriendData();
        UEC2SDlv.LoadGameConfig();
        UEC2SDlv.GetBlackList();
        UEC2SDlv.GetEnemyInfo(CID);
        UEC2SDlv.GetChargeAwardInfo();
        UEC2SDlv.GetAllMapOwnerLeagueID();
        UEChatMan.RequestRankFlowerTopData();
        UEC2SDlv.GetLeagueActivity(UELeagueActivityMan.LeagueActivityType.Boss);
        // The mail list is requested only when the mail manager exists and the client is not on
        // the central server.
        if (UEGlobal.GetMailMan() != null && !UEGlobal.IsServerCentral())
        {
            UEGlobal.GetMailMan().RequestMailList();
        }
        UEC2SDlv.GetLeagueActivityConfig();
        UEC2SCmd.GetSacrificeData();
        mFirstInited = true;

        // An open loading dialog is closed with a one-second delay once first-time setup has
        // succeeded.
        DlgLoading dlg_loading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
        if (dlg_loading != null && dlg_loading.IsShow())
        {
            dlg_loading.DelayClose(1f);
        }

        return true;
    }

    /// <summary>
    /// Per-entry setup run on every Init: team, camp, ground-snapped position and direction,
    /// state-machine state, shape, servant, follower, wing and league are rebuilt from the self
    /// info. Its only return is true.
    /// </summary>
    private bool InitReset(UEGSS2CSelfInfo info)
    {
        // Repeated on every Init until OnAllDataReady sets mAllDataReady.
        if (!mAllDataReady)
        {
            UEC2SCmd.CmdGetAllData(true, true, true);
        }

        if(UEGlobal.GetTeamMan() != null)
        {
            Team = UEGlobal.GetTeamMan().GetTeamByPlayId(CID);
        }
        UpdateHeadTeamFlag();

        CampMask = info.faction;
        BattleCamp = UENetDef.BATTLE_CAMP.NONE;
        // With state bit 1024 the camp is INVADER; otherwise bit 2048 gives DEFENDER; with neither
        // it stays NONE, and bit 1024 wins when both are set.
        if (DoHaveState(1024ul))
            BattleCamp = UENetDef.BATTLE_CAMP.INVADER;
        else if (DoHaveState(2048ul))
            BattleCamp = UENetDef.BATTLE_CAMP.DEFENDER;

        // The player box is raised by its half height plus twice the step height and traced
        // straight down; on a hit the feet go to the hit centre minus the half height. Example:
        // server y 10, extents.y 0.9 and StepHeight 0.5 start the trace at 11.9; a hit centre at
        // 10.9 puts the feet at 10.0. On a miss the server height is kept and the ground normal
        // resets to up.
        Vector3 pos = info.pos;
        pos.y += PlayerAABB.Extents.y + MoveCD.StepHeight * 2f;
        Vector3 trace_dest = pos;
        Vector3 normal = Vector3.up;
        if (UECollision.VertAABBTrace(pos, PlayerAABB.Extents, ref trace_dest, ref normal))
        {
            pos.y = trace_dest.y - PlayerAABB.Extents.y;
            ResetGroundNormal(normal);
        }
        else
        {
            ResetGroundNormal(Vector3.up);
        }
        Vector3 dir = UEMathUtil.DecompressDirH(info.dir);
        SetPos(pos);
        SetDir(dir);
        // MoveCtrl receives the untraced server position, while SetPos above used the traced one.
        MoveCtrl.OnHostTransport(info.pos, dir);
        // MoveCD is re-centred on the player box with zero velocities and speed, then one 0.2
        // second ground move settles it onto the floor before any input is processed.
        MoveCD.Center = PlayerAABB.Center;
        MoveCD.Extents = PlayerAABB.Extents;
        MoveCD.ClipVel = Vector3.zero;
        MoveCD.ActualVel = Vector3.zero;
        MoveCD.ResetCDInfo();
        MoveCD.Speed = 0f;
        MoveCD.TimeSec = 0.2f;
        UECollision.HostGroundMove(MoveCD);

        // A dead host enters the dead state with corpse set, unlike Killed which clears it, and
        // gets the dead screen effect. A living host with no state yet starts standing, one
        // already standing replays its stand action, and any other current state is left alone.
        if (IsDead())
        {
            FSM.GetEventParam().corpse = true;
            FSM.ChangeCurState(STATE_ID.STATE_DEAD, EVENT_ID.EVENT_DEAD);
            UEImageEffect imageeffect = UEGlobal.GetCurImageEffect();
            if (imageeffect != null)
            {
                imageeffect.SetDeadEffect(true, 0);
            }
        }
        else if(FSM.curState == null)
        {
            FSM.ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
        }
        else
        {
            UEHostStateStand stand_state = FSM.GetCurStateAs_Stand();
            if (stand_state != null)
            {
                PlayStandAction(false, false);
            }
        }
        UEGlobal.GetGameRun().PostMessage(UEMsgType.MSG_CAM_QUICKRECOVER, 0, 1, 0, 0, 0);

        DlgElementPowerShow element_power_dlg = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
        if (element_power_dlg != null)
        {
            element_power_dlg.InitResData(Profession, Branch);
        }

        noticeArrowMan.Init(this);

        InQTEState = false;

        // Shape, servant, follower and wing each follow one state bit: with the bit set the ID
        // comes from infoState, otherwise 0 clears it.
        if (DoHaveState((ulong)LANRAREL.StateTypes.STATE_CHANGE_SHAPE))   //处于变身状态就不需要显示光效
        {
            ChangeShape(info.infoState.idChanged);
        }
        else
        {
            ChangeShape(0);
        }

        if (DoHaveState(274877906944ul))
        {
            SetServant(info.infoState.servantId);
        }
        else
        {
            SetServant(0);
        }

        if (DoHaveState(16384ul))
        {
            SetFollowing(info.infoState.followingId);
        }
        else
        {
            SetFollowing(0);
        }

        if (DoHaveState(8192ul))
        {

        }
        if (DoHaveState(16777216ul))
        {
            // SetWing receives ChangedShapeConf, so ChangeShape above must run first for the wing
            // to see the current shape.
            SetWing((uint)info.infoState.wingId, ChangedShapeConf);
        }
        else
        {
            SetWing(0, ChangedShapeConf);
        }

        LeagueCaste = (LEAGUE_CASTES)info.infoState.caste;
        // A league is applied only when the ID is non-zero and the league manager knows it. A
        // non-zero ID the manager does not know leaves the current league untouched, while ID 0
        // clears it.
        if (info.infoState.idLeague != 0 && UEGlobal.GetHostUser() != null)
        {
            UELeague league = UEGlobal.GetHostUser().LeagueMan.GetLeague(info.infoState.idLeague);
            if (league != null)
            {
                SetLeague(league);
                // 请求自己的帮派信息
                if (UEGlobal.GetLeagueMan() != null)
                    UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
            }
        }
        else
        {
            SetLeague(null);
        }

        return true;
    }

    /// <summary>
    /// Opens the revive dialog for a dead host, naming the killer by looking up IdKiller first
    /// among NPCs and then among players; the name stays empty when neither knows the ID. Arena
    /// 3v3, PVP and chaos-war instances return before anything is shown.
    /// </summary>
    public void ShowRevive()
    {
        // 角斗场的特殊处理
        if (UEPlayerUtil.IsHostInInstance() && UEGlobal.GetDungeon() != null
            && (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3
            || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.PVP
            || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR))
        {
            return;
        }
        if (IsDead())
        {
            string namekiller = string.Empty;
            if (UEGlobal.GetNPCMan().GetNPC(IdKiller) != null)
            {
                namekiller = UEGlobal.GetNPCMan().GetNPC(IdKiller).Name;
            }
            else if (UEGlobal.GetPlayerMan().GetPlayer(IdKiller) != null)
            {
                namekiller = UEGlobal.GetPlayerMan().GetPlayer(IdKiller).Name;
            }
            DlgRevive revive = UEGlobal.GetUIMan().OpenDialog<DlgRevive>(false);
            if (revive != null)
            {
                revive.SetName(namekiller);
                if (Revive_Times >= 0 && Revive_Delay >= 0)
                {
                    revive.SetTimes(Revive_Times, Revive_Delay);
                }
            }
        }
    }

    /// <summary>
    /// Tears down what this class created before calling base.Release: the wall effect (only while
    /// a scene exists), the arrow and selection objects, the asset callbacks registered in
    /// OnPlayerModelLoaded, the notice arrows and the screen image effects.
    /// </summary>
    public override void Release()
    {
        if (BelraVexRoot.Scene != null && mMeetWallEffect != null)
        {
            mMeetWallEffect.Destroy();
            mMeetWallEffect = null;
        }

        if (mTargetArrow != null)
        {
            UEMonoTools.Destroy(mTargetArrow.gameObject);
        }

        if (mTargetSelectEffect != null)
        {
            UEMonoTools.Destroy(mTargetSelectEffect.gameObject);
        }

        // Unregisters the same path and callback pairs that OnPlayerModelLoaded passed to
        // GetAsset, then releases the arrow asset.
        if (BelraVexRoot.ResMgr != null)
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback("Effect&Program&Prefabs&ZhiXiangBiao", OnTargetArrowLoaded);
            BelraVexRoot.ResMgr.ReleaseAssetCallback("Effect&Program&Prefabs&ZhiXiangBiao_enter", OnTargetSelectEffectLoaded);
            BelraVexRoot.ResMgr.ReleaseAsset("Effect&Program&Prefabs&ZhiXiangBiao");
        }
        if (noticeArrowMan != null)
        {
            noticeArrowMan.Release();
        }
        UEImageEffect imageeffect = UEGlobal.GetCurImageEffect();
        if (imageeffect != null)
        {
            imageeffect.ResetAllEffect();
        }
        base.Release();
    }

    /// <summary>
    /// Called once the full data set has arrived: it stops InitReset from re-requesting it, starts
    /// the chat cool-down, and switches off the skill guide hint when UnlockSkills returns true.
    /// </summary>
    public void OnAllDataReady()
    {
        mAllDataReady = true;
        if(UEGlobal.GetChatMan() != null)
        {
            UEGlobal.GetChatMan().BeginChatCD(true);
        }

        UESkillRuneMan skill_rune_man = UEGlobal.GetSkillRuneMan();
        if (skill_rune_man != null)
        {
            if (skill_rune_man.UnlockSkills()) //可解锁技能
            {
                // 不显示助我一臂之力情景
                UEGlobal.GetHelpHintMan().CanGuideSkill = false;
            }
        }
    }

    /// <summary>
    /// Reads gender, rename time and name from the selected role, loads the player model and shows
    /// the main dialog. A RenameTime of 0 leaves Name empty instead of decoding the role name.
    /// Returns false only when LoadPlayerModel fails.
    /// </summary>
    private bool LoadResources()
    {
        LANRAREL.Rpcdata.NetRoleInfo roleinfo = UEGlobal.GetGameRun().SelRoleInfo;

        Gender = roleinfo.gender;
        RenameTime = roleinfo.rename_time;
        if (RenameTime == 0)
        {
            Name = string.Empty;
        }
        else
        {
            Name = roleinfo.name.getString("UNICODE");
        }

        if (!LoadPlayerModel())
        {
            return false;
        }

        DlgMain dlgmainui = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (null != dlgmainui)
        {
            dlgmainui.OnShow();
        }

        return true;
    }

    /// <summary>
    /// Everything after the base call applies only to the main entity with a live GameObject. It
    /// preloads effects, starts async loads of the target arrow and selection effect (handled by
    /// OnTargetArrowLoaded and OnTargetSelectEffectLoaded), refreshes equipment skins and the state
    /// machine, and names the object "HostPlayer_&lt;CID&gt;_&lt;Name&gt;", for example
    /// "HostPlayer_1001_" when Name is empty because RenameTime was 0.
    /// </summary>
    protected override void OnPlayerModelLoaded(UEEntityMessageParam param)
    {
        base.OnPlayerModelLoaded(param);
        if (param.LoadType != UEMODEL_TYPE.ENTITY)
            return;
        if (PlayerEntity == null)
            return;
        if(PlayerEntity.GameObject == null)
            return;

        // 预加载资源
        UEPreCacheMan.PreLoadHostPlayerEffect();
        BelraVexRoot.ResMgr.GetAsset("Effect&Program&Prefabs&ZhiXiangBiao", OnTargetArrowLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
        BelraVexRoot.ResMgr.GetAsset("Effect&Program&Prefabs&ZhiXiangBiao_enter", OnTargetSelectEffectLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);

        DlgHintCover.ResLoading();
        QTEMan.InitQTEEffectRes();
        UELogMan.LogMsg("On Host Player Model Loaded!", LoggerFile.LF_DEFAULT);

        UpdateEquipSkins(ServerEffectLvl);

        FSM.OnModelLoaded();

        ObjTransform.gameObject.name = "HostPlayer_" + CID + "_" + Name;

        // OnEnterWorld skips the effect while the actor is not loaded, leaving the flag false;
        // this retries it now that the model exists.
        if (!isPlayedEnterWorldEffect)
        {
            PlayEnterWorldEffect ();
        }
    }

    protected override void OnMountModelLoaded(UEEntityMessageParam param)
    {
        base.OnMountModelLoaded(param);
        AutoMountTraceTask = false;
    }

    public void SetUCSelTarget(long id)
    {
        mUCSelTargetID = id;

    }

    public long GetUCSelTarget()
    {
        return mUCSelTargetID;
    }

    /// <summary>
    /// Each of these four predicates tests one fixed bit of the object state through DoHaveState;
    /// CanDo combines them to block actions.
    /// </summary>
    public bool IsIdle()
    {
        return DoHaveState(2147483648ul);
    }

    public bool IsSilent()
    {
        return DoHaveState(536870912ul);
    }

    public bool IsRoot()
    {
        return DoHaveState(268435456ul);
    }

    public bool IsMeleeDisabled()
    {
        return DoHaveState(1073741824ul);
    }

    /// <summary>
    /// Stores the mask and rebuilds EnemyCampMask by OR-ing enemy_factions[i] for each set bit i of
    /// CampMask. Example: a mask with bits 0 and 2 gives enemy_factions[0] | enemy_factions[2].
    /// Without the faction config EnemyCampMask stays 0, so IsEnemyNPC and NPC auto-selection
    /// reject every NPC.
    /// </summary>
    protected override void SetCampMask(uint mask)
    {
        mCampMask = mask;
        EnemyCampMask = 0;
        // 根据阵营定义可攻击目标阵营
        ENEMY_FACTION_CONFIG enemyconfig = UEDataUtil.GetEnemyFactionConfig();
        if (null == enemyconfig)
            return;
        for (int i = 0; i < 32; ++i)
        {
            if ((CampMask & (1 << i)) > 0)
            {
                EnemyCampMask |= enemyconfig.enemy_factions[i];
            }
        }
    }

    /// <summary>
    /// Notifies the old target with OnUnSelected, clears both the base selection and
    /// mUCSelTargetID, then selects the new object. An ID that resolves to no object, or to a dead
    /// NPC, leaves nothing selected; a dead NPC also triggers UNSelectTarget. Selecting a boss
    /// monster calls AutoSetGameCamForFight on the game camera.
    /// </summary>
    public override void SetSelTarget(long id)
    {
        UEObject tar = UEGlobal.GetObject(GetSelTarget());
        if (tar != null)
        {
            tar.OnUnSelected();
        }

        base.SetSelTarget(0);
        SetUCSelTarget(0);

        tar = UEGlobal.GetObject(id);
        if (tar != null)
        {
            if (UENetDef.IsNPCID(id))
            {
                if(tar.IsDead())
                {
                    UNSelectTarget ();
                    return;
                }
                UENPC npc = UEGlobal.GetNPC(id);
                if (npc != null && npc.IsMonster() && npc.IsBoss())
                {
                    UEGameCamCtrl camctrl = UEGlobal.GetGameRun().CamCtrlMan.GetCurCtrlAsGame();
                    if (camctrl != null)
                    {
                        camctrl.AutoSetGameCamForFight();
                    }
                }
            }
            base.SetSelTarget(id);
            tar.OnSelected();
            SetTargetBuffShow(true);
        }
    }

    /// <summary>
    /// Showing makes the target buff dialog visible with cleared buff info; hiding only clears the
    /// info and leaves the dialog's visibility as it was.
    /// </summary>
    protected void SetTargetBuffShow(bool show)
    {
        DlgElsePlayerBuff targetbuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
        if (targetbuff != null)
        {
            if (show)
            {
                targetbuff.SetShow(show);
                targetbuff.SetBuffInfo(null);
            }
            else
            {
                targetbuff.SetBuffInfo(null);
            }
        }
    }
    /// <summary>
    /// Per-frame update that returns at once until the main entity model is loaded. Movement runs
    /// first, then the target check, the state machine and NPC services. The joystick fields in
    /// MoveInfo are cleared after base.Tick, so OnMsgHstPushMove must supply input again before
    /// every tick. The tail advances the expiry counters for transport, hints, the pending
    /// invisible target and the latest attacker.
    /// </summary>
    public override void Tick(uint deltime)
    {
        if (!IsResReady(UEMODEL_TYPE.ENTITY))
        {
            return;
        }

        if (MoveCtrl != null)
        {
            MoveCtrl.Tick(deltime);
        }

        CheckSelectedTarget();

        if (FSM != null)
        {
            FSM.Tick(deltime);
        }

        if (mNpcService != null)
        {
            mNpcService.Tick(deltime);
        }
        CheckCureFriendPlayer();
        UpdateCureCounter(deltime);
        CheckGatherMine(deltime);


        UpdateTargetArrow(GetSelTarget());
        UEShortcutMan.Get().Tick();

        base.Tick(deltime);

        if (mMeetWallEffect != null && mMeetWallEffect.IsLoaded())
        {
            mMeetWallEffect.Update();
        }

        UpdateHostFighting(deltime);

        if (MoveInfo != null)
        {
            // Edge detection: OnMsgHstPushMove sets a non-zero JoystickDir and isHostInputing, and
            // the lines below clear JoystickDir every tick. The first tick without a new push sees
            // zero with the flag still set, calls SetRun(true, SOURCE_MANNUAL) on a running robot,
            // and drops the flag so this fires once per release.
            if (MoveInfo.JoystickDir == Vector2.zero && isHostInputing)
            {
                UERobot robot = UEGlobal.GetRobot();
                if (robot != null && robot.IsRunning())
                {
                    robot.SetRun(true, UERobot.RobotSourceType.SOURCE_MANNUAL);
                }
                isHostInputing = false;
            }

            MoveInfo.JoystickDir = Vector2.zero;
            MoveInfo.VertSpeed = 0f;
            MoveInfo.TrigJump = false;
        }
        if (QTEMan != null)
        {
            QTEMan.Tick(deltime);
        }

        if (noticeArrowMan != null)
        {
            noticeArrowMan.Tick();
        }

        // The bad-hurt screen effect is switched on or off every tick to follow IsDying.
        if (IsDying())
        {
            UEImageEffect imgEffect = UEGlobal.GetCurImageEffect();
            if (imgEffect != null)
            {
                imgEffect.SetBadHurt(true);
            }
        }
        else
        {
            UEImageEffect imgEffect = UEGlobal.GetCurImageEffect();
            if (imgEffect != null)
            {
                imgEffect.SetBadHurt(false);
            }
        }

        UpdateNavMark();
        UpdateHostHideByCam();

        if (IsTransporting  && transportingCnt != null)
        {
            if (transportingCnt.IncCounter(deltime))
            {
                SetTransporting(false);
            }
        }

        if (mCntGatherHint != null)
        {
            mCntGatherHint.IncCounter(deltime);
        }

        if (mCntTeamDungeonNotify != null)
        {
            mCntTeamDungeonNotify.IncCounter(deltime);
        }

        // A pending invisible target is dropped when its counter fills; before that, the first
        // tick on which the player object exists selects it through UCSelectTarget and clears the
        // record.
        if (invisibleTargetRecord > 0 && invisibleTargetRecordCnt != null)
        {
            if (invisibleTargetRecordCnt.IncCounter(deltime))
            {
                SetInvisibleTarget(0);
            }
        }
        if (invisibleTargetRecord > 0)
        {
            UEElsePlayer ue_other_player = UEGlobal.GetElsePlayer(invisibleTargetRecord);
            if (ue_other_player != null)
            {
                UCSelectTarget(invisibleTargetRecord);
                SetInvisibleTarget(0);
            }
        }

        if (latestAttackerCnt != null && latestAttacker > 0)
        {
            if (latestAttackerCnt.IncCounter(deltime))
            {
                SetLatestAttacker(0);
            }
        }
    }

    /// <summary>
    /// Runs every tick: keeps the fight camera while LockingFace, drops a selected non-boss NPC
    /// that is outside the view frustum and farther horizontally than the profession's unselect
    /// distance (only while not fighting and the robot is off), and refreshes the target panel even
    /// when nothing is selected.
    /// </summary>
    private void CheckSelectedTarget()
    {
        long selTargetID = GetSelTarget();
        UEObject uetarget = UEGlobal.GetObject(selTargetID);
        if (uetarget != null)
        {
            if (LockingFace)
            {
                //朝向目标点
                UEGameCamCtrl camctrl = UEGlobal.GetGameRun().CamCtrlMan.GetCurCtrlAsGame();
                if (camctrl != null)
                {
                    camctrl.AutoSetGameCamForFight();
                }
            }

            // remove far npc target
            if (!uetarget.IsInViewFrustum() && !Fighting && !UEGlobal.IsRobotRunning() && uetarget.IsNPC())
            {
                UENPC uenpc = uetarget as UENPC;
                if (uenpc != null && !uenpc.IsBoss() && uetarget.DistToHostH > UEUtility.GetProfUnSelectDist(Profession))   //飞行状态可能拉远镜头
                {
                    UNSelectTarget();
                }
            }
        }

        DlgTargetMain targetmainui = UEGlobal.GetUIMan().GetDialog<DlgTargetMain>();
        if (targetmainui != null)
        {
            targetmainui.TargetUpdate();
        }
    }

    /// <summary>
    /// Picks a tab target among NPCs. Candidates must pass IsNpcCanAutoSelect within fMinDist, a 50
    /// unit horizontal cap, the robot's fixed fight range when that applies, and not be in
    /// filterList; they are bucketed by GetNpcSelPriority 0 to 3. In the first bucket that yields a
    /// result, on-screen NPCs sorted by horizontal distance are used, taking the nearest task NPC
    /// or else the nearest one; off-screen NPCs count only while the robot runs. Returns 0 when no
    /// bucket yields a target.
    /// </summary>
    public long GetTabSelNPC(float fMinDist, List<long> filterList)
    {
		UENPCMan npcman = UEGlobal.GetNPCMan();
        if (null == npcman)
        {
            return 0;
        }

		// 按照任务怪，怪物，任务npc，npc的优先级排序，同一优先级取距离范围内最近的目标
		List<UENPC>[] lstPriNpcs = new List<UENPC>[4];
        for (int i = 0; i < lstPriNpcs.Length; ++i)
        {
            lstPriNpcs[i] = new List<UENPC>();
        }
        
		Dictionary<long, UENPC> dictTempNPC = npcman.GetNpcDict();
        if (null == dictTempNPC)
        {
            return 0;
        }

        // Keys are copied first so the loop indexes a fixed list rather than the live dictionary.
        List<long> lTemNPCs = new List<long>(dictTempNPC.Keys);
		for (int i = 0; i < lTemNPCs.Count; ++i)
		{
            UENPC tempNPC = dictTempNPC[lTemNPCs[i]];
            if (null == tempNPC)
            {
                continue;
            }
            if (filterList.Contains(tempNPC.NID))
            {
                continue;
            }
            // Rejects dead, hidden, untabbable, unselectable, non-monster and non-enemy-camp NPCs
            // and those beyond fMinDist horizontally; the next check also caps auto-selection at
            // 50 units.
            if (!IsNpcCanAutoSelect(tempNPC, fMinDist))
			{
				continue;
			}

            // 挂机攻击范围
            if (tempNPC.DistToHostH > 50.0f)
            {
                continue;
            }
            // With the robot running in fixed-position mode, an NPC whose server position lies
            // farther from the robot's work position than its current fight range is skipped, even
            // when it stands close to the host.
            UERobot robot = UEGlobal.GetRobot();
            if (robot != null && robot.IsRunning())
            {
                if (robot.GetConfig().bFixFightPos && UEMathUtil.MagnitudeH(tempNPC.GetServerPos() - robot.GetWorkPos()) > robot.GetCurFightRange())
                {
                    continue;
                }
            }

			// A negative priority means the NPC is neither helped, a task monster nor an enemy, so
			// it is not offered.
			int iPri = GetNpcSelPriority(tempNPC);
			if (iPri < 0)
			{
				continue;
			}

            lstPriNpcs[iPri].Add(tempNPC);
		}

        for (int i = 0; i < lstPriNpcs.Length; ++i)
        {
            List<UENPC> lstNPCInPri = lstPriNpcs[i];
            if (lstNPCInPri.Count == 0)
            {
                continue;
            }
            List<UENPC> lstNPCInScreen = new List<UENPC>();
            List<UENPC> lstNPCNotInScreen = new List<UENPC>();
            for (int j = 0; j < lstNPCInPri.Count; ++j)
            {
                UENPC tempnpc = lstNPCInPri[j];
                if (null == tempnpc)
                {
                    continue;
                }
                // The camera test receives 10% of the screen width and height, for example 192 and
                // 108 on a 1920 by 1080 screen.
                if (tempnpc.IsCanBeSeenByTheMainCam(Screen.width * 0.1f, Screen.height * 0.1f))
                {
                    lstNPCInScreen.Add(tempnpc);
                }
                else
                {
                    lstNPCNotInScreen.Add(tempnpc);
                }
                
            }
            // If this bucket holds only off-screen NPCs and the robot is not running, neither
            // branch returns and the next bucket is tried.
            if (lstNPCInScreen.Count > 0)
            {
                BubbleSortByHostDist(ref lstNPCInScreen);
                UENPC first_task_npc = FindOutFirstTaskNpc(lstNPCInScreen);
                if (first_task_npc != null)
                {
                    return first_task_npc.NID;
                }
                else
                {
                    return lstNPCInScreen[0].NID;
                }
            }
            else if (lstNPCNotInScreen.Count > 0 && UEGlobal.IsRobotRunning())
            {
                BubbleSortByHostDist(ref lstNPCNotInScreen);
                UENPC first_task_npc = FindOutFirstTaskNpc(lstNPCNotInScreen);
                if (first_task_npc != null)
                {
                    return first_task_npc.NID;
                }
                else
                {
                    return lstNPCNotInScreen[0].NID;
                }
            }
        }
        return 0;
	}

	/// <summary>
	/// Returns the nearest attackable other player within 50 units and inside the view frustum that
	/// is closer than fMinDist and not in the tab history; 0 when none qualifies. Example: with
	/// fMinDist 10000 and candidates at 12 and 30, the one at 12 is returned. fMinDist is a value
	/// parameter, so the caller's limit is unchanged.
	/// </summary>
	public long GetTabSelPlayer(float fMinDist)
	{
		long tempTarget = 0;

		UEPlayerMan pPlayerMan = UEGlobal.GetPlayerMan();
		if (null == pPlayerMan)
		{
			return 0;
		}

		Dictionary<long, UEElsePlayer> dictTempPlayer = pPlayerMan.GetPlayerDict();
		if (null == dictTempPlayer)
		{
			return 0;
		}

        List<long> lTemPlayers = new List<long>(dictTempPlayer.Keys);
        for (int i = 0; i < lTemPlayers.Count; ++i)
        {
            UEElsePlayer tempplayer = dictTempPlayer[lTemPlayers[i]];
            long tempCID = tempplayer.CID;
            if (AttackableJudgeByID(tempCID) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
            {
                continue;
            }

            float dis = tempplayer.DistToHost;
            if (dis > 50.0f)
            {
                continue;
            }

            if (!tempplayer.IsInViewFrustum())
            {
                continue;
            }

			// Linear search of the history; j reaching Count means the player is not in it.
			int j = 0;
            for (; j < mLstTabSelTarget.Count; ++j)
			{
                if (tempCID == mLstTabSelTarget[j])
				{
					break;
				}
			}
            if (j < mLstTabSelTarget.Count)
			{
				continue;
			}

			if (dis < fMinDist)
			{
				fMinDist = dis;
				tempTarget = tempCID;
			}
        }

        return tempTarget;
    }

    /// <summary>
    /// Like GetTabSelPlayer, but players carrying the league-war state come first: the nearest of
    /// them below fMinDist wins, and only if none qualifies is the nearest other player chosen.
    /// With checkLast false the tab history is ignored. Returns 0 when both groups yield nothing.
    /// </summary>
    public long GetTabSelLeagueWarPlayer(float fMinDist, bool checkLast = true)
    {
        long tempTarget = 0;

        UEPlayerMan pPlayerMan = UEGlobal.GetPlayerMan();
        if (null == pPlayerMan)
        {
            return 0;
        }

        Dictionary<long, UEElsePlayer> dictTempPlayer = pPlayerMan.GetPlayerDict();
        if (null == dictTempPlayer)
        {
            return 0;
        }

        List<long> lTemPlayers = new List<long>(dictTempPlayer.Keys);

        leagueWarPlayers.Clear();
        otherPlayers.Clear();
        for (int i = 0; i < lTemPlayers.Count; ++i)
        {
            UEElsePlayer tempplayer = dictTempPlayer[lTemPlayers[i]];
            if (tempplayer == null)
            {
                continue;
            }
            long tempCID = tempplayer.CID;
            if (AttackableJudgeByID(tempCID) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
            {
                continue;
            }

            float dis = tempplayer.DistToHost;
            if (dis > 50.0f)
            {
                continue;
            }

            if (!tempplayer.IsInViewFrustum())
            {
                continue;
            }

            if (checkLast)
            {
                int j = 0;
                for (; j < mLstTabSelTarget.Count; ++j)
                {
                    if (tempCID == mLstTabSelTarget[j])
                    {
                        break;
                    }
                }
                if (j < mLstTabSelTarget.Count)
                {
                    continue;
                }
            }

            if (tempplayer.DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_INLEAGUEWAR))
            {
                leagueWarPlayers.Add(tempplayer);
            }
            else
            {
                otherPlayers.Add(tempplayer);
            }
        }

        for (int i = 0; i < leagueWarPlayers.Count; ++i)
        {
            UEElsePlayer tempplayer = leagueWarPlayers[i];
            if (tempplayer == null)
            {
                continue;
            }

            long tempCID = tempplayer.CID;
            float dis = tempplayer.DistToHost;
            if (dis < fMinDist)
            {
                fMinDist = dis;
                tempTarget = tempCID;
            }
        }

        if (tempTarget > 0)
        {
            return tempTarget;
        }

        // The second pass restarts from 999 instead of the caller's limit; every candidate already
        // passed the 50 unit cap, so the nearest other player is taken regardless of fMinDist.
        fMinDist = 999.0f;
        for (int i = 0; i < otherPlayers.Count; ++i)
        {
            UEElsePlayer tempplayer = otherPlayers[i];
            if (tempplayer == null)
            {
                continue;
            }
            
            long tempCID = tempplayer.CID;
            float dis = tempplayer.DistToHost;
            if (dis < fMinDist)
            {
                fMinDist = dis;
                tempTarget = tempCID;
            }
        }

        return tempTarget;
    }

    /// <summary>
    /// Returns the first task NPC in list order, or null; both callers sort by distance first, so
    /// the result is the nearest task NPC.
    /// </summary>
    private static UENPC FindOutFirstTaskNpc(List<UENPC> npcList)
    {
        if(npcList == null)
        {
            return null;
        }
        for (int i = 0 ; i < npcList.Count; i++)
        {
            if (npcList[i].IsTaskNpc())
            {
                return npcList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// In-place ascending sort by horizontal distance to the host; elements swap only when strictly
    /// farther, so equal distances keep their relative order.
    /// </summary>
    private static void BubbleSortByHostDist(ref List<UENPC> list)
    {
        UENPC temp;
        for (int i = 0; i < list.Count - 1; ++i)
        {
            for (int j = 0; j < list.Count - 1 - i; ++j)
            {
                if (list[j].DistToHostH > list[j + 1].DistToHostH)
                {
                    temp = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Auto-selection filter shared by GetTabSelNPC and the NEAREST strategy. The distance test is
    /// inclusive, so an NPC exactly at fMinDist passes.
    /// </summary>
    private bool IsNpcCanAutoSelect(UENPC npc, float fMinDist)
    {
        if (npc.IsDead())
            return false;
        if (npc.IsHide())
            return false;
        if (!npc.CanSelectByTab())
            return false;
        if (!npc.CanSelect())
            return false;
        if (!npc.IsMonsterNPC())
            return false;
        // Uses the global host's EnemyCampMask filled by SetCampMask; with an empty mask no NPC
        // passes.
        if ((npc.CampMask & UEGlobal.GetHostPlayer().EnemyCampMask) == 0)
            return false;
        return npc.DistToHostH <= fMinDist;
    }

    /// <summary>
    /// Ranks an NPC for tab selection, lower first: 0 when the host's interaction list holds an
    /// attack relation with it and it is a task monster, 1 when it has that relation and the host
    /// is fighting, 2 for any task monster, 3 for any other enemy, -1 otherwise. Example: a
    /// non-task enemy that hit the host (OnCmd_ObjectBeAttacked records ATTACK_HOST) ranks 1 while
    /// the host fights and 3 once fighting ends.
    /// </summary>
    private int GetNpcSelPriority(UENPC npc)
    {
        if (npc == null) return -1;
        bool isneedhelp = false;
        UEHostInteratorMan hostbehevior = UEGlobal.GetHostInteratorMan();
        if (hostbehevior != null)
        {
            UEHostInterator interatorinfo = hostbehevior.GetInterator(npc.NID);
            if (interatorinfo != null)   //判断当前npc是否在求助列表中
            {
                if (interatorinfo.InteractType == INTERACT_TYPE.ATTACK_HOST || interatorinfo.InteractType == INTERACT_TYPE.HOST_ATTACK)     //判断需要的是不是击杀操作
                {
                    isneedhelp = true;
                }
            }
        }
        bool istaskmonster = UEGlobal.GetHostTaskMan() != null ? UEGlobal.GetHostTaskMan().IsTaskMonster(npc.TID) : false;
        bool isenemy = UEGlobal.GetHostPlayer().IsEnemyNPC(npc);

        // 将优先级 提至 任务主怪物级别
        if (isneedhelp && istaskmonster)
        {
            return 0; // 任务怪
        }
        if (isneedhelp && UEGlobal.GetHostPlayer().Fighting)
        {
            return 1; // 求助npc 战斗中目标
        }
        if (istaskmonster)
        {
            return 2;
        }
        if (isenemy)
        {
            return 3; // 普通怪物
        }

        return -1;
    }

    /// <summary>
    /// Nothing happens for 0 or for the current target, and local selection changes only when
    /// UEC2SCmd.CmdSelectTarget returns true. With dirFocus the game camera looks at the target and
    /// the camera manager is ticked with 0 so the turn applies in this frame. Returns whether a new
    /// selection was made.
    /// </summary>
    public bool UCSelectTarget(long target, bool dirFocus = false)
    {
        if (target != 0 && GetSelTarget() != target)
        {
            if (UEC2SCmd.CmdSelectTarget(target))
            {
                SetUCSelTarget(target);
                SetSelTarget(target);
                if (dirFocus)
                {
                    UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetGameCamCtrl() : null;
                    if (null != camCtrl)
                    {
                        camCtrl.DirectLookAtTarget();
                        UEGlobal.GetCamCtrlMan().Tick(0);
                    }
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sends the unselect command only while something is selected; the local base selection is not
    /// cleared here. The target buff info is cleared in every case.
    /// </summary>
    public void UNSelectTarget()
    {
        if (GetSelTarget() > 0)
        {
            SetUCSelTarget(0);
            UEC2SCmd.CmdUnselect();
        }

        SetTargetBuffShow(false);
    }

    /// <summary>
    /// Dispatches host input by message ID: 200 push move, 201 jump, 209 tap, 204 auto select, 210
    /// cast skill; other IDs are ignored, and the return is true for every message.
    /// </summary>
    public bool ProcessMessage(UEMsg msg)
    {
        switch (msg.id)
        {
            case 200:
                OnMsgHstPushMove(msg);
                break;
            case 201:
                OnMsgHstJump(msg);
                break;
            case 209:
                OnMsgHstTap(msg);
                break;
            case 204:
                OnMsgHstAutoSelect(msg);
                break;
            case 210:
                OnMsgCastSkill(msg);
                break;
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// A positive debug speed wins, then mount speed while MountID is above 0, otherwise run speed.
    /// Example: hostSpeed 0 and MountID 5 return ExtProp.mountSpeed.
    /// </summary>
    public float GetMoveSpeed()
    {
        if (UEGlobal.GetConfig().DebugSet.hostSpeed > 0f)
        {
            return UEGlobal.GetConfig().DebugSet.hostSpeed;
        }
        if(MountID > 0)
        {
            return ExtProp.mountSpeed;
        }
        return ExtProp.runSpeed;
    }

    /// <summary>
    /// Turns a push-move message into a unit joystick direction for the next Tick. Input is ignored
    /// while the world or entity is not loaded, during QTE or transport, and when both components
    /// are 0.
    /// </summary>
    void OnMsgHstPushMove(UEMsg msg)
    {

        UEWorld pWorld = UEGlobal.GetCurWorld();
        if (pWorld == null || !pWorld.WorldLoaded)
            return;

        if (!IsResReady(UEMODEL_TYPE.ENTITY) || InQTEState || IsTransporting)
            return;

        if (msg.param1 == 0 && msg.param2 == 0)
            return;

        // The parameters are fixed-point values; normalising keeps only the direction, so stick
        // magnitude does not change speed here.
        MoveInfo.JoystickDir.x = UEMathUtil.Fix16ToFloat(msg.param1);
        MoveInfo.JoystickDir.y = UEMathUtil.Fix16ToFloat(msg.param2);
        MoveInfo.JoystickDir.Normalize();
        isHostInputing = true;
    }

    void OnMsgHstJump(UEMsg msg)
    {
    }

    void TestWallCollide()
    {
        Vector3 start = new Vector3(-17.13243f, 1.411f, 14.58844f);
        Vector3 normal = new Vector3(1.036834f, 0, 1.083963f);
        Vector3 extents = new Vector3(0.2f, 0.9f, 0.2f);
        BrushTraceInfo traceInfo = new BrushTraceInfo();
        traceInfo.Init(start, normal, extents, 4u, false);
        bool bhit = UECollision.AABBCollideWithBrush(traceInfo);
        if (bhit)
        {
            int aaa = 0;
        }
    }

    void TestStepMove()
    {
        MoveTraceInfo traceInfo = new MoveTraceInfo();
        traceInfo.Extent = new Vector3(0.2f, 0.9f, 0.2f);
        traceInfo.Slope = 0.707f;
        traceInfo.WishSpd = 5.5f;
        traceInfo.Accel = 10.0f;
        traceInfo.MaxFallSpd = -50.0f;
        traceInfo.Gravity = 9.81f;
        traceInfo.StepHeight = 0.5f;
        traceInfo.Start = new Vector3(94.25852f, 0.901f, 84.14938f);
        traceInfo.WishDir = new Vector3(-0.9705769f, 0, 0.2407912f);
        traceInfo.TimeSec = 0.071f;
        traceInfo.Velocity = new Vector3(-5.338173f, 0, 1.324352f);
        traceInfo.TPNormal = new Vector3(0.0f, 1.0f, 0.0f);
        UECollision.FullGroundMove(traceInfo);

        EnvTraceInfo envtrc = new EnvTraceInfo();
        envtrc.Start = traceInfo.End;
        envtrc.Delta = Vector3.up;
        envtrc.Extent = traceInfo.Extent;
        envtrc.TerStart = envtrc.Start;
        envtrc.TerStart.y -= envtrc.Extent.y;
        envtrc.CheckFlag = 4u;
        UECollision.CollideWithEnv(envtrc);
        if (envtrc.StartSolid)
        {
            UELogMan.LogMsg("error occurs", LoggerFile.LF_DEFAULT);
        }
        

    }

    void TestCollide(EnvTraceInfo envtrc)
    {
        Vector3 st0 = envtrc.Start;
        bool bHit0 = UECollision.CollideWithEnv(envtrc);
        if (bHit0)
        {
            st0 = envtrc.Start + envtrc.Delta * envtrc.Fraction;
            UELogMan.LogMsg(string.Format("end:start solid: {0} fraction: {1} start:x {2} y:{3} z:{4} delta:x {5} y:{6} z:{7}",
                        envtrc.StartSolid, envtrc.Fraction.ToString("f6"), envtrc.Start.x.ToString("f6"), envtrc.Start.y.ToString("f6"), envtrc.Start.z.ToString("f6"),
                        envtrc.Delta.x.ToString("f6"), envtrc.Delta.y.ToString("f6"), envtrc.Delta.z.ToString("f6")
                        ), LoggerFile.LF_DEFAULT);
        }
        envtrc.Start = st0;
        bool bHit = UECollision.CollideWithEnv(envtrc);
        if (envtrc.StartSolid)
        {
            UELogMan.LogMsg(string.Format("error:start solid: {0} fraction: {1} start:x {2} y:{3} z:{4} delta:x {5} y:{6} z:{7}",
                envtrc.StartSolid, envtrc.Fraction.ToString("f6"), envtrc.Start.x.ToString("f6"), envtrc.Start.y.ToString("f6"), envtrc.Start.z.ToString("f6"),
                envtrc.Delta.x.ToString("f6"), envtrc.Delta.y.ToString("f6"), envtrc.Delta.z.ToString("f6")
                ), LoggerFile.LF_DEFAULT);
        }
    }

    /// <summary>
    /// Handles a screen tap: the params are fixed-point screen coordinates, turned into a camera
    /// ray traced up to 2000 units. Hit types 1 and 2 start navigation only in 2D camera mode;
    /// otherwise a hit NPC (type 4) or player (type 3) becomes the selection.
    /// </summary>
    void OnMsgHstTap(UEMsg msg)
    {
        Vector2 screenPos = new Vector2(UEMathUtil.Fix16ToFloat(msg.param1), UEMathUtil.Fix16ToFloat(msg.param2));
        Ray ray = BelraVexRoot.UECamera.Camera.ScreenPointToRay(screenPos);
        UETraceRt traceRt;
        if (UECollision.RayTrace(ray.origin, ray.direction, 2000.0f, out traceRt))
        {
            if (traceRt.hitEntity == 1u || traceRt.hitEntity == 2u)
            {
                //地面
                if (UEGlobal.IsCamGame2DMode())
                {
                    // The hit height is replaced by a vertical trace onto the environment before
                    // the mark is placed and NavToPos starts an automatic move there.
                    Vector3 pos = traceRt.hitPos;
                    pos.y = UECollision.VertRayTraceEnvHeight(pos);
                    SetNavMarkShow(true, pos);
                    NavToPos(pos, -1, null, false, true, true);
                }
            }
            else
            {
                //碰撞到场景物体
                long pickID = 0;
                long pickTargetID = 0;
                long targetID = traceRt.objectID;
                // In a BATTLE dungeon a tap on any object that is not attackable is ignored
                // entirely.
                UEDungeon dungeon = UEGlobal.GetDungeon();
                if (dungeon != null)  
                {
                    if (dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
                    {
                        if (AttackableJudgeByID(targetID) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
                        {
                            return;
                        }
                    }
                }
                switch (traceRt.hitEntity)
                {
                    case 4u:
                    {
                        UENPC npc = UEGlobal.GetNPC(targetID);
                        if (null != npc && !npc.IsDead() && npc.CanSelect())
                        {
                            // Tapping the current target leaves pickTargetID at 0, so
                            // UCSelectTarget below does nothing; only a different live object
                            // changes the selection. Any other hit type also reaches
                            // UCSelectTarget with 0.
                            if (GetSelTarget() == targetID)
                            {
                                pickID = targetID;
                            }
                            else
                            {
                                pickTargetID = targetID;
                            }
                        }
                        else
                        {
                            return;
                        }

                        break;
                    }
                    case 3u:
                    {
                        UEElsePlayer player = UEGlobal.GetElsePlayer(targetID);
                        if (null != player && !player.IsDead())
                        {
                            if (GetSelTarget() == targetID)
                            {
                                pickID = targetID;
                            }
                            else
                            {
                                pickTargetID = targetID;
                            }
                        }
                        else
                        {
                            return;
                        }

                        break;
                    }
                }
                UCSelectTarget(pickTargetID);

            }
        }
    }

    /// <summary>
    /// Executes the shortcut at index param1 from the shape-change set while the shape replaces the
    /// skill bar, otherwise from the normal set; a missing set or shortcut does nothing.
    /// </summary>
    void OnMsgCastSkill(UEMsg msg)
    {
        int iSC = msg.param1;
        UEShortcutSet currentSCSet = null;
        if(IsUsingShapedSkill())
        {
            currentSCSet = UEShortcutMan.Get().GetChangedSCSet();
        }
        else
        {
            currentSCSet = UEShortcutMan.Get().GetNormalSCSet();
        }
        if (currentSCSet == null)
            return;
        UEShortcut shortcut = currentSCSet.GetShortcut(iSC);
        if (shortcut != null)
        {
            shortcut.Execute(false, true);
        }
    }

	/// <summary>
	/// COUNTER_ATTACK selects the latest attacker when it is not already the target; if it is, the
	/// attacker is forgotten and, as with no attacker, tab cycling follows. NEAREST selects the
	/// nearest attackable player or NPC in range and returns without touching the tab history. Any
	/// other strategy goes straight to tab cycling, which records the old target, prunes the
	/// history, asks the helpers for a new target and otherwise rotates through the history.
	/// </summary>
	void OnMsgHstAutoSelect(UEMsg msg)
	{
        // Starting limit far above the 50 unit cap, so it only means that no candidate has been
        // found yet.
        float fMinDis = 10000f;
        UEConfig cfg = UEGlobal.GetConfig();
        if (cfg == null)
            return;

        if (cfg.SysSet.targetStrategy == UEConfig.TargetSelectStrategy.COUNTER_ATTACK)
        {
            if (latestAttacker > 0)
            {
                if (GetSelTarget() != latestAttacker)
                {
                    UCSelectTarget(latestAttacker);
                    SetLatestAttacker(0);
                    return;
                }
                else
                {
                    SetLatestAttacker(0);
                }
            }
        }
        else if (cfg.SysSet.targetStrategy == UEConfig.TargetSelectStrategy.NEAREST)
        {
            // Players are scanned first. The NPC loop passes the running best distance to
            // IsNpcCanAutoSelect, so an NPC must also be horizontally no farther than the best
            // player so far, then strictly nearer by DistToHost to replace it.
            long nearest = 0;
            UEPlayerMan playerman = UEGlobal.GetPlayerMan();
            if (playerman != null)
            {
                Dictionary<long, UEElsePlayer> dictTempPlayer = playerman.GetPlayerDict();
                if (dictTempPlayer != null)
                {
                    List<long> lTemPlayers = new List<long>(dictTempPlayer.Keys);
                    for (int i = 0; i < lTemPlayers.Count; ++i)
                    {
                        UEElsePlayer tempplayer = dictTempPlayer[lTemPlayers[i]];
                        if (tempplayer == null)
                        {
                            continue;
                        }
                        long tempCID = tempplayer.CID;
                        if (AttackableJudgeByID(tempCID) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
                        {
                            continue;
                        }

                        float dis = tempplayer.DistToHost;
                        if (dis > 50.0f)
                        {
                            continue;
                        }

                        if (!tempplayer.IsInViewFrustum())
                        {
                            continue;
                        }

                        if (dis < fMinDis)
                        {
                            fMinDis = dis;
                            nearest = tempCID;
                        }
                    }
                }
            }

            UENPCMan npcman = UEGlobal.GetNPCMan();
            if (npcman != null)
            {
                Dictionary<long, UENPC> dictTempNPC = npcman.GetNpcDict();
                if (dictTempNPC != null)
                {
                    List<long> lTemNPCs = new List<long>(dictTempNPC.Keys);
                    for (int i = 0; i < lTemNPCs.Count; ++i)
                    {
                        UENPC tempNPC = dictTempNPC[lTemNPCs[i]];
                        if (tempNPC == null)
                        {
                            continue;
                        }
                        long tempCID = tempNPC.NID;
                        if (!IsNpcCanAutoSelect(tempNPC, fMinDis))
                        {
                            continue;
                        }
                        
                        if (AttackableJudgeByID(tempCID) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
                        {
                            continue;
                        }

                        float dis = tempNPC.DistToHost;
                        if (dis > 50.0f)
                        {
                            continue;
                        }

                        if (!tempNPC.IsInViewFrustum())
                        {
                            continue;
                        }

                        if (dis < fMinDis)
                        {
                            fMinDis = dis;
                            nearest = tempCID;
                        }
                    }
                }
            }

            if (nearest > 0)
            {
                UCSelectTarget(nearest);
            }

            return;
        }
        

        // The current target enters the history so the helpers skip it this time; having oneself
        // selected counts as no target.
        long oldtarget = GetSelTarget();
        if (oldtarget == CID)       //若是自己，置为无目标
        {
            oldtarget = 0;
        }
        else
        {
            if (!mLstTabSelTarget.Contains(oldtarget))
            {
                mLstTabSelTarget.Add(oldtarget);
            }
        }


        // Only two modes arise here: players first by default, and league-war players only while
        // the host is in league-war state inside a league-war region.
        TAB_SEL_TYPE tabselflag = TAB_SEL_TYPE.TAB_SEL_PLAYER_FIRST;
        if (IsInLeagueWarState() && UEPlayerUtil.IsHostInLeagueWarRegion())
        {
            tabselflag = TAB_SEL_TYPE.TAB_SEL_LEAGUE_WAR_PLAYER_ONLY;
        }

        // Without a previous target the history restarts. Otherwise entries are dropped whose
        // object is gone, is a hidden NPC, or is beyond 50 units; i steps back after RemoveAt so
        // the element shifted into slot i is still checked.
        if (oldtarget == 0)
        {
            mLstTabSelTarget.Clear();
        }
        else   //剔除不在范围内的目标
        {
            for (int i = 0; i < mLstTabSelTarget.Count; ++i)
            {
                float fTempLength = -1.0f;
                long einfod = mLstTabSelTarget[i];
                if (UENetDef.IsNPCID(einfod))
                {
                    if (tabselflag != TAB_SEL_TYPE.TAB_SEL_PLAYER_ONLY)
                    {
                        UENPC npcInfo = UEGlobal.GetNPC(einfod);
                        if (null != npcInfo)
                        {
                            if (!npcInfo.IsHide())
                            {
                                fTempLength = npcInfo.DistToHost;
                            }
                        }
                    }
                }
                else if (UENetDef.IsPlayerID(einfod))
                {
                    if (tabselflag != TAB_SEL_TYPE.TAB_SEL_NPC_ONLY)
                    {
                        UEPlayer elseInfo = UEGlobal.GetElsePlayer(einfod);
                        if (null != elseInfo)
                        {
                            fTempLength = elseInfo.DistToHost;
                        }
                    }
                }

                // -1 marks entries that could not be measured, including IDs that are neither NPC
                // nor player.
                if (fTempLength < 0.0f || fTempLength > 50.0f)
                {
                    mLstTabSelTarget.RemoveAt(i);
                    --i;
                }
            }
        }


        long target = 0L;

        switch (tabselflag)
        {
            case TAB_SEL_TYPE.TAB_SEL_NPC_FIRST:
                target = GetTabSelNPC(fMinDis, mLstTabSelTarget);
                if (0 != target)
                {
                    target = GetTabSelPlayer(fMinDis);
                }
                break;
            case TAB_SEL_TYPE.TAB_SEL_PLAYER_FIRST:
                target = GetTabSelPlayer(fMinDis);
                if (0 == target)
                {
                    target = GetTabSelNPC(fMinDis, mLstTabSelTarget);
                }
                break;
            case TAB_SEL_TYPE.TAB_SEL_NPC_ONLY:
                target = GetTabSelNPC(fMinDis, mLstTabSelTarget);
                break;
            case TAB_SEL_TYPE.TAB_SEL_PLAYER_ONLY:
                target = GetTabSelPlayer(fMinDis);
                break;
            case TAB_SEL_TYPE.TAB_SEL_LEAGUE_WAR_PLAYER_ONLY:
                target = GetTabSelLeagueWarPlayer(fMinDis);
                break;
            default:

                break;
        }

        // The history holds at most four IDs: when full, entries shift left to drop the oldest and
        // the new target goes last. Example: [A, B, C, D] plus E becomes [B, C, D, E].
        int limitcount = 4;
        if (target != 0)       //添加到记录表
        {
            if (mLstTabSelTarget.Count >= limitcount)
            {
                int j = 0;
                for (; j < mLstTabSelTarget.Count - 1; ++j)
                {
                    mLstTabSelTarget[j] = mLstTabSelTarget[j + 1];
                }
                mLstTabSelTarget[j] = target;
            }
            else
            {
                mLstTabSelTarget.Add(target);
            }
        }
        else if (mLstTabSelTarget.Count > 0)
        {
            // With no new target, cycling moves to the entry after the old target and wraps at the
            // end; an old target missing from the list gives -1 + 1 = 0, the first entry. Example:
            // [A, B, C] with old target C selects A.
            int iIndex = -1;
            for (int i = 0; i < mLstTabSelTarget.Count; ++i)
            {
                if (oldtarget == mLstTabSelTarget[i])
                {
                    iIndex = i;
                    break;
                }
            }
            iIndex = (iIndex + 1) % mLstTabSelTarget.Count;
            target = mLstTabSelTarget[iIndex];
        }

        // When nothing is found and nothing is selected, the arrow plays its select-none
        // animation.
        if (target == 0)
        {
            if (GetSelTarget() <= 0)
            {
                PlaySelectNoneAni();
            }
        }
        else
        {
            UCSelectTarget(target);
        }
	}

    public override bool ShouldPlayFightingAction()
    {
        return Fighting || PrepareFighting;
    }

    /// <summary>
    /// Moving means the state machine is in a move or path-move state or the skill visual is
    /// moving; a hugged host also counts as moving while the player holding it moves.
    /// </summary>
    public override bool IsMoving()
    {
        if (FSM != null)
        {
            if (FSM.GetCurStateAs_Move() != null || FSM.GetCurStateAs_PathMove() != null || FSM.SkillVisual.IsMoving())
            {
                return true;
            }
        }
        if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            UEElsePlayer pBind = PlayerMan.GetElsePlayer(BindBuddyID);
            if (pBind != null && pBind.IsMoving())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns zero when not moving; in the move state it is the push direction from FSM.PushInfo,
    /// in path move the state's own push direction, and zero for other movement such as a skill
    /// move.
    /// </summary>
    public override Vector3 GetMoveDir()
    {
        if(!IsMoving())
        {
            return Vector3.zero;
        }
        UEHostStateMove tempState = FSM != null ? FSM.GetCurStateAs_Move() : null;
        if (tempState != null)
        {
            return FSM.PushInfo.PushDir;
        }
        UEHostStatePathMove tempPathMoveState = FSM != null ? FSM.GetCurStateAs_PathMove() : null;
        if (tempPathMoveState != null)
        {
            return tempPathMoveState.PushDir;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Sets bit 0x01 of States, the bit Revive clears, records the killer, lifts the position by
    /// 0.1 and raises EVENT_DEAD with corpse cleared, unlike InitReset which enters the dead state
    /// as a corpse. It also enables the dead screen effect and re-requests enemy info.
    /// </summary>
    public void Killed(long idKiller, bool autoRevive = false)
    {
        States |= 0x01;
        IdKiller = idKiller;
        DieInSight = true;   //策划需求，屏幕内就可复活
        Vector3 pos = GetPos();
        pos.y += 0.1f;
        SetPos(pos);
        FSM.GetEventParam().corpse = false;
        FSM.OnEvent(EVENT_ID.EVENT_DEAD);
        UseGroundNormal = true;
        UEImageEffect imageeffect = UEGlobal.GetCurImageEffect();
        if (imageeffect != null)
        {
            imageeffect.SetDeadEffect(true, -1f);
        }
        UEC2SDlv.GetEnemyInfo(CID);
    }

    /// <summary>
    /// An automatic move continues through AfterTransmit(500), a dead host re-enters the dead state
    /// as a corpse, and other states are reset unless enchanting or path moving. The ground normal
    /// from a downward trace is kept only when its y is at least 0.707, a slope of at most about 45
    /// degrees; unlike InitReset the position itself is not moved onto the traced ground.
    /// </summary>
    public void OnResetHostPosDir(Vector3 pos, Vector3 dir)
    {
        UEHostStateMove movestate = FSM.GetCurStateAs_Move();
        UEHostStateEnchant enchantstate = FSM.GetCurStateAs_Enchant();
        if(movestate != null && FSM.AutoMove.Moving)
        {
            movestate.AfterTransmit(500);
        }
        else if(IsDead())
        {
            FSM.GetEventParam().corpse = true;
            FSM.OnEvent(EVENT_ID.EVENT_DEAD);
        }
        else if (enchantstate == null && FSM.GetCurStateAs_PathMove() == null)
        {
            FSM.ResetState(true);
            FSM.OnPosReset();
        }
        Vector3 pos_trace = pos;
        pos_trace.y += PlayerAABB.Extents.y + MoveCD.StepHeight * 2f;
        Vector3 trace_dest = pos;
        Vector3 normal = Vector3.up;
        if (UECollision.VertAABBTrace(pos_trace, PlayerAABB.Extents, ref trace_dest, ref normal) && normal.y >= 0.707f)
        {
            ResetGroundNormal(normal);
        }
        else
        {
            ResetGroundNormal(Vector3.up);
        }
        MoveCtrl.OnHostTransport(pos, dir);
        SetPos(pos);
        SetDir(dir);
    }

    /// <summary>
    /// Copies the server's extended properties into MaxHP, MaxMP and ExtProp; a null command
    /// changes nothing. IsInited is set last, after every field has been written.
    /// </summary>
    public void OnMsgSetExtentProp(UEGSS2COwnExtProp cmd)
    {
        if (null == cmd)
            return;
        MaxHP = cmd.maxHp;
        MaxMP = cmd.maxMp;
        ExtProp.maxXP = cmd.maxXp;
        ExtProp.hpGen = cmd.hpGen;
        ExtProp.mpGen = cmd.mpGen;
        ExtProp.xpGen = cmd.xpGen;
        ExtProp.propDmg = cmd.propDmg;
        ExtProp.propDef = cmd.propDef;
        ExtProp.luckHealRate = cmd.luckHealRate;
        ExtProp.master = cmd.master;
        ExtProp.resist = cmd.resist;
        ExtProp.runSpeed = cmd.runSpeed;
        ExtProp.mountSpeed = cmd.mountSpeed;
        ExtProp.flySpeed = cmd.flySpeed;
        ExtProp.attack = cmd.attack;
        ExtProp.armor = cmd.armor;
        ExtProp.dmgLow = cmd.dmgLow;
        ExtProp.dmgHigh = cmd.dmgHigh;
        ExtProp.def = cmd.def;
        ExtProp.specDamage = cmd.specDamage;
        ExtProp.specDefense = cmd.specDefense;
        ExtProp.dmgRatio = cmd.dmgRatio;
        ExtProp.critRate = cmd.critRate;
        ExtProp.critDmgRatio = cmd.critDmgRatio;
        ExtProp.impairCritRate = cmd.impairCritRate;
        ExtProp.impairCritDmgRatio = cmd.impairCritDmgRatio;
        ExtProp.luckDmgRate = cmd.luckDmgRate;
        ExtProp.directDmgRate = cmd.directDmgRate;
        ExtProp.expAddon = cmd.expAddon;
        ExtProp.healAddon = cmd.healAddon;
        ExtProp.IsInited = true;
    }

    public SkillBuffRequire GetSkillBuffReqConfig(int idSkill)
    {
        return null;
    }

    public byte GetLockEnemyState()
    {
        return 1;
    }

    public UEObjectDef.TARGET_JUDGE BlessableJudgeByID(long idTarget)
    {
        return BlessableJudge(UEGlobal.GetObject(idTarget));
    }

    /// <summary>
    /// Null is invalid, the host itself is allowed unless dead, and every other object is allowed.
    /// </summary>
    public UEObjectDef.TARGET_JUDGE BlessableJudge(UEObject obj)
    {
        if (obj == null)
            return UEObjectDef.TARGET_JUDGE.JUDGE_INVALID;

        if (obj.IsHostPlayer())
        {
            return IsDead() ? UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK : UEObjectDef.TARGET_JUDGE.JUDGE_OK;
        }
        else if (obj.IsNPC())
        {
            return UEObjectDef.TARGET_JUDGE.JUDGE_OK;
        }
        else if (obj.IsElsePlayer())
        {
            return UEObjectDef.TARGET_JUDGE.JUDGE_OK;
        }

        return UEObjectDef.TARGET_JUDGE.JUDGE_OK;
    }

    public UEObjectDef.TARGET_JUDGE AttackableJudgeByID(long idTarget, GNETSKILL.SKILL_TYPE iSkillType = GNETSKILL.SKILL_TYPE.TYPE_COUNT, bool showHint = false)
    {
        return AttackableJudge(UEGlobal.GetObject(idTarget, 0u, true), iSkillType, showHint);
    }

    /// <summary>
    /// A bless skill type is always refused. NPCs follow IsEnemyNPC, players follow
    /// IsEnemyElsePlayer with an optional hint naming the first failed rule, and any other object
    /// type is refused. The invader and red-name reasons show no hint.
    /// </summary>
    public UEObjectDef.TARGET_JUDGE AttackableJudge(UEObject obj, GNETSKILL.SKILL_TYPE type, bool showHint = false)
    {
        if (obj == null)
            return UEObjectDef.TARGET_JUDGE.JUDGE_INVALID;

        if (GNETSKILL.SKILL_TYPE.TYPE_BLESS == type)
            return UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK;

        UEObject target = obj;
        if (obj.IsPetNPC())
        {
        }

        if (target == null)
        {
            return UEObjectDef.TARGET_JUDGE.JUDGE_INVALID;
        }

        if (target.IsNPC())
        {
            return IsEnemyNPC(target as UENPC) ? UEObjectDef.TARGET_JUDGE.JUDGE_OK : UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK;
        }
        else if (target.IsPlayer())
        {
            REASON reason;
            bool isEnemy = IsEnemyElsePlayer(target as UEElsePlayer, out reason);
            if (showHint)
            {
                switch (reason)
                {
                    case REASON.HOST_IN_SANCTUARY:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_SELF_IN_SANCTUARY"), DlgTipMan.MessageType.ERROR);
                        break;
                    case REASON.ELSE_IN_SANCTUARY:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_ELSE_IN_SANCTUARY"), DlgTipMan.MessageType.ERROR);
                        break;
                    case REASON.HOST_LOW_LEVEL:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_HOST_LOW_LEVEL"), DlgTipMan.MessageType.ERROR);
                        break;
                    case REASON.ELSE_LOW_LEVEL:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_ELSE_LOW_LEVEL"), DlgTipMan.MessageType.ERROR);
                        break;
                    case REASON.ELSE_TEAM_MATE:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_ELSE_TEAM_MATE"), DlgTipMan.MessageType.ERROR);
                        break;
                    case REASON.NOT_ENEMY_CAMP:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_NOT_ENEMY_CAMP"), DlgTipMan.MessageType.ERROR);
                        break;
                    case REASON.PK_LEVEL_WHITE:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_PK_LEVEL_WHITE"), DlgTipMan.MessageType.ERROR);
                        break;
                    default:
                        break;
                }
            }
            return isEnemy ? UEObjectDef.TARGET_JUDGE.JUDGE_OK : UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK;
        }

        return UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK;
    }

    /// <summary>
    /// True only while the state machine's current cast skill is positive and equals skillId.
    /// </summary>
    public bool IsCastingSkill(uint skillId)
    {
        if(FSM.CurCastSkill <= 0 || FSM.CurCastSkill != skillId)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Instant skills skip the state machine: the host, its servant and its follower each play
    /// their action directly, aimed at the active entity of param.target. Other skills load the FSM
    /// perform parameters (target idTarget, cast and move positions, charge and cycle data), show
    /// the skill visual and raise EVENT_PERFORM. Returns true on both paths.
    /// </summary>
    public  bool DoPerformStateTrans(PERFORM_PARAM param, long idTarget, Vector3 pvCastPos, Vector3 pvMovePos)
    {
		// 服务器瞬发技能不经过表现层	
        if (UESkill.IsInstant(param.skill.GetEssence()))
        {
            UEEntity lastAttTarget = null;
            if(param.target > 0)
            {
                if (UENetDef.IsNPCID(param.target))
                {
                    UENPC tempNPC = UEGlobal.GetNPC(param.target);
                    if(tempNPC != null)
                    {
                        lastAttTarget = tempNPC.GetActiveEntity();
                    }
                }
                else if(UENetDef.IsPlayerID(param.target))
                {
                    UEPlayer tempPlayer = UEGlobal.GetPlayer(param.target);
                    if(tempPlayer != null)
                    {
                        lastAttTarget = tempPlayer.GetActiveEntity();
                    }
                }
            }
            // Each actor gets its own SkillATTParam built from the same target entity and cast
            // position.
            SkillATTParam attTarget = new SkillATTParam(lastAttTarget, pvCastPos);
            PlaySkillAction(param.skill.GetActName(param.nPerform), true, param.skill.GetActTime(), attTarget);
            SkillATTParam attTarget1 = new SkillATTParam(lastAttTarget, pvCastPos);
            if(Servant != null)
            {
                Servant.PlaySkillAction(param.skill.GetServantActName(param.nPerform), true, param.skill.GetServantActTime(), attTarget1);
            }
            SkillATTParam attTarget2 = new SkillATTParam(lastAttTarget, pvCastPos);
            if (Following != null)
            {
                Following.PlaySkillAction(param.skill.GetFollowingActName(param.nPerform), true, param.skill.GetFollowingActTime(), attTarget2);
            }
        }
        else
        {
            EventParamPerform performparm = FSM.Param.Perform;
            performparm.SetParam(idTarget, pvCastPos, param.iSklLvl, param.nPerform, param.iPerfTime, 
                                param.wChargeTime, param.wChargeMax, param.nPerfCycleCount, pvMovePos, param.skill);
            if (performparm == null)
                return false;
            FSM.SkillVisual.ShowSkillVisual(performparm);
            FSM.OnEvent(EVENT_ID.EVENT_PERFORM);
        }
        return true;
    }

    /// <summary>
    /// HP drops by the damage and is clamped at 0 (50 HP and 80 damage give 0), damage numbers
    /// show, the skill handler is told, and the attacker is recorded as an ATTACK_HOST interaction,
    /// which GetNpcSelPriority later reads. The skill supplies the victim action that the attacker
    /// plays against the host entity. The latest attacker becomes the attacker itself or, for a sub
    /// object, its owner when that owner ID is positive.
    /// </summary>
    public void OnCmd_ObjectBeAttacked(UEGSS2CObjBeAttacked cmd)
    {
        CurHP -= cmd.damage;
        if (CurHP < 0)
            CurHP = 0;
        UEObjectUtil.ShowDamageInfo(cmd.attacker, CID, cmd.damage, cmd.flags);

        if(skillHandeler != null)
        {
            skillHandeler.OnAttackDamage(cmd.attacker, cmd.victim, cmd.damage);
        }
        // add interator info
        if(UEGlobal.GetHostInteratorMan() != null)
        {
            UEGlobal.GetHostInteratorMan().AddInterator(cmd.attacker, INTERACT_TYPE.ATTACK_HOST);
        }
		//find target attacked action
        UESkill skill = UESkill.CreateSkill(cmd.skill);
        if(skill != null)
        {
            UEActorEntity us = GetActiveEntity();
			skill.SetParam(cmd.actAni);
            
			skill.SetCurrProcessIndex(cmd.attack_stage);
            if (UENetDef.IsPlayerID(cmd.attacker))
            {
                UEPlayer player = UEGlobal.GetPlayerMan().GetPlayer(cmd.attacker);
                if (player != null)
                {
                    player.PlayAtt(skill.GetVictimActName(), us);
                }
            }
            else if(UENetDef.IsNPCID(cmd.attacker))
            {
                UENPC npc = UEGlobal.GetNPC(cmd.attacker);
                if (npc != null)
                {
                    npc.PlayAtt(skill.GetVictimActName(), us);
                }
            }
            else if (UENetDef.IsSubObjID(cmd.attacker))
            {
                UESubObj sub = UEGlobal.GetSubObj(cmd.attacker);
                if (sub != null)
                {
                    sub.PlayAtt(skill.GetVictimActName(), us);
                }
            }
        }

        if (UENetDef.IsSubObjID(cmd.attacker))
        {
            UESubObj sub = UEGlobal.GetSubObj(cmd.attacker);
            if (sub != null && sub.ObjInfo.ownerID > 0)
            {
                SetLatestAttacker(sub.ObjInfo.ownerID);
            }
        }
        else
        {
            SetLatestAttacker(cmd.attacker);
        }
    }

    /// <summary>
    /// An NPC is an enemy when it exists, can be attacked, and shares at least one bit with
    /// EnemyCampMask.
    /// </summary>
    public bool IsEnemyNPC(UENPC npc)
    {
        if (null == npc)
        {
            return false;
        }

        if (!npc.CanBeAttacked())
            return false;

        if ((EnemyCampMask & npc.CampMask) == 0)
            return false;

        return true;
    }

    /// <summary>
    /// USEITEM and unknown actions are never blocked. Dead, idle, path moving, being hugged or a
    /// parade blocks every other action; root blocks all of them except casting; silence blocks
    /// only casting; hugging someone blocks casting, mounting, gathering and hugging; being mounted
    /// blocks casting and hugging; fighting or preparing blocks mounting and hugging.
    /// </summary>
    public bool CanDo(CANDO_WORK work)
    {
        bool res = true;
        switch (work)
        {
            case CANDO_WORK.MOVETO:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || IsInParade())
                    res = false;
                break;
            case CANDO_WORK.CASTSKILL:
                if (IsDead() || IsIdle() || IsSilent() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || 
                    BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || MountID > 0 || IsInParade())
                    res = false;
                break;
            case CANDO_WORK.USEITEM:
                break;
            case CANDO_WORK.AUTOMOVE:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || IsInParade())
                    res = false;
                break;
            case CANDO_WORK.MOUNT:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || 
                    BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || Fighting || PrepareFighting || IsInParade())
                    res = false;
                break;
            case CANDO_WORK.GATHER:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED ||
                    BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || IsInParade())
                    res = false;
                break;
            case CANDO_WORK.HUG:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED ||
                    BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || Fighting || PrepareFighting || MountID > 0 || IsInParade())
                    res = false;
                break;
            default:
                break;
        }

        return res;
    }

    /// <summary>
    /// True only while the state machine's current state is the wedding parade; CanDo and
    /// ChangeLine refuse actions then.
    /// </summary>
    public bool IsInParade()
    {
        if(FSM != null && FSM.curState != null && FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
        {
            return true;
        }

        return false;
    }

    public MRC_TYPE CheckMountCondition()
    {
        if (!CanDo(CANDO_WORK.MOUNT))
        {
            return MRC_TYPE.MRC_INVALID_STATE;
        }

        if (Fighting)
        {
            return MRC_TYPE.MRC_COMBAT_DISABLED;
        }

        return MRC_TYPE.MRC_SUCCESS;
    }

    /// <summary>
    /// Converts a server skill-move notice into a controlled skill-visual move from the current
    /// position to cmd.pos over cmd.duration. A positive height makes it a jump, otherwise a linear
    /// move; type 0 moves backward and any other type forward.
    /// </summary>
    public void OnCmdSkillMoveNotify(UEGSS2CSkillMoveNotify cmd)
    {
        UESkillVisual.MoveParam moveP = new UESkillVisual.MoveParam();
        moveP.moveSrcType = UESkillVisual.MoveSourceType.CONTROLLED;
        if(cmd.type == 0) //backward
        {
            moveP.moveDir = UESkillVisual.MoveDir.backward;
        }
        else   //forward
        {
            moveP.moveDir = UESkillVisual.MoveDir.forward;
        }
        if(cmd.height > 0)
        {
            moveP.moveType = UESkillVisual.MoveType.JUMP;
        }
        else
        {
            moveP.moveType = UESkillVisual.MoveType.LINEAR;
        }
        moveP.moveCnt.period = (uint)cmd.duration;        
		// Horizontal speed is the ground distance divided by the duration in seconds, for example
		// 5 units over 1000 give 5 per second.
		float timesec = (uint)cmd.duration * 0.001f;

		moveP.downTime = Mathf.Max(0f, (uint)cmd.duration * 0.001f - 0.2f);
		moveP.fromPos = GetPos();
		moveP.toPos = cmd.pos;
		moveP.lastRealPos = moveP.fromPos;
		moveP.moveDirH = moveP.toPos - moveP.fromPos;
		moveP.moveDirH.y = 0f;
		moveP.speedH = moveP.moveDirH.magnitude / timesec;
		moveP.moveDirH.Normalize();
        // Descent ends 0.2 seconds before the move does, clamped at 0 for short moves; rise and
        // fall each take 40% of that time and the rest floats. Gravity is 2h/t², so a body leaving
        // at g·t stops h higher after t. Example: duration 1000 and height 2 give downTime 0.8,
        // upTime 0.32, gravity 4/0.1024 = 39.0625, start speed 12.5 and float time 0.48.
        if(moveP.moveType == UESkillVisual.MoveType.JUMP)
        {
            moveP.upTime = moveP.downTime * 0.4f;
            float tmpFloatTime = moveP.downTime * 0.4f;
            moveP.maxHeight = cmd.height;//计算的是Y轴高度从下到上的这段高度差.
            moveP.gravityUp = moveP.maxHeight * 2 / (moveP.upTime * moveP.upTime);
            moveP.speedVStart = moveP.gravityUp * moveP.upTime;
            moveP.gravityDown = moveP.maxHeight * 2 / (tmpFloatTime * tmpFloatTime);
            moveP.floatTime = moveP.downTime - tmpFloatTime;
        }
        FSM.SkillVisual.PlayMoveParam(moveP);
    }

    /// <summary>
    /// The position is always updated and ground-normal use, which Killed switched on, is turned
    /// off. Only a dead host goes further: the dead bit is cleared, and if the state machine is in
    /// the dead state it switches to standing and the dead screen effect is removed.
    /// </summary>
    public void Revive(UEGSS2CPlayerRevive cmd)
    {
        SetPos(cmd.pos);
        UEHostState curState = FSM.curState as UEHostState;
  
		UseGroundNormal = false;
		if (!IsDead())
			return;
		States &= ~0x01ul;
		DieInSight = false;
        if (curState == null || curState.idState != STATE_ID.STATE_DEAD)
			return;
		FSM.ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
        UEImageEffect imageeffect = UEGlobal.GetCurImageEffect();
        if (imageeffect != null)
        {
            imageeffect.SetDeadEffect(false, -1f);
        }
    }

    /// <summary>
    /// Calls SetShortcutTime with false for the skill, keeps the host facing its target for 3000
    /// after an enchant (6000 for a boss NPC), clears the current cast skill and raises the
    /// interrupt event, re-shows the QTE if the stopped skill was the last QTE skill, and closes
    /// the skill sequence and progress UI.
    /// </summary>
    public void OnGSCmdStopSkill(UEGSS2CStopSkill cmd)
    {
        UEShortcutMan.Get().SetShortcutTime(cmd.idSkill, false);

        // 施法时间结束，转向目标
        UEHostStateEnchant enchant = FSM.GetCurStateAs_Enchant();
        if (enchant != null)
        {
            uint faceMaintainTime = 3000;
            long idTarget = GetSelTarget();
            if (UENetDef.IsNPCID(idTarget))
            {
                //boss面向比较久一点
                UENPC npc = UEGlobal.GetNPC(idTarget);
                if (npc != null && npc.IsBoss())
                {
                    faceMaintainTime *= 2;
                }
            }
            
            LockFaceTo(idTarget, faceMaintainTime);
        }

        FSM.CurCastSkill = 0;
        FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);
        if(QTEMan.lastSendQTESkillId == cmd.idSkill && InQTEState)
        {
            QTEMan.ShowQTE();
        }
        DlgSkillSequence skillSequenceDlg = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
        if(skillSequenceDlg != null && skillSequenceDlg.IsShow())
        {
            skillSequenceDlg.StopSkill(cmd.idSkill);
        }

        UEProgressDescriptorBase progress_descriptor = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.Skill);
        if(progress_descriptor != null)
        {
            progress_descriptor.Hide();
        }
    }

    /// <summary>
    /// Writes the unnormalised vector from the host to the selected target; dir keeps its previous
    /// value when there is no target.
    /// </summary>
    public void Get3DDirToTarget(ref Vector3 dir)
    {
        UEObject tar = UEGlobal.GetObject(GetSelTarget());
        if (tar == null)
        {
            return;
        }

        dir = tar.GetPos() - GetPos();
    }

    /// <summary>
    /// Runs every tick and sends a cure request for the friend player that the player manager
    /// offers, but only while the host is neither being cured nor curing; the request repeats on
    /// later ticks as long as those conditions hold.
    /// </summary>
    private void CheckCureFriendPlayer()
    {
        if (CureParam.isBeingCured || CureParam.isCuringOther)
        {
            return;
        }

        UEPlayerMan playerman = UEGlobal.GetPlayerMan();
        if (playerman == null)
        {
            return;
        }

        UEElsePlayer eplayer = playerman.GetCanCureFriendPlayer();
        if (eplayer == null)
        {
            return;
        }

        UEC2SCmd.CmdCureFriendPlayer(eplayer.CID);
    }

    /// <summary>
    /// Shows hints only for check codes 32 and 64. The same code repeats only after mCntGatherHint
    /// fills, while a different code shows at once. Example: 32 shows and resets the counter; 32 on
    /// the next tick is suppressed, while 64 is shown.
    /// </summary>
    void HintGatherCheckRet(uint checkret)
    {
        if (mCntGatherHint.IsFull() || checkret != mCurGatherHint)
        {
            string hint = null;
            switch (checkret)
            {
                case 32:
                    hint = UEGlobal.GetString("GATHER_CHECK_TEAM");
                    break;
                case 64:
                    hint = UEGlobal.GetString("GATHER_CHECK_TEAM_LEADER");
                    break;
            }
            if (!string.IsNullOrEmpty(hint))
            {
                UEGlobal.ShowNotify(hint, DlgTipMan.MessageType.ERROR);
                mCurGatherHint = checkret;
                mCntGatherHint.Reset(false);
            }
        }
    }

    /// <summary>
    /// Gathering runs in three phases: during a gather it resets when the mine is gone or beyond
    /// its stop distance; with a mine pending it re-finds the nearest gatherable mine, drops the
    /// plan if that mine changed or fails a check, and sends the gather command once cntStart
    /// fills; when idle and allowed to gather it remembers the nearest gatherable mine.
    /// </summary>
    private void CheckGatherMine(uint deltime)
    {
        if (GatherParam.isGathering)
        {
            UEMatterMine mine = UEGlobal.GetMatter(GatherParam.midGathering) as UEMatterMine;
            if (mine == null || mine.DistToHost > mine.MineConf.stop_gather_dist)
            {
                GatherParam.Reset();
            }
            return;
        }
        if (GatherParam.midToGather > 0)
        {
            // The search mask leaves out checks 32 and 64 so such mines are still found; those two
            // checks then run separately to show the matching hint.
            UEMatterMine mine = UEGlobal.GetMatterMan() != null ? UEGlobal.GetMatterMan().FindNearestGatherableMine(false, ~(32u | 64u)) : null;
            if (mine == null)
            {
                GatherParam.Reset();
                GatherParam.midToGather = 0;
                return;
            }
            if (mine.GatherCheck(false, 32u) != 0)
            {
                GatherParam.Reset();
                GatherParam.midToGather = 0;
                HintGatherCheckRet(32u);
                return;
            }
            else if (mine.GatherCheck(false, 64u) != 0)
            {
                GatherParam.Reset();
                GatherParam.midToGather = 0;
                HintGatherCheckRet(64u);
                return;
            }
            // When a different mine has become nearest, the plan is abandoned rather than moved to
            // it.
            if (mine.MID != GatherParam.midToGather)
            {
                GatherParam.Reset();
                GatherParam.midToGather = 0;
                return;
            }
            GatherParam.cntStart.IncCounter(deltime);
            if (GatherParam.cntStart.IsFull())
            {
                UEC2SCmd.CmdGatherMatter(mine.MID, mine.MineConf.taskID, mine.MineConf.taskID2);
                GatherParam.Reset();
            }
        }
        else if (CanDo(UEHostPlayer.CANDO_WORK.GATHER))
        {
            UEMatterMine mine = UEGlobal.GetMatterMan() != null ? UEGlobal.GetMatterMan().FindNearestGatherableMine(false, ~(32u | 64u)) : null;
            if (mine != null)
            {
                if (mine.GatherCheck(false, 32u) != 0)
                {
                    GatherParam.Reset();
                    GatherParam.midToGather = 0;
                    HintGatherCheckRet(32u);
                    return;
                }
                else if (mine.GatherCheck(false, 64u) != 0)
                {
                    GatherParam.Reset();
                    GatherParam.midToGather = 0;
                    HintGatherCheckRet(64u);
                    return;
                }
                GatherParam.midToGather = mine.MID;
            }
        }
    }

    /// <summary>
    /// Each cure start gets a fresh counter whose period is the cure time.
    /// </summary>
    public override void SetBeingCured(long idDoctor, uint time)
    {
        base.SetBeingCured(idDoctor, time);
        CureParam.cureCnt = new UECounter();
        CureParam.cureCnt.period = time;
    }

    public override void SetCuringDying(long idDying, uint time)
    {
        base.SetCuringDying(idDying, time);
        CureParam.cureCnt = new UECounter();
        CureParam.cureCnt.period = time;
    }

    /// <summary>
    /// Instantiates the loaded arrow prefab and attaches UETargetArrow; a null asset leaves
    /// mTargetArrow null, which turns arrow updates off.
    /// </summary>
    private void OnTargetArrowLoaded(string name, object arrow)
    {
        if (arrow != null)
        {
            GameObject arrowGo = UEMonoTools.Instantiate(arrow as UnityEngine.Object) as GameObject;
            mTargetArrow = arrowGo.AddComponent<UETargetArrow>();
            UnityEngine.Object.DontDestroyOnLoad(arrowGo);   //场景切换保持物体，防止多次实例化
        }
    }

    private void OnTargetSelectEffectLoaded(string name, object effect)
    {
        if (effect != null)
        {
            GameObject effectGo = UEMonoTools.Instantiate(effect as UnityEngine.Object) as GameObject;
            mTargetSelectEffect = effectGo.AddComponent<UETargetSelectEffect>();
            UnityEngine.Object.DontDestroyOnLoad(effectGo);   //场景切换保持物体，防止多次实例化
        }    
    }

    /// <summary>
    /// Applies the visibility and position last requested through SetNavMarkShow, since that call
    /// may come before the mark exists.
    /// </summary>
    private void OnNavMarkLoaded(string name, object navMark)
    {
        if (null != navMark)
        {
            mNavMark = UEMonoTools.Instantiate(navMark as UnityEngine.Object) as GameObject;
            UnityEngine.Object.DontDestroyOnLoad(mNavMark);   //场景切换保持物体，防止多次实例化
            mNavMark.SetActive(mIsShowNavMark);
            mNavMark.transform.position = mPosNavMark;
        }
    }

    /// <summary>
    /// Keeps the arrow and selection effect on the target's "HH_shenti" transform, or its position
    /// when that transform is missing. Without a target the arrow plays its none state, or hovers
    /// 1.5 above the host along the camera's up axis while select-none plays. A changed target ID
    /// plays enter or exit and is remembered; otherwise the attacking flag follows whether a skill
    /// is active.
    /// </summary>
    void UpdateTargetArrow(long targetId)
    {
        if (mTargetArrow != null)
        {
            UEObject ueObject = UEGlobal.GetObject(targetId);
            if (ueObject != null)
            {
                UEActorEntity uetarget = ueObject.GetActiveEntity();
                if (uetarget != null)
                {
                    Transform tf = uetarget.GetModelTransform("HH_shenti");
                    if (tf != null)
                    {
                        mTargetArrow.transform.position = tf.position;
                        if (mTargetSelectEffect != null)
                        {
                            mTargetSelectEffect.transform.position = tf.position;
                        }
                    }
                    else
                    {
                        mTargetArrow.transform.position = ueObject.GetPos();
                        if (mTargetSelectEffect != null)
                        {
                            mTargetSelectEffect.transform.position = ueObject.GetPos();
                        }
                    }
                    // The selection effect is hidden once its enter animation is no longer
                    // playing; a target change below re-activates it.
                    if (mTargetSelectEffect != null && !mTargetSelectEffect.IsPlayingEnter())
                    {
                        mTargetSelectEffect.gameObject.SetActive(false);
                    }                    
                }
            }
            else
            {
                if (mTargetArrow.IsPlaySelectNone())
                {
                    UEActorEntity playerEntity = GetActiveEntity();
                    if(playerEntity != null)
                    {
                        Transform playerTF = playerEntity.GetModelTransform("HH_shenti");
                        UECamera mainCamera = UEGlobal.GetCamera();
                        if (playerTF != null && mainCamera != null && mainCamera.CameraMain != null)
                        {
                            mTargetArrow.transform.position = playerTF.position + mainCamera.CameraMain.transform.up * 1.5f;
                        }
                    }
                }
                else 
                {
                    mTargetArrow.PlayNone();
                }
                return;
            }

            if (targetId != mTargetArrow.GetCurTargetID())
            {
                if (targetId > 0)
                {
                    mTargetArrow.PlayEnter();

                    if (mTargetSelectEffect != null)
                    {
                        mTargetSelectEffect.gameObject.SetActive(true);
                        mTargetSelectEffect.PlayEnter();
                    }  
                }
                else
                {
                    mTargetArrow.PlayExit();
                }
                mTargetArrow.SetCurTargetID(targetId);
            }
            else
            {
                if (FSM.SkillVisual.IsCurSkillValid())
                {
                    mTargetArrow.SetHostAttackingFlag(true);
                }
                else
                {
                    mTargetArrow.SetHostAttackingFlag(false);
                }
            }
        }
    }

    /// <summary>
    /// Sets reason to the first rule that forbids the attack. Order: a sanctuary on either side;
    /// camp overlap in arena 3v3 and battle dungeons; chaos war allows; two league-war players are
    /// enemies unless in the same league; then either level below 30, same league, team membership,
    /// free PVP and the PK-mask protections. Example: host level 40, mask 0, no team, league or
    /// dungeon, against a level 35 white player returns false with PK_LEVEL_WHITE.
    /// </summary>
    public bool IsEnemyElsePlayer(UEElsePlayer elseplayer, out REASON reason)
    {
        reason = REASON.NONE;

        if (elseplayer == null)
            return false;

        long ecid = elseplayer.CID;

        if (InSanctuary)
        {
            reason = REASON.HOST_IN_SANCTUARY;
            return false;
        }

        if (elseplayer.InSanctuary)
        {
            reason = REASON.ELSE_IN_SANCTUARY;
            return false;
        }

        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null)
        {
            if (dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3
                || dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
            {
                if (((EnemyCampMask & elseplayer.CampMask) > 0))
                {
                    return true;
                }
                else
                {
                    reason = REASON.NOT_ENEMY_CAMP;
                    return false;
                }
            }
            else if (dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
            {
                return true;
            }
        }
        if (IsInLeagueWarState() && elseplayer.IsInLeagueWarState())
        {
            if (GetLeagueID() > 0 && elseplayer.GetLeagueID() > 0 && GetLeagueID() == elseplayer.GetLeagueID())
            {
                reason = REASON.NOT_ENEMY_CAMP;
                return false;
            }
            else
            {
                return true;
            }
        }

        if (Level < 30)
        {
            reason = REASON.HOST_LOW_LEVEL;
            return false;
        }

        if (elseplayer.Level < 30)
        {
            reason = REASON.ELSE_LOW_LEVEL;
            return false;
        }

        if (GetLeagueID() > 0 && elseplayer.GetLeagueID() > 0 && GetLeagueID() == elseplayer.GetLeagueID())
        {
            reason = REASON.NOT_ENEMY_CAMP;
            return false;
        }

        // PK mask bits lift protections: without PVPMASK_TEAM team members are protected, without
        // PVPMASK_WHITE white players (PK level 0, not invader) are, and without PVPMASK_RED
        // invaders and players with a positive PK level are. Free PVP skips the white and red
        // checks but comes after the team check.
        sbyte hostmask = GetCurPKMask();

        // 队友	
        if ((hostmask & UENetDef.PVP_MASK.PVPMASK_TEAM) == 0
            && Team != null && Team.IsContainMember(elseplayer.CID))
        {
            reason = REASON.ELSE_TEAM_MATE;
            return false;
        }
        // 自由pk，任何人可打人
        if (InFreePVP)
        {
            return true;
        }

        // 白名
        if ((hostmask & UENetDef.PVP_MASK.PVPMASK_WHITE) == 0
            && elseplayer.PKLevel == 0 
            && !elseplayer.isInvader())
        {
            reason = REASON.PK_LEVEL_WHITE;
            return false;
        }

        // 红名: 邪派
        if (elseplayer.isInvader()
            && (hostmask & UENetDef.PVP_MASK.PVPMASK_RED) == 0)
        {
            reason = REASON.PK_LEVEL_INVADER;
            return false;
        }
        else if ((hostmask & UENetDef.PVP_MASK.PVPMASK_RED) == 0
            && elseplayer.PKLevel > 0)
        {
            reason = REASON.PK_LEVEL_RED;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Actions that CanDo checks; HUG takes the next value, 6.
    /// </summary>
    public enum CANDO_WORK
    {
        MOVETO = 0,
        CASTSKILL = 1,
        USEITEM = 2,
        AUTOMOVE = 3,
        MOUNT = 4,
        GATHER = 5,
        HUG,
    };

    /// <summary>
    /// Reasons reported by IsEnemyElsePlayer; AttackableJudge shows a hint only for values 1 to 7.
    /// </summary>
    public enum REASON
    {
        NONE = 0,
        HOST_IN_SANCTUARY = 1,
        ELSE_IN_SANCTUARY = 2,
        HOST_LOW_LEVEL = 3,
        ELSE_LOW_LEVEL = 4,
        ELSE_TEAM_MATE = 5,
        NOT_ENEMY_CAMP = 6,
        PK_LEVEL_WHITE = 7,
        PK_LEVEL_INVADER = 8,
        PK_LEVEL_RED = 9,

    };

    /// <summary>
    /// Per-frame input state; JoystickDir, VertSpeed and TrigJump are reset at the end of every
    /// Tick, so writers must set them before each tick.
    /// </summary>
    public class UEMoveInfo
    {
        public UEPlayerDef.MOVE_MODE MoveMode;
        public bool PosLock;
        public float VertSpeed;
        public Vector2 JoystickDir;
        public bool TrigJump;
        public int JumpCnt;
    }

    public sbyte GetCurPKMask()
    {
        return mPkMask;
    }

    public void SetPkMask(sbyte mask)
    {
        mPkMask = mask;
    }

    public uint GetWeaponID()
    {
        return Equips[0];
    }

    /// <summary>
    /// Returns the first failed requirement in order: profession, gender, level, then gem slots,
    /// where equipment from UIUtility.GetDestEquip holding more gems than the new item has slots
    /// gives LESS_GEM_SLOT. A null item gives ERROR.
    /// </summary>
    public UEIvtrEquip.EQUIP_STATE CanUseEquipment(UEIvtrEquip item)
    {
        if(item == null)
        {
            return UEIvtrEquip.EQUIP_STATE.ERROR;
        }
		if(item == null)
		{
			return UEIvtrEquip.EQUIP_STATE.ERROR;
		}
        // 职业
        if (!item.CanEquippedToProf(Profession))
        {
            return UEIvtrEquip.EQUIP_STATE.PROF;
        }
        // 性别
        if (!item.CanEquippedToGender(Gender))
        {
            return UEIvtrEquip.EQUIP_STATE.GENDER;
        }
        // 等级
        if (Level < item.GetLevelRequirement())
        {
            return UEIvtrEquip.EQUIP_STATE.LEV;
        }
        // 宝石槽
		UEIvtrEquip otherEquip = UIUtility.GetDestEquip(item);
		if(otherEquip != null && otherEquip.GetNowGemNum() > item.GetSlotNum())
		{
			return UEIvtrEquip.EQUIP_STATE.LESS_GEM_SLOT;
		}
        return UEIvtrEquip.EQUIP_STATE.OK;
    }

    /// <summary>
    /// Records the server effect level and marks each equipment slot 0 to 9 whose inventory
    /// template differs from Equips. The previous mask is OR-ed back in, so a slot stays marked
    /// until other code clears mNewEquipMask. Example: slots 0 and 3 differ and the old mask is 4,
    /// giving 1 | 8 | 4 = 13.
    /// </summary>
    public void UpdateEquipSkins(int effectLvl)
    { 
		// 套装等级
		SetServerEffectLv(effectLvl);
		

		UEInventory Equipment = UEGlobal.GetHostEquipment();
		if (Equipment == null)
			return;
		uint oldmask = mNewEquipMask;
		mNewEquipMask = 0;
        for (int i = 0; i < 10; ++i)
        {
			mNewEquips[i] = 0;
			UEIvtrItem obj = Equipment.GetItem(i);
			mNewEquips[i] = obj != null ? obj.Tid : 0;
			if (Equips[i] != mNewEquips[i])
			{
				// i & 0x1F keeps the shift count within 0 to 31.
				mNewEquipMask |= (1u << (i & 0x1F));
			}
        }
		mNewEquipMask |= oldmask;
		UELogMan.LogMsg(string.Format("UpdateEquipSkins mask {0}", mNewEquipMask), LoggerFile.LF_DEFAULT);
    }

    public void OnPlayerChangeLine_Re()
    {
    }

    /// <summary>
    /// Matches on both ID and end time, so the same buff with a new end time counts as a different
    /// entry.
    /// </summary>
    protected BuffInfo GetBuff(ushort buffid, int endtime)
    {
        for (int i = 0; i < mLstBuffInfo.Count; ++i)
        {
            if (mLstBuffInfo[i].id == buffid && mLstBuffInfo[i].endTime == endtime)
            {
                return mLstBuffInfo[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Picks the control-type buff with the highest priority, breaking ties by longer persistTime;
    /// on a full tie the earlier entry is kept, and null means no control buff.
    /// </summary>
    protected BuffInfo GetSpecialBuff()
    {
        BuffInfo Info = null;
        for(int iIndex = 0; iIndex < mLstBuffInfo.Count; ++iIndex)
        {
            if(mLstBuffInfo[iIndex].BuffType == BuffInfo.BUFF_TYPE.CONTROL)
            {
                if(Info == null)
                {
                    Info = mLstBuffInfo[iIndex];
                    continue;
                }
                //优先级
                if(Info.priority < mLstBuffInfo[iIndex].priority)
                {
                    Info = mLstBuffInfo[iIndex];
                }
                else if(Info.priority == mLstBuffInfo[iIndex].priority && Info.persistTime < mLstBuffInfo[iIndex].persistTime)
                {
                    Info = mLstBuffInfo[iIndex];
                }
            }
        }

        return Info;
    }

    /// <summary>
    /// Replaces the whole buff list with the server's. Each buff reuses the timer of a cached entry
    /// with the same ID and end time, or gets a new one. Entries not cached by ID and end time get
    /// icon, type and text, and when the buff has an attack action the sender plays it on the host
    /// and its ID is kept. Old entries missing from the new list lose their attack action; then
    /// control-buff display and buff UI refresh.
    /// </summary>
    public void SetBuff(UEGSS2CObjectBuffNotify cmd)
    {
        bool bFind = false;
        List<BuffInfo> lstNewBuff = new List<BuffInfo>();
        bool bLevelShowFind = false;
        bool bBtnLevelShowFind = false;
        for (int i = 0; i < cmd.count; ++i)
        {
            UEGSS2CObjectBuffNotify.Buff_T TempBuff = cmd.buffList[i];
            BuffInfo Info = new BuffInfo();
            Info.id = TempBuff.buff;
            Info.level = TempBuff.level;
            Info.endTime = TempBuff.buffEndTime;
            Info.persistTime = TempBuff.persistTime;
            Info.sender = TempBuff.sender;
            // A new timer runs for persistTime seconds, for example persistTime 5 gives period
            // 5000; buffs with end time 0 get no timer.
            if (Info.endTime > 0)
            {
                BuffInfo cachedInfo = GetBuff(TempBuff.buff, TempBuff.buffEndTime);
                if(cachedInfo != null)
                {
                    Info.buffCounter = cachedInfo.buffCounter;
                }else
                {
                    Info.buffCounter = new UECounter();
                    Info.buffCounter.period = (uint)(Info.persistTime * 1000);
                    Info.buffCounter.Reset(true);
                    Info.buffCounter.pause = false;
                }
            }
			
            // IsNew means no cached buff had this ID at all; a refreshed buff with a new end time
            // is not new but still counts as not found, so its attack action plays again.
            bFind = false;
            bool bNewBuff = true;
            for (int j = 0; j < mLstBuffInfo.Count; ++j)
            {
                if(mLstBuffInfo[j].id == TempBuff.buff)
                {
                    bNewBuff = false;
                }
                if (mLstBuffInfo[j].id == TempBuff.buff && mLstBuffInfo[j].endTime == TempBuff.buffEndTime)
                {
                    bFind = true;
                    Info.playedAttID = mLstBuffInfo[j].playedAttID;
                    break;
                }
            }
            Info.IsNew = bNewBuff;
            
            UEBuffLevelShowConfig buffLevelShowConfig = UEGlobal.GetXmlConfigMan().GetConfig<UEBuffLevelShowConfig>(UEXmlConfigMan.ConfigType.BuffLevelShow);

            SkillExpTypes.SKILL_BUFF BuffBase = UEBuff.GetBuffById(Info.id);
            if (!bFind)
            {
                if (BuffBase != null)
                {
                    Info.icon_id = BuffBase.icon;
                    Info.BuffType = (BuffInfo.BUFF_TYPE)BuffBase.debuff;
                    Info.Desc = UEBuff.GetBuffDesById(Info.id);

                    string attName = BuffBase.GetAttName();
                    if (!string.IsNullOrEmpty(attName))
                    {
                        if (UENetDef.IsPlayerID(TempBuff.sender))
                        {
                            UEPlayer tempPlayer = UEGlobal.GetPlayerMan().GetPlayer(TempBuff.sender);
                            if (tempPlayer != null)
                            {
                                Info.playedAttID = tempPlayer.PlayAtt(attName, GetActiveEntity());
                            }
                        }
                        else if (UENetDef.IsNPCID(TempBuff.sender))
                        {
                            UENPC tempNPC = UEGlobal.GetNPC(TempBuff.sender);
                            if (tempNPC != null)
                            {
                                Info.playedAttID = tempNPC.PlayAtt(attName, GetActiveEntity());
                            }
                        }
                    }
                }
            }
            else
            {
                if (BuffBase != null)
                {
                    Info.icon_id = BuffBase.icon;
                    Info.BuffType = (BuffInfo.BUFF_TYPE)BuffBase.debuff;
                    Info.Desc = UEBuff.GetBuffDesById(Info.id);
                }
            }

            UEHostUser hostInfo = UEGlobal.GetHostUser();
            hostInfo.HelpHintMan.OnHelpEvent(8, Info.id, Info.level);
            lstNewBuff.Add(Info);

            // Only the first buff with level-show configuration updates the element-power display;
            // when no buff has any, the display falls back to level 0 after the loop. The button
            // effect follows the same first-match rule.
            if (!bLevelShowFind)
            {
                BuffLevelShowInfo temp = buffLevelShowConfig.GetBuffLevelShowInfo(Info.id);
                if (temp != null)
                {
                    DlgElementPowerShow dlg = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
                    if (dlg != null)
                    {
                        dlg.UpdateShowData(Info.level);
                    }
                    bLevelShowFind = true;
                }
            }

            if (!bBtnLevelShowFind)
            {
                BuffLevelShowInfo tempBtn = buffLevelShowConfig.GetBuffBtnShowInfo(Info.id);
                if (tempBtn != null)
                {
                    DlgElementPowerShow dlg = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
                    if (dlg != null)
                    {
                        dlg.UpdateBtnEffectShow(true, false);
                    }
                    bBtnLevelShowFind = true;
                }
            }
        }
        // 默认为0
        if (!bLevelShowFind)
        {
            DlgElementPowerShow dlg = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
            if (dlg != null)
            {
                dlg.UpdateShowData(0);
            }
        }
        if (!bBtnLevelShowFind)
        {
            DlgElementPowerShow dlg = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
            if (dlg != null)
            {
                dlg.UpdateBtnEffectShow(false, false);
            }
        }

        // Old buffs are matched by ID and end time; unmatched ones lose their attack action, which
        // is why each kept entry carries playedAttID over.
        for (int i = 0; i < mLstBuffInfo.Count; ++i)
        {
            BuffInfo TempInfo = mLstBuffInfo[i];
            bool ret = true;
            for (int j = 0; j < lstNewBuff.Count; ++j)
            {
                if (TempInfo.id == lstNewBuff[j].id && TempInfo.endTime == lstNewBuff[j].endTime)
                {
                    ret = false;
                    break;
                }
            }

            if(ret)
            {
                BelraVexRoot.UEAttackActionMan.RemoveAttackAction(TempInfo.playedAttID);
            }
        }

        mLstBuffInfo = lstNewBuff;
        UpdateShowControlBuff(mLstBuffInfo);

        DlgHostPlayerBuff HostUI = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
        if (HostUI != null)
        {
            HostUI.RefreshBuffUI();
        }
    }

    /// <summary>
    /// A leave notice while not in QTE is ignored. Entering records the boss ID, turns on the QTE
    /// screen effect, casts the class's QTE enter skill, builds the QTE UI and records that skill
    /// as the last one sent; leaving asks QTEMan to quit.
    /// </summary>
    public void OnCmdQteNotify(UEGSS2CPlayerQTENotify cmd)
    {
        if(!cmd.isEnter && !InQTEState)
        {
            return;
        }

        InQTEState = cmd.isEnter;
        BreakBossID = cmd.boss_id;
        if (InQTEState)
        {
            UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
            if (imageEffect != null)
            {
                imageEffect.SetQTEEffect(true);
            }
            if(skillHandeler != null && mCharacterClassConf != null)
            {
                skillHandeler.CastSkill(mCharacterClassConf.qte_enter_skill_id, true, 0, true);
            }
            if (QTEMan != null)
            {
                QTEMan.CreateUI();
                QTEMan.lastSendQTESkillId = mCharacterClassConf.qte_enter_skill_id;
            }
        }
        else
        {
            QTEMan.QuitQTE();
        }
    }

    /// <summary>
    /// Switches off the QTE screen effect and closes the QTE manager; OnJumpToInst calls it
    /// directly on any jump while in QTE.
    /// </summary>
    public void DoRealQuitQTE()
    {
        UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
        if (imageEffect != null)
        {
            imageEffect.SetQTEEffect(false);
        }
        QTEMan.Close();
    }

    /// <summary>
    /// Fixed bubble text colours: one for money gain, another for every other bubble type.
    /// </summary>
    protected override Color GetBubbleTextColor(UEBubbleDecalList.BUBBLE_TYPE type)
    {
        if (type == UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_GAIN_MONEY)
        {
            return (Color)(new Color32(255, 195, 0, 255));
        }

        return (Color)(new Color32(237, 34, 34, 255));
    }

    /// <summary>
    /// With checkInInstance the move is refused inside an instance. A negative destInstanceID means
    /// the host's current instance. When the auto-move agent finds a path, the given instruction,
    /// or a default unknown wait-time one, receives the target and goes to the state machine with
    /// EVENT_HP_AUTOMOVE; false means no path was found.
    /// </summary>
    public bool NavToPos(Vector3 destPos, int destInstanceID = -1, UEHostInstr instr = null, bool checkInInstance = false, bool showNotify = true, bool isClickMap = false)
    {
        if (checkInInstance)
        {
            if(UEPlayerUtil.IsHostInInstance())
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_CLICK_COORD_NOT_ALLOWED_IN_INSTANCE"), DlgTipMan.MessageType.ERROR);
                }
                return false;
            }
        }
        int hostInstanceID = PlayerMan.masterWorld.InstanceID;
        if (destInstanceID < 0)
        {
            destInstanceID = hostInstanceID;
        }
        if(UEGlobal.GetAutoMoveAgent() != null && UEGlobal.GetAutoMoveAgent().FindPathToPos(hostInstanceID, UEGlobal.GetHostPlayer().GetPos(), destInstanceID, destPos, showNotify))
        {
            if(instr == null)
            {
                instr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_UNKNOWN, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
            }
            instr.targetPos = destPos;
            instr.destInstanceID = destInstanceID;
            instr.isClickMap = isClickMap;
            FSM.AfterMoveInstr = instr;
            UEGlobal.GetHostPlayer().FSM.OnEvent(EVENT_ID.EVENT_HP_AUTOMOVE);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds the state name to the head text while the debug option is on, and keeps the auto-fight
    /// head sprite in step with whether the robot runs.
    /// </summary>
    protected override void TickPateText()
    {
        base.TickPateText();

        if (HeadDlgMan != null && UEGlobal.GetConfig().DebugSet.showState)
        {
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.State, FSM.curState.idState.ToString());
        }
        UERobot robot = UEGlobal.GetRobot();
        if (robot != null && robot.IsRunning())
        {
            if (mRobotSp == null)
            {
                mRobotSp = AddHeadSP("map_autofight_ico", false);
            }
        }
        else
        {
            if (mRobotSp != null)
            {
                DeleteHeadSp(mRobotSp);
                mRobotSp = null;
            }
        }
    }

    /// <summary>
    /// Name colour by the first matching rule: arena 3v3 index 5; battle dungeon 11 when CampMask
    /// has bit 32, else 12; chaos war 11; state bit 8388608 gives 11; positive PK level 8; invader
    /// 10; otherwise 5.
    /// </summary>
    public override Color32 GetNameColor()
    {
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3)
        {
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            if (hostPlayer != null)
            {
                return UEUtility.GetObjectNameColor(5);
            }
        }
        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
        {
            if ((CampMask & 32) != 0)
            {
                return UEUtility.GetObjectNameColor(11);
            }
            else if ((CampMask & 16) != 1)
            {
                return UEUtility.GetObjectNameColor(12);
            }
        }
        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
        {
            return UEUtility.GetObjectNameColor(11);
        }
        if ( (States & 8388608ul) != 0 )
        {
            return UEUtility.GetObjectNameColor(11);
        }

        if (PKLevel > 0)
        {
            return UEUtility.GetObjectNameColor(8);
        }

        if (isInvader())
        {
            return UEUtility.GetObjectNameColor(10);
        }

        return UEUtility.GetObjectNameColor(5);
    }

    protected override void UpdatePateName()
    {
        base.UpdatePateName();

        if (HeadDlgMan != null)
        {
            if (HeadDlgMan.gameObject.activeInHierarchy)
            {
                HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, GetNameColor());
            }
        }
    }

    /// <summary>
    /// Checkpoint idx must be 0 to 4 and the config must exist, otherwise false. The prepare-fight
    /// phase ends first, then config and index travel through the event parameters and
    /// EVENT_PATHMOVE is raised.
    /// </summary>
    public bool StartPathMove(uint tid, int idx)
    {
        PATH_MOVE_CONFIG conf = UEDataUtil.GetPathMoveConfig(tid);
        if (conf == null || idx < 0 || idx >= 5)
        {
            return false;
        }
        LeavePrepareFighting();
        FSM.GetEventParam().Pathmove.tidConf = tid;
        FSM.GetEventParam().Pathmove.idxChk = idx;
        FSM.OnEvent(EVENT_ID.EVENT_PATHMOVE);
        PathMoveSampleIndex = 0;
        return true;
    }

    /// <summary>
    /// Binds the bezier path of checkpoint idx; fails when the checkpoint's map differs from the
    /// current instance, the scene data is not a path-move curve, or the walker refuses it. Success
    /// records the path move with SetPathMove.
    /// </summary>
    public bool BindBezier(uint tid, int idx)
    {
        UEWorld pWorld = UEGlobal.GetCurWorld();
        if (null == pWorld)
        {
            return false;
        }
        PATH_MOVE_CONFIG conf = UEDataUtil.GetPathMoveConfig(tid);
        if (conf == null || idx < 0 || idx >= 5 || conf.check_points[idx].mapid != pWorld.InstanceID)
        {
            return false;
        }

        UEScnDataBezier bezier = pWorld.GetScnData(ScnDataType.SDT_BEZIER, conf.check_points[idx].path_id) as UEScnDataBezier;
        if (null == bezier || !bezier.PathMoveCurve)
        {
            return false;
        }
        if (!PathMoveWalker.BindBezier(bezier))
        {
            return false;
        }

        SetPathMove(tid, idx);
        return true;
    }

    /// <summary>
    /// Re-syncs a path move to a server time: rebinds the curve, restarts the walker, advances it
    /// by time (clamped to TotalTime - 1 when longer) and sets PathMoveSampleIndex to the first
    /// sample whose time in seconds is not before the walker's elapsed time. Example: samples at 0,
    /// 1.5 and 3.0 with walker time 2000 give index 2.
    /// </summary>
    public void CorrectPathMove(uint tid, int idx, int time)
    {
        if (!BindBezier(tid, idx))
            return;
        PATH_MOVE_CONFIG conf = UEDataUtil.GetPathMoveConfig(tid);
        if (conf == null || idx < 0 || idx >= 5)
        {
            return;
        }
        UEWorld pWorld = UEGlobal.GetCurWorld();
        UEScnDataBezier bezier = pWorld != null ? pWorld.GetScnData(ScnDataType.SDT_BEZIER, conf.check_points[idx].path_id) as UEScnDataBezier : null;
        if (null == bezier)
        {
            return;
        }
        PathMoveSampleIndex = 0;
        PathMoveWalker.StartWalk(false, true);

        if (PathMoveWalker.TotalTime < time)
        {
            time = PathMoveWalker.TotalTime - 1;
        }

        PathMoveWalker.Tick((uint)time);
        
        for(int i = 0; i < bezier.LstPathMoveSamples.Count; i++)
        {
            float fTime = bezier.LstPathMoveSamples[i].Time;
            float fTimeRun = PathMoveWalker.TimeCnt * 0.001f;
            if (fTimeRun <= fTime + 0.00001f)
            {
                PathMoveSampleIndex = i;
                return;
			}
		}
    }

    /// <summary>
    /// During the move one sample is reported per call, once the walker time has passed it. At the
    /// end every sample from the current index to the last is reported and the index resets to 0.
    /// </summary>
    public void CheckPathMove(uint deltime, bool end)
    {
        PATH_MOVE_CONFIG pConf = UEDataUtil.GetPathMoveConfig(PathMoveTID);
        if (pConf == null)
        {
            return;
        }
        UEWorld pWorld = UEGlobal.GetCurWorld();
        UEScnDataBezier bezier = pWorld != null ? pWorld.GetScnData(ScnDataType.SDT_BEZIER, pConf.check_points[PathMoveIndex].path_id) as UEScnDataBezier : null;
        if (null == bezier)
        {
            return;
        }
        if (end)
        {
            if (PathMoveSampleIndex == bezier.LstPathMoveSamples.Count - 1)
            {
                UEC2SCmd.CmdPathMoveCheckPoint(PathMoveSampleIndex);
                PathMoveSampleIndex = 0;
            }
            else
            {
                for (int i = PathMoveSampleIndex; i < bezier.LstPathMoveSamples.Count; i++)
                {
                    UEC2SCmd.CmdPathMoveCheckPoint(i);
                }
                PathMoveSampleIndex = 0;
            }

            return;
        }
        if (PathMoveSampleIndex >= 0 && PathMoveSampleIndex < bezier.LstPathMoveSamples.Count)
        {
            float fTime = bezier.LstPathMoveSamples[PathMoveSampleIndex].Time;
            float fTimeRun = PathMoveWalker.TimeCnt * 0.001f;
            // Example: index 1 with sample time 1.5 and walker time 1600 (1.6 seconds) sends
            // checkpoint 1 and moves on to index 2.
            if (fTimeRun > fTime && PathMoveSampleIndex <= bezier.LstPathMoveSamples.Count - 1)
            {
                PathMoveSampleIndex++;
                UEC2SCmd.CmdPathMoveCheckPoint(PathMoveSampleIndex - 1);
            }
        }
    }

    /// <summary>
    /// Asks for confirmation and sends the resurrect request with argument 1 only when OK is
    /// pressed.
    /// </summary>
    public void SimpleRelive()
    {
        DlgMsgBox.DelegateMsgBox handler = delegate(DlgMsgBox.MB_BUTTON whichBtn, System.Object info1, System.Object info2, System.Object info3)
        {
            if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
            {
                UEC2SCmd.UEGSC2SRessurect(1);
            }
        };
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("RELIVE_CONTENT"), UEGlobal.GetString("RELIVE"), handler);
    }

    /// <summary>
    /// After the base shape change, clears the shape shortcut set when no shape config applies;
    /// when the shape replaces the skill bar, builds shortcuts for slots 0 to 5 from the shape's
    /// macro set.
    /// </summary>
    public override void ChangeShape(uint tid)
    {
        base.ChangeShape(tid);
        if(ChangedShapeConf == null)
        {
            UEShortcutSet scSet = UEShortcutMan.Get().GetChangedSCSet();
            if (scSet != null)
            {
                scSet.RemoveAllShortcuts();
            }
        }
        else
        {
            if (ChangedShapeConf.is_replace_shortcut_bar > 0)
            {
                UESkillShortcutConfig config = UEGlobal.GetXmlConfigMan().GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut);
                if (config != null)
                {
                    SkillShortcutSet shotSet = config.GetShortcutsetByID((int)ChangedShapeConf.addon_skill_macro);
                    if (shotSet != null)
                    {
                        for (int i = 0; i < 6; ++i)
                        {
                            UEShortcutMan.Get().CreateChangedSkillShortcut(i, shotSet);
                        }
                    }                 
                }
            }   
        }
    }

    /// <summary>
    /// Repeated calls return early. Entering pauses the out-of-fight counter, tells the state
    /// machine and, outside instances, starts fight music.
    /// </summary>
    public void EnterPrepareFighting()
    {
        if (PrepareFighting)
            return;
        PrepareFighting = true;
        CntOutOfFighting.pause = true;
        FSM.OnFighingStateChanged();
        if (!UEPlayerUtil.IsHostInInstance() && UEGlobal.GetGame().MusicMan != null)
        {
            UEGlobal.GetGame().MusicMan.PlayMusic(MUSIC_DEF.FIGHTING);
        }
    }

    /// <summary>
    /// Refused while the current help step has SkillUnFold set. Otherwise both fight counters are
    /// reset and paused, the state machine is told and fight music stops outside instances.
    /// </summary>
    public void LeavePrepareFighting()
    {
        if (UEGlobal.GetHelpMan() != null && UEGlobal.GetHelpMan().GetCurHelpInfo() != null && UEGlobal.GetHelpMan() != null)
        {
            bool bSkillUnFold = UEGlobal.GetHelpMan().GetCurHelpInfo().SkillUnFold;
            if (bSkillUnFold)
            {
                return;
            }
        }
        PrepareFighting = false;
        CntPrepareFighting.pause = true;
        CntPrepareFighting.Reset(false);
        CntOutOfFighting.pause = true;
        CntOutOfFighting.Reset(false);
        FSM.OnFighingStateChanged();
        if (!UEPlayerUtil.IsHostInInstance() && UEGlobal.GetGame().MusicMan != null)
        {
            UEGlobal.GetGame().MusicMan.StopMusic(MUSIC_DEF.FIGHTING);
        }
    }

    /// <summary>
    /// When either fight counter fills and the host is only in the prepare phase, the phase ends;
    /// while fighting, EnterPrepareFighting keeps it on. The || short-circuits, so CntOutOfFighting
    /// does not advance on a tick where CntPrepareFighting fills.
    /// </summary>
    void UpdateHostFighting(uint deltime)
    {
        if (CntPrepareFighting.IncCounter(deltime) || CntOutOfFighting.IncCounter(deltime))
        {
            if (!Fighting && PrepareFighting)
            {
                LeavePrepareFighting();
            }
        }
        if (Fighting)
        {
            EnterPrepareFighting();
        }
    }

    /// <summary>
    /// Shows the wall-hit effect at pos facing along normal, or hides it and resets its transform;
    /// calls before the effect has loaded do nothing.
    /// </summary>
    public void PlayMeetWallEffect(bool play, Vector3 pos, Vector3 normal)
    {
        if (mMeetWallEffect == null || !mMeetWallEffect.IsLoaded())
        {
            return;
        }
        if (!play && mMeetWallEffect.Visible)
        {
            mMeetWallEffect.Visible = false;
            mMeetWallEffect.Position = Vector3.zero;
            mMeetWallEffect.Rotation = Quaternion.identity;
            return;
        }
        if (play)
        {
            if (!mMeetWallEffect.Visible)
            {
                mMeetWallEffect.Visible = true;
            }
            mMeetWallEffect.Position = pos;
            mMeetWallEffect.Rotation = Quaternion.LookRotation(normal);
        }
    }

    /// <summary>
    /// Any jump clears QTE. An instance change also ends the prepare-fight phase when not fighting
    /// and the main dialog is shown, ends transport, hides the model, unbinds any hug, drops the
    /// target and notice arrows, stops skills and any enchant cast, recovers the camera, and
    /// re-arms the enter-world effect.
    /// </summary>
    public void OnJumpToInst(bool instchanged)
    {
        if(InQTEState)
        {
            DoRealQuitQTE();
            InQTEState = false;
        }
        if(instchanged)
        {
            // 副本跳转，退出战斗模式
            if(PrepareFighting && !Fighting)
            {
   
                DlgMain mainDlg = UEGlobal.GetUIMan().GetDialog<DlgMain>();
                if (mainDlg != null)
                {
                    if (mainDlg.IsShow())
                    {
                        LeavePrepareFighting();
                    }
                }
            }
            SetTransporting(false);
            if (PlayerEntity != null && PlayerEntity.IsLoaded())
            {
                PlayerEntity.Visible = false;
            }
            if (BindMode != UEPlayerDef.BIND_MODE.BIND_NONE)
            {
                BindBuddy(0);
            }

            UNSelectTarget();

            if (noticeArrowMan != null)
            {
                noticeArrowMan.Release();
            }

            FSM.SkillVisual.StopSkill(true);
            FSM.SkillVisual.StopSkillMove();

            UEHostStateEnchant state = FSM.GetCurStateAs_Enchant();
            if (state != null)
            {
                FSM.CurCastSkill = 0;
                FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);
            }

            UEGlobal.GetGameRun().PostMessage(UEMsgType.MSG_CAM_QUICKRECOVER, 0, 1, 0, 0, 0);
            isPlayedEnterWorldEffect = false;
        }
    }

    /// <summary>
    /// Opens arrival dialogs: arena start in PVP instances, arena 3v3 start only when the online
    /// type is CS_TO_CENTRALCS (otherwise it is closed), and the offline arena dialog outside
    /// instances after a type 5 dungeon once the level threshold is met. The online type is read
    /// before it is reset to NORMAL_LOCAL, so this order matters.
    /// </summary>
    public void OnEnterWorld()
    {
        if(UEPlayerUtil.IsHostInInstance() && UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.PVP)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgArenaStart>(false);
        }

        bool needShowArena3V3Start = false;
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3)
        {
            if (UEGlobal.GetGame() != null && UEGlobal.GetGame().PlayerOnlineType == UEGame.ONLINE_TYPE.CS_TO_CENTRALCS)
            {
                needShowArena3V3Start = true;
            }
        }
        if (needShowArena3V3Start)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Start>(false);
        }
        else
        {
            UEGlobal.GetUIMan().CloseDialog<DlgArena3V3Start>();
        }

        UEGlobal.GetGame().PlayerOnlineType = UEGame.ONLINE_TYPE.NORMAL_LOCAL;
        if(!UEPlayerUtil.IsHostInInstance())
        {
            UEDungeon dun = UEGlobal.GetDungeon();
            if (dun != null)
            {
                DYNAMIC_INSTANCE_CONFIG dung = UEDataUtil.GetDungeonConfig(dun.LastTemplID);
                UEClientSpecialConf spcConf = UEGlobal.GetClientSpecialConf();
                if (dung != null && spcConf != null && dung.type == 5 && Level >= spcConf.OpenArenaOffLinelevel)
                {
                    UEGlobal.GetUIMan().OpenDialog<DlgArenaOffLine>(false);
                }
            }
        }
        UEImageEffect imageeffect = UEGlobal.GetCurImageEffect();
        if (imageeffect != null && IsDead())
        {
            imageeffect.SetDeadEffect(true, 0f);
        }
        if (!isPlayedEnterWorldEffect)
        {
            PlayEnterWorldEffect();
        }
    }

    /// <summary>
    /// Plays the arrival effect and a 2000 fade on the loaded actor; when the actor is not loaded
    /// the flag stays false so a later call can play it.
    /// </summary>
    void PlayEnterWorldEffect()
    {
        UEActorEntity actor = GetActiveEntity();
        if (actor != null && actor.IsLoaded())
        {
            EffectParam effectParam = new EffectParam();
            effectParam.Name = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_DaoDa01";
            effectParam.BindPoint = "default";
            effectParam.FollowBindPoint = true;
            effectParam.CanRelease = true;
            UEGlobal.AddEntityEffect(actor, effectParam);
            actor.Fade(2000, true, false, true);
            UpdateShowEntity();
            isPlayedEnterWorldEffect = true;
        }
    }

    /// <summary>
    /// Places the arrow 1.5 above the host's "HH_shenti" transform along the camera's up axis and
    /// plays select-none.
    /// </summary>
    public void PlaySelectNoneAni()
    {
        if (mTargetArrow != null)
        {
            UEActorEntity playerEntity = GetActiveEntity();
            if (playerEntity != null)
            {
                Transform tf = playerEntity.GetModelTransform("HH_shenti");
                UECamera mainCamera = UEGlobal.GetCamera();
                if (tf != null && mainCamera != null
                    && mainCamera.CameraMain != null)
                {
                    mTargetArrow.transform.position = tf.position + mainCamera.CameraMain.transform.up * 1.5f;
                }
            }
            mTargetArrow.PlaySelectNone();
        }
    }

    /// <summary>
    /// True only during a move state that the auto-move controller drives.
    /// </summary>
    public bool IsAutoMoving()
    {
        if (FSM == null)
        {
            return false;
        }

        if (FSM.GetCurStateAs_Move() != null && FSM.AutoMove != null && FSM.AutoMove.Moving)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only during a move state while the trace-move controller is tracing.
    /// </summary>
    public bool IsAutoTracing()
    {
        if (FSM == null)
        {
            return false;
        }

        if (FSM.GetCurStateAs_Move() != null && FSM.TraceMove.Tracing)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Like IsAutoTracing, but the pending instruction must also be a mine instruction.
    /// </summary>
    public bool IsTracingMine()
    {
        if (FSM == null)
        {
            return false;
        }
        if (FSM.GetCurStateAs_Move() != null && FSM.TraceMove.Tracing 
            && FSM.AfterMoveInstr.instrType == UEHostInstr.INSTR_TYPE.INSTR_MINE)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only while a shape is active whose config replaces the shortcut bar; OnMsgCastSkill
    /// uses this to pick the shortcut set.
    /// </summary>
    public bool IsUsingShapedSkill()
    {
        if(ChangedShapeConf != null && ChangedShapeConf.is_replace_shortcut_bar > 0)
        {
            return true;
        }

        return false;
    }

    public byte GetCurEmotionSet()
    {
        return 0;
    }

    /// <summary>
    /// Stores the request even when the mark object does not exist yet; OnNavMarkLoaded applies it
    /// later.
    /// </summary>
    public void SetNavMarkShow(bool isTrue, Vector3 pos)
    {
        mIsShowNavMark = isTrue;
        mPosNavMark = pos;
        if (mNavMark != null)
        {
            mNavMark.SetActive(mIsShowNavMark);
            mNavMark.transform.position = mPosNavMark;
        }
    }

    /// <summary>
    /// Hides the mark once the host stops auto-moving or auto-moves for a typed instruction, so it
    /// stays only during a plain move with an INSTR_UNKNOWN instruction, such as the default one
    /// NavToPos creates after a ground tap.
    /// </summary>
    void UpdateNavMark()
    {
        if (!mIsShowNavMark)
        {
            return;
        }

        bool autotrace = false;
        if (IsAutoMoving())
        {
            if (FSM != null && FSM.AfterMoveInstr != null && FSM.AfterMoveInstr.instrType != UEHostInstr.INSTR_TYPE.INSTR_UNKNOWN)
            {
                autotrace = true;
            }
        }
        else 
        {
            autotrace = true;
        }

        if (autotrace)
        {
            SetNavMarkShow(false, Vector3.zero);
        }
    }

    /// <summary>
    /// After the base hug setup, a hugging host is put into the stand state if not already there,
    /// and a hugged host gets EVENT_HUGGED.
    /// </summary>
    public override void StartHug (long hug, long hugged)
    {
        base.StartHug (hug, hugged);
        //设置状态机
        if (hug == CID)
        {
            if (null != FSM 
				&& null == FSM.GetCurStateAs_Stand())
                FSM.OnEvent(EVENT_ID.EVENT_STAND);
        }
        else
        {
            if (null != FSM)
                FSM.OnEvent(EVENT_ID.EVENT_HUGGED);
        }
    }

    public override void StopHug () {
        base.StopHug ();
        if (null != FSM)
            FSM.OnEvent(EVENT_ID.EVENT_STAND);
    }

    /// <summary>
    /// Hides the host when the camera offset is below 1 or its pitch is below -60 degrees; Visible
    /// is assigned only when it would change.
    /// </summary>
    void UpdateHostHideByCam()
    {
        bool bHide = false;
        UEGameCamCtrl camctrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
        if (camctrl != null)
        {
            bHide = (camctrl.CurOffset < 1.0f || camctrl.CurPitchDeg < -60f);
        }
        if (!bHide != Visible)
        {
            Visible = !bHide;
        }
    }

    public void ResetSanctuary()
    {
        InSanctuary = false;
    }

    /// <summary>
    /// Every call restarts the transport counter, so the 5000 timeout counts from the latest call.
    /// </summary>
    public void SetTransporting(bool isTransporting)
    {
        if (transportingCnt != null)
        {
            transportingCnt.Reset(false);
        }
        IsTransporting = isTransporting;
    }

    /// <summary>
    /// Refuses casting while dead (with an optional notice), in QTE, or during a path move.
    /// </summary>
    public bool CheckCanCastSkill(bool notify = true)
    {
        if (IsDead())
        {
            if (notify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_YOU_DEAD"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        if (InQTEState)
        {
            return false;
        }
        if (PathMoveTID > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// IDs of 0 or less fail, fighting or a wedding parade refuse with optional notices, and the
    /// current line returns true without relogging; any other line starts a relogin.
    /// </summary>
    public bool ChangeLine(int lineID, bool showNotify = true)
    {
        if (lineID <= 0)
        {
            return false;
        }
        if (Fighting)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("FIGHTING_NOT_CHANGE_LINE"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        if(FSM != null && FSM.curState != null && FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_NOT_CHANGE_LINE"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        if (UEGlobal.GetServerListMan() != null && UEGlobal.GetServerListMan().CurLineID == lineID)
        {
            return true;
        }
        UEC2SDlv.ReLogin(CID, lineID);

        return true;
    }

    /// <summary>
    /// Records the maximum effect level and queues a flash action when it exceeds the highest
    /// active level.
    /// </summary>
    public void SetMaxEffectLv(int maxEffectLv)
    {
        MaxEffectLvl = maxEffectLv;
        if (IsHostPlayer() && (MaxActiveEffectLvl < MaxEffectLvl) && UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.ACTIVE_FLASH, MaxEffectLvl);
        }
    }

    public void SetMaxActiveEffectLv(int maxActiveEffectLv)
    {
        MaxActiveEffectLvl = maxActiveEffectLv;
    }

    /// <summary>
    /// The same error repeats only after mCntTeamDungeonNotify fills, while a new error shows at
    /// once. Most cases post a team chat line naming roleid and also notify the host when roleid is
    /// the host. Only handled errors reset the throttle; unknown errors show nothing.
    /// </summary>
    public void HandleTeamDungeonError(NET_ERROR error, long roleid, int param1, int param2)
    {
        if (mCntTeamDungeonNotify.IsFull() || mCurNotifyError != error)
        {
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            if (hostPlayer == null)
            {
                return;
            }
            bool handled = true;
            string temp = null;
            switch (error)
            {
                case NET_ERROR.ERR_INSTANCE_TEAM_ONLY:
                case NET_ERROR.ERR_INSTANCE_CREATE_FAILED:
                    UEGlobal.NotifyNetError(error);
                    break;
                case NET_ERROR.ERR_INSTANCE_OPEN_BY_LEADER:
                    UEGlobal.NotifyNetError(error);
                    break;
                case NET_ERROR.ERR_INSTANCE_OPEN_PLAYER_LIMIT:
                    // Shown only to the team leader, with the limit taken from param1.
                    if (hostPlayer.Team != null && hostPlayer.Team.GetLeaderId() == hostPlayer.CID)
                    {
                        temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_NUMBER_LIMIT"), param1);
                        UEGlobal.ShowNotify(temp, DlgTipMan.MessageType.ERROR);
                        UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    }
                    break;
                case NET_ERROR.ERR_INSTANCE_OPEN_PLAYER_TOGETHER:
                    UEGlobal.NotifyNetError(error);
                    UEGlobal.AddChatMessage(UEGlobal.GetNetErrorMsg(error), UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    break;
                case NET_ERROR.ERR_INSTANCE_OPEN_AROUND_PLAYER_LIMIT:
                    temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_NOT_AROUND"), UEGlobal.GetPlayerName(roleid, true));
                    UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    if (roleid == hostPlayer.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_NOT_AROUND"), DlgTipMan.MessageType.ERROR);
                    }
                    break;
                case NET_ERROR.ERR_INSTANCE_NO_ENOUGH_VITAL:
                    temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_VITAL_LOW"), UEGlobal.GetPlayerName(roleid, true));
                    UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    if (roleid == hostPlayer.CID)
                    {
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("DUNGEON_SELF_VITAL_LOW"), string.Empty, delegate(DlgMsgBox.MB_BUTTON witchbth, System.Object info1, System.Object info2, System.Object info3)
                        {
                            if (witchbth == DlgMsgBox.MB_BUTTON.OK)
                            {
                                UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
                            }
                        });
                    }
                    break;
                case NET_ERROR.ERR_INSTANCE_PERSON_LEVEL_LIMIT:
                    temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_LEVEL_LIMIT"), UEGlobal.GetPlayerName(roleid, true));
                    UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    if (roleid == hostPlayer.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_LEVEL_LIMIT"), DlgTipMan.MessageType.ERROR);
                    }
                    break;
                case NET_ERROR.ERR_INSTANCE_PERSON_ENTER_TIME_LIMIT_DAY:
                    temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_DAY_TIMES_LIMIT"), UEGlobal.GetPlayerName(roleid, true));
                    UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    if (roleid == hostPlayer.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_DAY_TIMES_LIMIT"), DlgTipMan.MessageType.ERROR);
                    }
                    break;
                case NET_ERROR.ERR_INSTANCE_PERSON_ENTER_TIME_LIMIT_WEEK:
                    temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_WEEK_TIMES_LIMIT"), UEGlobal.GetPlayerName(roleid, true));
                    UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    if (roleid == hostPlayer.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_WEEK_TIMES_LIMIT"), DlgTipMan.MessageType.ERROR);
                    }
                    break;
                case NET_ERROR.ERR_INSTANCE_PERSON_STATUS_LIMIT:
                    temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_STATUS"), UEGlobal.GetPlayerName(roleid, true));
                    UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    if (roleid == hostPlayer.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_STATUS"), DlgTipMan.MessageType.ERROR);
                    }
                    break;
                case NET_ERROR.ERR_INSTANCE_PRE_INST:
                    temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_PRE_INST_LIMIT"), UEGlobal.GetPlayerName(roleid, true));
                    UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    if (roleid == hostPlayer.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_PRE_INST_LIMIT"), DlgTipMan.MessageType.ERROR);
                    }
                    break;
                // param1 is the item template ID used for its name; param2 is the count shown to
                // the host.
                case NET_ERROR.ERR_INSTANCE_PERSON_ITEM_LIMIT:
                    temp = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_ITEM_LACK"), UEGlobal.GetPlayerName(roleid, true), UEDataUtil.GetItemName((uint)param1));
                    UEGlobal.AddChatMessage(temp, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null);
                    if (roleid == hostPlayer.CID)
                    {
                        temp = string.Format(UEGlobal.GetString("DUNGEON_SELF_ITEM_LACK"), param2, UEDataUtil.GetItemName((uint)param1));
                        UEGlobal.ShowNotify(temp, DlgTipMan.MessageType.ERROR);
                    }
                    break;
                default:
                    handled = false;
                    break;
            }

            if (handled)
            {
                mCntTeamDungeonNotify.Reset(false);
                mCurNotifyError = error;
            }
        }
    }

    public void RecordPlayerLevel()
    {
        PlayerLevelBeginDungeon = Level;
    }

    /// <summary>
    /// Each call restarts the expiry counter, so the record lasts 5000 from the latest call;
    /// passing 0 clears it.
    /// </summary>
    public void SetInvisibleTarget(long cid)
    {
        invisibleTargetRecord = cid;
        invisibleTargetRecordCnt.Reset(false);
    }

    /// <summary>
    /// Restarts the 5000 expiry; Tick clears the attacker when the counter fills.
    /// </summary>
    public void SetLatestAttacker(long cid)
    {
        latestAttacker = cid;
        latestAttackerCnt.Reset(false);
    }

}
