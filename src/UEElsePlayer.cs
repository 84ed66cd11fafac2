/*
 * Represents another player on the client and keeps it in step with server commands. Init copies a
 * snapshot's level, states, team, camp, mount, wing, servant, league and path move, then puts the
 * state machine in dead or stand. Later network handlers update the server position, health,
 * buffs, equipment and skills, and feed parameters and events into FSM, which Tick advances each
 * frame. The model is loaded only after SetPlayerBaseInfo has marked base info ready. A path move
 * received earlier is stored, and Tick starts it once the entity resource is ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;
using BelraVex;

/// <summary>
/// A player other than the host, driven only by server messages; selection, name colour and skill
/// progress UI react to whether the host has this player selected.
/// </summary>
public class UEElsePlayer : UEPlayer
{
    /// <summary>
    /// Team role taken from the snapshot's state bits in Init; ClearTeam resets it to none.
    /// </summary>
    public enum ELSEPLAYER_TEAMSTATE
    {
        INTEAM_STATE_NONE = 0,          // Player not in any team
        INTEAM_STATE_MEMBER,            // Player in team
        INTEAM_STATE_LEADER,            // Player is leader
    }

    /// <summary>
    /// Created in the constructor and used without null checks by most handlers; they write into
    /// FSM.Param before raising an event so the receiving state can read them.
    /// </summary>
    public UEElsePlayerFSM FSM;

    /// <summary>
    /// One collision descriptor reused by every MoveStep call; each call overwrites its position,
    /// direction, speed, time and trace flag before the ground move runs.
    /// </summary>
    private ObjectMoveCD mMoveCD;
    /// <summary>
    /// Set after Tick first asks for the player model and never cleared here, so the model is
    /// requested at most once per object.
    /// </summary>
    protected bool mIsLoadingModel = false;
    protected bool mIsLoadingSkin = false;
    protected bool mIsLoadingWeapon = false;
    /// <summary>
    /// Path move waiting to start: template id plus segment index, where an index of -1 means
    /// nothing is pending.
    /// </summary>
    protected uint mNextPathMoveTID = 0;
    /// <summary>
    /// Cleared to -1 by the SetPathMove override on success and by OnEndPathMove, which stops Tick
    /// from starting the same segment again.
    /// </summary>
    protected int mNextPathMoveIdx = 0;

    public UEElsePlayer(UEPlayerMan manager)
        : base(manager)
    {
        // -1 until something assigns a map index.
        MapIndex = -1;
        ClassID = UEObject.OBJECT_CLASS.OCID_ELSEPLAYER;
        FSM = new UEElsePlayerFSM(this);
        // Movement data starts with the player bounding box extents; MoveFlags is refreshed by
        // each server move command.
        MoveInfo = new ElseMoveInfo();
        MoveInfo.Extents = PlayerAABB.Extents;
        mMoveCD = new ObjectMoveCD();
    }

    public int MapIndex
    {
        get; set;
    }

    public ELSEPLAYER_TEAMSTATE TeamState
    {
        get; set;
    }

    /// <summary>
    /// Set only by SetPlayerBaseInfo; Tick will not load the model before it is true.
    /// </summary>
    public bool BaseInfoReady
    {
        get; private set;
    }

    /// <summary>
    /// Becomes true when ChangeEquipments receives a full reset.
    /// </summary>
    public bool EquipInfoReady
    {
        get; private set;
    }

    /// <summary>
    /// Per-player movement data; MoveFlags is written from server moves and read by MoveStep to
    /// decide ground tracing.
    /// </summary>
    public class ElseMoveInfo
    {
        public ushort MoveFlags = 0;
        public Vector3 Center = Vector3.zero;
        public Vector3 Extents = Vector3.zero;
        public float GndHeight = 0f;
        public Vector3 GndNormal = Vector3.zero;
        public float Speed = 0f;
        public int UnderFoot = 0;
        public int JumpCnt = 0;
    };
    public ElseMoveInfo MoveInfo
    {
        get; set;
    }

    /// <summary>
    /// Set to true whenever a new path segment is queued, by Init or by SetPathMoveNextSeg.
    /// </summary>
    public bool PathMoveStartSeg
    {
        get;
        set;
    }

    /// <summary>
    /// The order matters: States is assigned before any DoHaveState test, and position is set
    /// before the shape, mount and wing are applied. The method returns true on every path.
    /// </summary>
    public bool Init(InfoPlayer info, bool born, bool reInit)
    {
        BornInSight = born;
        CID = info.cid;
        Level = info.level;
        PKLevel = info.pkLevel;
        Profession = info.profession;
        Branch = info.branch;
        SetNewSkin(info.skinId);
        SpouseId = info.spouseId;
        MarriageState = (UEPlayerDef.MARRIAGE_STATE)(info.marry_status);
        States = info.infoState.state;

        // Without a team manager the Team field keeps whatever value it had.
        if (UEGlobal.GetTeamMan() != null)
        {
            Team = UEGlobal.GetTeamMan().GetTeamByPlayId(CID);
        }

        TeamState = ELSEPLAYER_TEAMSTATE.INTEAM_STATE_NONE;
        // The leader bit is tested first, so a snapshot with both leader and in-team bits gives
        // LEADER.
        if ((info.infoState.state & (ulong)LANRAREL.PlayerState.STATES_TEAM_LEADER) > 0)
        {
            TeamState = ELSEPLAYER_TEAMSTATE.INTEAM_STATE_LEADER;
        }
        else if ((info.infoState.state & (ulong)LANRAREL.PlayerState.STATES_IN_TEAM) > 0)
        {
            TeamState = ELSEPLAYER_TEAMSTATE.INTEAM_STATE_MEMBER;
        }
        UpdateHeadTeamFlag();

        // A nonzero doctor id means the player is being cured; if the doctor is present locally,
        // it is told which player it is curing.
        CureParam.isBeingCured = (info.infoState.idDoctorPlayer > 0);
        if (CureParam.isBeingCured)
        {
            CureParam.idDoctorPlayer = info.infoState.idDoctorPlayer;
            UEPlayer docPlayer = UEGlobal.GetPlayer(CureParam.idDoctorPlayer, 0, false);
            if (docPlayer != null)
            {
                docPlayer.SetCuringDying(CID, 4000u);
            }
        }

        //BattleCamp
        BattleCamp = UENetDef.BATTLE_CAMP.NONE;
        // Invader is tested before defender, so a player carrying both states is shown as invader.
        if (DoHaveState((ulong)LANRAREL.StateTypes.STATE_BATTLE_INVADER))
        {
            BattleCamp = UENetDef.BATTLE_CAMP.INVADER;
        }
        else if (DoHaveState((ulong)LANRAREL.StateTypes.STATE_BATTLE_DEFENDER))
        {
            BattleCamp = UENetDef.BATTLE_CAMP.DEFENDER;
        }

        TouchRadius = 0.3f;

        // Server and displayed transforms start from the same snapshot values; the direction
        // arrives compressed and is decoded as a horizontal direction.
        Vector3 pos = info.pos;
        Vector3 dir = BelraVex.UEMathUtil.DecompressDirH(info.dir);
        SetServerPos(pos);
        SetServerDir(dir);
        SetPos(pos);
        SetDir(dir);

        // Shape, servant, following, mount and wing each follow the same pattern: the id from the
        // snapshot when the matching state bit is set, otherwise 0 to clear it.
        if (DoHaveState((ulong)LANRAREL.StateTypes.STATE_CHANGE_SHAPE))
        {
            ChangeShape(info.infoState.idChanged);
        }
        else
        {
            ChangeShape(0);
        }

        // The path move is only stored here; Tick starts it once the entity resource is ready.
        // Without the state, any path move is cleared with SetPathMove(0, -1).
        if (DoHaveState((ulong)LANRAREL.StateTypes2.STATES2_PATHMOVE))
        {
            mNextPathMoveTID = info.infoState.tidPathMove;
            mNextPathMoveIdx = info.infoState.pathMoveSeg;
            PathMoveStartSeg = true;
        }
        else
        {
            SetPathMove(0, -1);
        }

        //servant
        if (DoHaveState((ulong)StateTypes2.STATES2_SERVANT))
        {
            SetServant(info.infoState.servantId);
        }
        else
        {
            SetServant(0);
        }

        //team following
        if (DoHaveState((ulong)StateTypes.STATE_TEAM_FOLLOW))
        {
            SetFollowing(info.infoState.followingId);
        }
        else
        {
            SetFollowing(0);
        }

        // The starting FSM state depends on death: dead players enter the dead state, everyone
        // else stands.
        if (IsDead())
        {
            FSM.ChangeCurState(STATE_ID.STATE_DEAD, EVENT_ID.EVENT_DEAD);
        }
        else
        {
            FSM.ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
        }

        // The arrival effect plays only for a first spawn seen in sight, not when an already known
        // player is initialised again.
        if (BornInSight && !reInit)
        {
            UEGlobal.AddSceneEffect(new EffectParam
            {
                Name = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_DaoDa01",
                Position = pos,
                CanRelease = true,
            });
        }

        if (DoHaveState((ulong)LANRAREL.StateTypes.STATE_RIDING))
        {
            MountPet((uint)(info.infoState.idRiding), false);
        }
        else
        {
            MountPet(0, false);
        }

        if (DoHaveState((ulong)LANRAREL.StateTypes.STATE_WINGFLYING))
        {
            SetWing((uint)(info.infoState.wingId), ChangedShapeConf);
        }
        else
        {
            SetWing(0, ChangedShapeConf);
        }

        // With a league id, the league is set only if the league manager exists and knows it, and
        // its data is reloaded if its brief is not ready. With id 0 the league is cleared.
        LeagueCaste = (LEAGUE_CASTES)info.infoState.caste;
        if (info.infoState.idLeague != 0)
        {
            UELeague league = (UEGlobal.GetLeagueMan() != null) ? UEGlobal.GetLeagueMan().GetLeague(info.infoState.idLeague) : null;
            if (league != null)
            {
                SetLeague(league);
                if (!league.IsBriefReady())
                {
                    league.ReloadData(false);
                }
            }
        }
        else
        {
            SetLeague(null);;
        }

        CalculateDist();

        return true;
    }

    /// <summary>
    /// Counts as moving only while the FSM's current state is the move state.
    /// </summary>
    public override bool IsMoving()
    {
        UEElsePlayerStateMove moveState = (FSM != null) ? FSM.GetCurStateAs_Move() : null;
        if (moveState != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the move state's push direction; any other state gives a zero vector.
    /// </summary>
    public override Vector3 GetMoveDir()
    {
        UEElsePlayerStateMove moveState = (FSM != null) ? FSM.GetCurStateAs_Move() : null;
        if (moveState != null)
        {
            return moveState.PushDir;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Equipment changes are staged in mNewEquips, and mNewEquipMask marks the slots that changed.
    /// A reset zeroes both the current and pending arrays and marks every slot. Deletes are applied
    /// before adds, so a slot named in both masks ends with the added value. The method returns
    /// true on every path.
    /// </summary>
    public bool ChangeEquipments(bool reset, int effectlvl, uint crc, uint maskadd, uint maskdel, uint[] data)
    {
        mEquipCRC = crc;
        if (reset)
        {
            mNewEquipMask = 0xFFFFFFFF;
            EquipInfoReady = true;

            for (int i = 0; i < (int)PLAYER_EQUIP.PE_COUNT; i++)
            {
                Equips[i] = 0;
                mNewEquips[i] = 0;
            }
        }
        
        // Each set bit i in maskdel empties pending slot i and marks it changed; i & 0x1F keeps
        // the shift inside a 32-bit mask.
        if (maskdel > 0)
        {
            for (int i = 0; i < (int)PLAYER_EQUIP.PE_COUNT; i++)
            {
                if ((maskdel & (1 << i)) > 0)
                {
                    mNewEquips[i] = 0;
                    mNewEquipMask |= (1U << (i & 0x1F));
                }
            }
        }

        // The data values are used in ascending slot order, one per set bit. For example, maskadd
        // 0b1010 with data {A, B} puts A in slot 1 and B in slot 3, so data needs at least as many
        // entries as maskadd has set bits below PE_COUNT.
        if (maskadd > 0 && data != null && data.Length > 0)
        {
            int idx = 0;
            for (int i = 0; i < (int)PLAYER_EQUIP.PE_COUNT; i++)
            {
                if ((maskadd & (1 << i)) > 0)
                {
                    mNewEquips[i] = data[idx++];
                    mNewEquipMask |= (1U << (i & 0x1F));
                }
            }
        }

        SetServerEffectLv(effectlvl);

        return true;
    }

    /// <summary>
    /// Fighting ends when the out-of-fighting counter reports it has filled. The counter is then
    /// reset and paused, and the FSM is told so it can react to the new fighting state.
    /// </summary>
    void UpdateElseFighting(uint deltime)
    {
        if (CntOutOfFighting.IncCounter(deltime) == true && Fighting == true)
        {
            Fighting = false;
            CntOutOfFighting.Reset(false);
            CntOutOfFighting.pause = true;
            if (FSM != null)
            {
                FSM.OnFighingStateChanged();
            }
        }
    }

    /// <summary>
    /// Order each frame: base tick, FSM tick, fighting timeout, then loading. The first tick after
    /// base info is ready asks for the model. Every other tick, including those before base info
    /// arrives, starts a pending path move once the entity resource is ready. Because a successful
    /// SetPathMove sets the index to -1, a segment is started only once, and a failed start is
    /// tried again on the next tick.
    /// </summary>
    public override void Tick(uint deltime)
    {
        base.Tick(deltime);

        FSM.Tick(deltime);

        UpdateElseFighting(deltime);

        if (!mIsLoadingModel && BaseInfoReady)
        {
            LoadPlayerModel();
            mIsLoadingModel = true;
        }
        else
        {
            if (IsResReady(BelraVex.UEMODEL_TYPE.ENTITY))
            {
                if (mNextPathMoveTID > 0 && mNextPathMoveIdx != -1)
                {
                    SetPathMove(mNextPathMoveTID, mNextPathMoveIdx);
                }
            }
        }
    }

    /// <summary>
    /// Gives the next ground position without moving the player; only GroundNormal is updated here,
    /// and the caller applies the returned position. A negative speed reverses the direction and
    /// uses its magnitude: dir (0,0,1) with speed -3 becomes dir (0,0,-1) at speed 3.
    /// </summary>
    public Vector3 MoveStep(Vector3 dir, float speed, float time)
    {
        Vector3 newDir = dir;
        if (speed < 0)
        {
            newDir = -dir;
            speed = -speed;
        }

        mMoveCD.Pos = GetPos();
        mMoveCD.Dir = newDir;
        mMoveCD.Velocity = speed;
        mMoveCD.TimeSec = time;
        // The no-trace-ground move flag turns off ground tracing, so the collision step keeps the
        // height it is given.
        mMoveCD.TraceGnd = ((MoveInfo.MoveFlags & UENetDef.MOVE_FLAG.MOVE_NO_TRACE_GROUND) > 0) ? false : true;

        UECollision.ObjectGroundMove(mMoveCD);

        Vector3 nextPos = mMoveCD.Pos;
        GroundNormal = mMoveCD.Normal;

        return nextPos;
    }

    /// <summary>
    /// Stores the server position and direction, then fills the FSM's server move parameters before
    /// raising EVENT_MOVE so the move state reads fresh values. The face direction is decoded in
    /// full for the server direction and horizontally for the target direction, and the speed is
    /// converted from 8-bit fixed point. A null command is ignored; the method returns 0 on every
    /// path.
    /// </summary>
    public int On_GSCmd_OBJECT_MOVE(UEGSS2CObjectMove cmd)
    {
        if (cmd == null) return 0;

        Vector3 serverDir = UEMathUtil.DecompressDir(cmd.face_dir);
        SetServerPos(cmd.pos);
        SetServerDir(serverDir);

        MoveInfo.MoveFlags = cmd.flags;

        FSM.Param.ServMove.DestPos = cmd.pos;
        FSM.Param.ServMove.DestDir = UEMathUtil.DecompressDirH(cmd.face_dir);
        FSM.Param.ServMove.TimeCnt = cmd.use_time;
        FSM.Param.ServMove.MoveSpeed = UEMathUtil.Fix8ToFloat(cmd.speed);
        FSM.OnEvent(EVENT_ID.EVENT_MOVE);

        return 0;
    }

    /// <summary>
    /// The FSM hears about loading only for the entity model, and only when that entity has a game
    /// object.
    /// </summary>
    protected override void OnPlayerModelLoaded(UEEntityMessageParam param)
    {
        base.OnPlayerModelLoaded(param);

        if (param.LoadType != UEMODEL_TYPE.ENTITY || PlayerEntity == null || PlayerEntity.GameObject == null)
        {
            return;
        }

        FSM.OnModelLoaded();
    }

    /// <summary>
    /// Ignored for a dead player, an unknown skill, or a stage the skill does not have. Perform and
    /// self positions stay at INVALID_POS unless their flags are nonzero.
    /// </summary>
    public void OnCmd_ObjectPerformSkill(UEGSS2CObjPerformSkill cmd)
    {
        if (cmd == null || IsDead())
        {
            return;
        }

        UEGSS2CObjPerformSkill perfCmd = cmd;

        UESkill stepSkill = UESkill.CreateSkill(cmd.skill);
        if (stepSkill == null)
        {
            return;
        }

        SkillExpTypes.SKILL_PROCESS proc = stepSkill.GetProcessByIndex(perfCmd.stage);
        if (proc == null)
        {
            return;
        }

        stepSkill.SetParam(cmd.actParam);
        stepSkill.SetCurrProcessIndex(cmd.stage);

        Vector3 pvCastPos = UEGlobal.INVALID_POS;
        Vector3 pvMovePos = UEGlobal.INVALID_POS;
        if (perfCmd.has_performpos != 0)
        {
            pvCastPos = perfCmd.perform_pos;
        }
        if (perfCmd.self_pos_change != 0)
        {
            pvMovePos = perfCmd.self_pos;
        }

        //headdlg
        if (UEGlobal.GetHostPlayer().GetSelTarget() == CID &&
            HeadDlgMan != null)
        {
            //only set skill header dlg if the selected target
            SkillExpTypes.SKILL_ESSENCE essence = stepSkill.GetEssence();

            // The cast bar appears only at stage 0 and only when the host has this player
            // selected. pray_time is in milliseconds and is passed as seconds, so 1500 becomes
            // 1.5; the increasing and reducing display types differ only in the first flag.
            if (stepSkill.GetEssence().time_display_type == (int)SkillExpTypes.DISPLAY_TIME_TYPE.DTT_BAR_PRO_CREASE &&
                cmd.stage == 0)
            {
                UEHeadDlgSkill hds = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Skill) as UEHeadDlgSkill;
                hds.Init(true, essence.pray_time / 1000f, 0f);
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Skill, true);

                DlgTarget curtarget = UEGlobal.GetCurTargetUI();
                if (curtarget != null && curtarget.IsShow())
                {
                    curtarget.ShowSkillProgress(true, essence.pray_time / 1000f, 0f, UEGlobal.GetDataMan().GetSkillTextByID(essence.display_name));
                }
            }
            else if (stepSkill.GetEssence().time_display_type == (int)SkillExpTypes.DISPLAY_TIME_TYPE.DTT_BAR_PRO_REDUCE &&
                     cmd.stage == 0)
            {
                UEHeadDlgSkill hds = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Skill) as UEHeadDlgSkill;
                hds.Init(false, essence.pray_time / 1000f, 0f);
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Skill, true);

                DlgTarget curtarget = UEGlobal.GetCurTargetUI();
                if (curtarget != null && curtarget.IsShow())
                {
                    curtarget.ShowSkillProgress(false, essence.pray_time / 1000f, 0f, UEGlobal.GetDataMan().GetSkillTextByID(essence.display_name));
                }
            }
        }

        // Collects the stage data from the command for DoPerformStateTrans, which either plays the
        // skill at once or hands it to the FSM.
        PERFORM_PARAM performParam = new PERFORM_PARAM();
        performParam.skill = stepSkill;
        performParam.iSklLvl = perfCmd.level;
        performParam.nPerform = perfCmd.stage;
        performParam.nPerfCycleCount = perfCmd.cycle_count;
        performParam.iPerfTime = perfCmd.perform_time;
        performParam.wChargeTime = perfCmd.charge_time;
        performParam.wChargeMax = perfCmd.charge_time_max;
        performParam.target = perfCmd.target;

        DoPerformStateTrans(performParam, performParam.target, pvCastPos, pvMovePos);
    }

    /// <summary>
    /// Instant skills skip the FSM: the caster, and any servant or following object, play their
    /// actions directly at the resolved target. Other skills fill the FSM's perform parameters,
    /// show the skill visual and raise EVENT_PERFORM.
    /// </summary>
    private bool DoPerformStateTrans(PERFORM_PARAM param, long idTarget, Vector3 pvCastPos, Vector3 pvMovePos)
    {
        if (UESkill.IsInstant(param.skill.GetEssence()))
        {
            UEEntity targetEntity = null;
            // The target id is resolved as an NPC or a player; if it is 0, of another kind, or not
            // found, the action plays with a null target entity and only the cast position.
            if (param.target > 0)
            {
                if (UENetDef.IsNPCID(param.target))
                {
                    UENPC npc = UEGlobal.GetNPC(param.target, 0, false);
                    if (npc != null)
                    {
                        targetEntity = npc.GetActiveEntity(false);
                    }
                }
                else if (UENetDef.IsPlayerID(param.target))
                {
                    UEPlayer player = UEGlobal.GetPlayer(param.target, 0, false);
                    if (player != null)
                    {
                        targetEntity = player.GetActiveEntity(false);
                    }
                }
            }

            // Caster, servant and following each get their own attack parameter object, built from
            // the same target and position.
            SkillATTParam attParam = new SkillATTParam(targetEntity, pvCastPos);
            PlaySkillAction(param.skill.GetActName(-1), true, param.skill.GetActTime(-1), attParam);
            SkillATTParam servParam = new SkillATTParam(targetEntity, pvCastPos);
            if (Servant != null)
            {
                Servant.PlaySkillAction(param.skill.GetServantActName(param.nPerform), true, param.skill.GetServantActTime(-1), servParam);
            }
            SkillATTParam followParam = new SkillATTParam(targetEntity, pvCastPos);
            if (Following != null)
            {
                Following.PlaySkillAction(param.skill.GetFollowingActName(param.nPerform), true, param.skill.GetFollowingActTime(-1), followParam);
            }
        }
        else
        {
            EventParamPerform eventParam = FSM.Param.Perform;
            eventParam.SetParam(idTarget, pvCastPos, param.iSklLvl, param.nPerform, param.iPerfTime, param.wChargeTime, param.wChargeMax, param.nPerfCycleCount, pvMovePos, param.skill);
            if (eventParam == null)
            {
                return false;
            }

            FSM.skillVisual.ShowSkillVisual(eventParam);
            FSM.OnEvent(EVENT_ID.EVENT_PERFORM);
        }

        return true;
    }

    /// <summary>
    /// Builds a skill-driven move from the current position to the server position; the server
    /// position is stored first. A positive height gives a jump, otherwise the move is linear. A
    /// cmd.type equal to backward moves backward; every other value moves forward.
    /// </summary>
    public void OnCmdSkillMoveNotify(UEGSS2CSkillMoveNotify cmd)
    {
        // Server has calculate the path so we need no longer calculate the path
        SetServerPos(cmd.pos);

        UESkillVisual.MoveParam param = new UESkillVisual.MoveParam();
        // move param
        param.moveSrcType = UESkillVisual.MoveSourceType.CONTROLLED;
        if (cmd.type == (int)UESkillVisual.MoveDir.backward)
        {
            param.moveDir = UESkillVisual.MoveDir.backward;
        }
        else
        {
            param.moveDir = UESkillVisual.MoveDir.forward;
        }
        if (cmd.height > 0.0f)
        {
            param.moveType = UESkillVisual.MoveType.JUMP;
        }
        else
        {
            param.moveType = UESkillVisual.MoveType.LINEAR;
        }
        param.moveCnt.period = (uint)cmd.duration;
        // Example: duration 1000 ms over 5 units of horizontal distance gives durationInSec 1,
        // downTime max(0, 1 - 0.2) = 0.8 and speedH 5. The y component is zeroed before the length
        // is taken, so the speed is horizontal only, and the direction is normalised afterwards.
        float durationInSec = cmd.duration * 0.001f;
        const float moveDuringAttack = 0.2f;
        param.downTime = Mathf.Max(0, cmd.duration * 0.001f - moveDuringAttack);
        param.fromPos = GetPos();
        param.toPos = cmd.pos;
        param.lastRealPos = param.fromPos;   // bad naming, it is virtual pos that gravity applied
        param.moveDirH = param.toPos - param.fromPos;
        param.moveDirH.y = 0.0f;
        param.speedH = param.moveDirH.magnitude / durationInSec;
        param.moveDirH.Normalize();
        // Example with downTime 0.8 and height 2: upTime 0.32, gravityUp = 4 / 0.1024 = 39.0625,
        // speedVStart = 12.5, gravityDown also 39.0625, and param.floatTime = 0.8 - 0.32 = 0.48.
        if (param.moveType == UESkillVisual.MoveType.JUMP)
        {
            param.upTime = param.downTime * 0.4f;
            float floatTime = param.downTime * 0.4f;
            param.maxHeight = cmd.height;
            param.gravityUp = param.maxHeight * 2.0f / (param.upTime * param.upTime);
            param.speedVStart = param.gravityUp * param.upTime;
            param.gravityDown = param.maxHeight * 2.0f / (floatTime * floatTime);
            param.floatTime = param.downTime - floatTime;

        }
        FSM.skillVisual.PlayMoveParam(param);
    }

    /// <summary>
    /// Shakes the model unless the player is held in a hugged bind, then lowers health by the
    /// damage, clamped at 0.
    /// </summary>
    public void OnCmd_ObjectBeAttacked(UEGSS2CObjBeAttacked cmd)
    {
        BelraVex.UEActorEntity actorEntity = GetActiveEntity(false);
        if (actorEntity != null && BindMode != UEPlayerDef.BIND_MODE.BIND_HUGGED &&
            BindMode != UEPlayerDef.BIND_MODE.BIND_HUGGED_DETEACH)
        {
            actorEntity.ShakeEntity();
        }
        CurHP -= cmd.damage;

        if (CurHP < 0)
        {
            CurHP = 0;
        }

        // Damage numbers appear only for hits by the host or by a sub-object the host owns.
        long hostId = UEGlobal.GetHostPlayerID();
        if (UENetDef.IsSubObjID(cmd.attacker))
        {
            UESubObj subObj = UEGlobal.GetSubObj(cmd.attacker, 0);
            if (subObj != null && subObj.ObjInfo.ownerID == hostId)
            {
                UEObjectUtil.ShowDamageInfo(cmd.attacker, CID, cmd.damage, cmd.flags);
            }
        }
        else if (hostId == cmd.attacker)
        {
            UEObjectUtil.ShowDamageInfo(cmd.attacker, CID, cmd.damage, cmd.flags);
        }

        //victim act & effs
        UESkill skill = UESkill.CreateSkill(cmd.skill);
        if (skill != null)
        {
            skill.SetParam(cmd.actAni);
            skill.SetCurrProcessIndex(cmd.attack_stage);

            if (UENetDef.IsPlayerID(cmd.attacker))
            {
                UEPlayer playerAttacker = UEGlobal.GetPlayerMan().GetPlayer(cmd.attacker, 0, false);
                if (playerAttacker != null)
                {
                    playerAttacker.PlayAtt(skill.GetVictimActName(-1), actorEntity);
                    if (playerAttacker.IsHostPlayer() && UEGlobal.GetHostInteratorMan() != null)
                    {
                        // add interator relation
                        UEGlobal.GetHostInteratorMan().AddInterator(CID, INTERACT_TYPE.HOST_ATTACK);
                    }
                }
            }
            else if (UENetDef.IsNPCID(cmd.attacker))
            {
                UENPC npcAttacker = UEGlobal.GetNPC(cmd.attacker, 0, false);
                if (npcAttacker != null)
                {
                    npcAttacker.PlayAtt(skill.GetVictimActName(-1), actorEntity);
                }
            }
            else if (UENetDef.IsSubObjID(cmd.attacker))
            {
                UESubObj subObj = UEGlobal.GetSubObj(cmd.attacker, 0);
                if (subObj != null)
                {
                    subObj.PlayAtt(skill.GetVictimActName(-1), actorEntity);
                }
            }
        }
    }

    /// <summary>
    /// Bubble text is white for every bubble type.
    /// </summary>
    protected override Color GetBubbleTextColor(UEBubbleDecalList.BUBBLE_TYPE type)
    {
        return Color.white;
    }

    /// <summary>
    /// Sets the death bit and health to 0 and raises the dead event. The position is lifted by 0.1
    /// on y, and the model follows the ground normal while dead.
    /// </summary>
    public void Killed(long idKiller)
    {
        States |= (uint)StateTypes.STATE_DEATH;
        DieInSight = true;

        Vector3 pos = GetPos();
        pos.y = pos.y + 0.1f;
        SetPos(pos);

        if (FSM != null)
        {
            FSM.OnEvent(EVENT_ID.EVENT_DEAD);
        }

        CurHP = 0;
        UseGroundNormal = true;
    }

    /// <summary>
    /// Position is always moved to the revive point, even when the player is not dead. The stand
    /// state is entered only if the player was dead and the FSM is currently in the dead state.
    /// </summary>
    public void Revive(UEGSS2CPlayerRevive cmd)
    {
        SetPos(cmd.pos);
        SetServerPos(cmd.pos);

        UEElsePlayerState curState = FSM.curState as UEElsePlayerState;

        UseGroundNormal = false;

        // Can revive if dead
        if (!IsDead())
        {
            return;
        }

        States &= ~(ulong)(StateTypes.STATE_DEATH);
        DieInSight = false;

        if (curState == null || curState.idState != STATE_ID.STATE_DEAD)
        {
            return;
        }

        FSM.ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }

    /// <summary>
    /// Sends the interrupt to the FSM, then cancels the skill head text and the target panel's
    /// progress bar, but only when the host has this player selected.
    /// </summary>
    public void OnCmd_InterruptSkill(UEGSS2CInterruptSkill cmd)
    {
        FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);

        // set up target progress message
        if (UEGlobal.GetHostPlayer().GetSelTarget() == CID &&
            HeadDlgMan != null)
        {
            UEHeadDlgSkill hds = HeadDlgMan.TryGet3DTextInstance(UEHeadDlgMan.HeadDlgType.Skill) as UEHeadDlgSkill;
            if (hds != null)
            {
                hds.Interrput();
            }

            DlgTarget dlg = UEGlobal.GetCurTargetUI();
            if (dlg != null)
            {
                dlg.HideSkillProgress();
            }
        }
    }

    /// <summary>
    /// Shows the HP head dialog and marks it selected; does nothing without a head dialog manager.
    /// </summary>
    public override void OnSelected()
    {
        if (HeadDlgMan == null)
        {
            return;
        }

        UEHeadDlgHp hp = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Hp) as UEHeadDlgHp;
        HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Hp, true);
        hp.SetSelect(true);
    }

    public override void OnUnSelected()
    {
        if (HeadDlgMan == null)
        {
            return;
        }

        // Uses the Try lookup so unselecting works even if no HP instance was created.
        UEHeadDlgHp hp = HeadDlgMan.TryGet3DTextInstance(UEHeadDlgMan.HeadDlgType.Hp) as UEHeadDlgHp;
        HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Hp, false);
        if (hp != null)
        {
            hp.SetSelect(false);
        }
    }

    /// <summary>
    /// False when there is no entity or camera; otherwise tests the entity's world bounding box
    /// against the camera.
    /// </summary>
    public override bool IsInViewFrustum()
    {
        if (PlayerEntity == null)
        {
            return false;
        }

        UECamera camera = BelraVexRoot.UECamera;
        if (camera == null)
        {
            return false;
        }

        return camera.IsAABBVisible(PlayerEntity.GetAABBInWorld());
    }

    /// <summary>
    /// Decodes the name as UNICODE, marks base info ready so the next Tick loads the model, and
    /// renames the game object "ELSEPLAYER_&lt;name&gt;_&lt;cid&gt;". The name and info go to the
    /// player info cache when one exists. Returns false only for null input.
    /// </summary>
    public bool SetPlayerBaseInfo(LANRAREL.Rpcdata.ElsePlayerBaseInfo pInfo)
    {
        if (pInfo == null)
        {
            return false;
        }

        Name = pInfo.name.getString("UNICODE");
        Gender = pInfo.gender;
        RenameTime = pInfo.rename_time;

        BaseInfoReady = true;

        ObjTransform.gameObject.name = "ELSEPLAYER_" + Name + "_" + CID;

        if (UEGlobal.GetPlayerInfoCache() != null)
        {
            UEGlobal.GetPlayerInfoCache().CachePlayerName(CID, Name, true);
            UEGlobal.GetPlayerInfoCache().CachePlayerInfo(pInfo);
        }
        return true;
    }

    /// <summary>
    /// Replaces the buff list with the command's list. An entry matching a previous buff by both id
    /// and end time keeps its played action and plays nothing new. IsNew is true only when the id
    /// was absent before. Timed buffs (endTime &gt; 0) get a running counter with a period of
    /// persistTime * 1000, so 30 becomes 30000.
    /// </summary>
    public void SetBuff(UEGSS2CObjectBuffNotify cmd)
    {
        bool bSame = false;
        List<BuffInfo> tempInfos = new List<BuffInfo>();
        for (int i = 0; i < cmd.count; ++i)
        {
            UEGSS2CObjectBuffNotify.Buff_T buffInfo = cmd.buffList[i];

            BuffInfo temp = new BuffInfo();
            temp.id = buffInfo.buff;
            temp.level = buffInfo.level;
            temp.endTime = buffInfo.buffEndTime;
            temp.persistTime = buffInfo.persistTime;
            temp.sender = buffInfo.sender;
            if (temp.endTime > 0)
            {
                temp.buffCounter = new UECounter();
                temp.buffCounter.period = (uint)(temp.persistTime * 1000);
                temp.buffCounter.Reset(true);
                temp.buffCounter.pause = false;
            }

            bSame = false;

            bool newBuff = true;
            for (int j = 0; j < mLstBuffInfo.Count; ++j)
            {
                if (mLstBuffInfo[j].id == buffInfo.buff)
                {
                    newBuff = false;
                }

                if (mLstBuffInfo[j].id == buffInfo.buff && mLstBuffInfo[j].endTime == buffInfo.buffEndTime)
                {
                    bSame = true;
                    temp.playedAttID = mLstBuffInfo[j].playedAttID;
                    break;
                }
            }

            temp.IsNew = newBuff;

            // update buff description
            SkillExpTypes.SKILL_BUFF bufftemp = UEBuff.GetBuffById(temp.id);
            if (bufftemp != null)
            {
                temp.icon_id = bufftemp.icon;
                temp.BuffType = (BuffInfo.BUFF_TYPE)bufftemp.debuff;
                temp.Desc = UEBuff.GetBuffDesById(temp.id);
            }

            // Play buff attack action
            if (!bSame && bufftemp != null)
            {
                string attName = bufftemp.GetAttName();
                if (!System.String.IsNullOrEmpty(attName))
                {
                    if (UENetDef.IsPlayerID(buffInfo.sender))
                    {
                        UEPlayer player = UEGlobal.GetPlayerMan().GetPlayer(buffInfo.sender, 0, false);
                        if (player != null)
                        {
                            temp.playedAttID = player.PlayAtt(attName, GetActiveEntity(false));
                        }
                    }
                    else if (UENetDef.IsNPCID(buffInfo.sender))
                    {
                        UENPC npc = UEGlobal.GetNPC(buffInfo.sender, 0, false);
                        if (npc != null)
                        {
                            temp.playedAttID = npc.PlayAtt(attName, GetActiveEntity(false));
                        }
                    }
                }
            }
            tempInfos.Add(temp);
        }

        // Previous buffs with no id-and-end-time match lose their attack action. A buff whose end
        // time changed therefore drops its old action, while its new entry plays a fresh one.
        for (int i = 0; i < mLstBuffInfo.Count; ++i)
        {
            BuffInfo orginalBuff = mLstBuffInfo[i];
            bool removeBuff = true;
            for (int j = 0; j < tempInfos.Count; ++j)
            {
                if (orginalBuff.id == tempInfos[j].id && orginalBuff.endTime == tempInfos[j].endTime)
                {
                    removeBuff = false;
                    break;
                }
            }

            if (removeBuff)
            {
                BelraVexRoot.UEAttackActionMan.RemoveAttackAction(orginalBuff.playedAttID);
            }
        }

        // The buff panel is updated only while the host has this player selected; the stored list
        // and shown control buffs are always updated.
        DlgElsePlayerBuff eb = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
        if (eb != null && UEGlobal.GetHostPlayer().GetSelTarget() == CID)
        {
            eb.SetBuffInfo(tempInfos);
        }

        mLstBuffInfo = tempInfos; // update buff info
        UpdateShowControlBuff(mLstBuffInfo);
    }

    /// <summary>
    /// With the debug state option on, the head dialog shows the name of the current FSM state.
    /// </summary>
    protected override void TickPateText()
    {
        base.TickPateText();
        if (HeadDlgMan != null && UEGlobal.GetConfig().DebugSet.showState)
        {
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.State, FSM.curState.idState.ToString());
        }
    }

    /// <summary>
    /// Without a host player the base colour is used. Otherwise the tests run in this order: 3v3
    /// arena, city battle, chaos war, shared league state, PK level, invader, then the default
    /// index 6. In the arena, index 8 is used when this player's arena bit differs from the host's
    /// and 6 when it matches. The battle branch falls through to the default when neither of its
    /// tests returns.
    /// </summary>
    public override Color32 GetNameColor()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return base.GetNameColor();
        }

        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3)
        {
            if ((hostPlayer.States & (ulong)StateTypes.STATE_BATTLE_ARENA) != (States & (ulong)StateTypes.STATE_BATTLE_ARENA))
            {
                return UEUtility.GetObjectNameColor(8);
            }
            else
            {
                return UEUtility.GetObjectNameColor(6);
            }
        }
        else if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
        {
            // You are in battle of cities
            if ((CampMask & (uint)LANRAREL.UEBattlefield.ECFieldPlayerCampMask.ECBF_CAMPMASK_DEF) > 0)
            {
                return UEUtility.GetObjectNameColor(11);
            }
            else if ((CampMask & (uint)LANRAREL.UEBattlefield.ECFieldPlayerCampMask.ECBF_CAMPMASK_ATK) != 1)
            {
                return UEUtility.GetObjectNameColor(12);
            }
        }
        else if (dungeon != null && (dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR))
        {
            return UEUtility.GetObjectNameColor(12);
        }
        else if ((hostPlayer.States & (ulong)StateTypes.STATE_IN_LEAGUE) > 0 && (States & (ulong)StateTypes.STATE_IN_LEAGUE) > 0)
        {
            // Both players must have the in-league state: the same league gives index 11, a
            // different one gives 12 with the exclusive model state or 0 otherwise.
            if (GetLeagueID() == hostPlayer.GetLeagueID())
            {
                return UEUtility.GetObjectNameColor(11);
            }
            else
            {
                if (DoHaveState((ulong)LANRAREL.StateTypesEx.STATE_EXCLUSIVE_MODEL_CAN_SEE))
                {
                    return UEUtility.GetObjectNameColor(12);
                }
                else
                {
                    return UEUtility.GetObjectNameColor(0);
                }
            }
        }
        else if (PKLevel > 0)
        {
            return UEUtility.GetObjectNameColor(8);
        }
        else if (isInvader())
        {
            return UEUtility.GetObjectNameColor(10);
        }
        return UEUtility.GetObjectNameColor(6);
    }

    /// <summary>
    /// The name colour is reapplied only while the head dialog object is active in the hierarchy.
    /// </summary>
    protected override void UpdatePateName()
    {
        base.UpdatePateName();
        if (HeadDlgMan != null && HeadDlgMan.gameObject.activeInHierarchy)
        {
            HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, GetNameColor());
        }
    }

    /// <summary>
    /// On success the pending segment is cleared so Tick will not start it again; on failure it
    /// stays pending and Tick retries.
    /// </summary>
    public override bool SetPathMove(uint tid, int idx)
    {
        if (base.SetPathMove(tid, idx) == false)
        {
            return false;
        }

        mNextPathMoveIdx = -1;
        return true;
    }

    /// <summary>
    /// Only segment indexes 0 to 4 are accepted. A missing world, config or bezier path, or an
    /// index outside that range, ends the path move. A valid segment is queued and starts at once
    /// if the entity is loaded, otherwise Tick starts it later.
    /// </summary>
    public void SetPathMoveNextSeg(uint tid, int idx)
    {
        UEWorld world = UEGlobal.GetCurWorld();
        PATH_MOVE_CONFIG config = UEDataUtil.GetPathMoveConfig(tid);
        if (world == null || config == null || idx < 0 || idx >= 5)
        {
            OnEndPathMove();
            return;
        }

        UEScnDataBezier bezier = world.GetScnData(ScnDataType.SDT_BEZIER, config.check_points[idx].path_id) as UEScnDataBezier;
        if (bezier == null)
        {
            OnEndPathMove();
            return;
        }

        mNextPathMoveTID = tid;
        mNextPathMoveIdx = idx;
        PathMoveStartSeg = true; 

        if (PlayerEntity != null && PlayerEntity.IsLoaded())
        {
            SetPathMove(mNextPathMoveTID, mNextPathMoveIdx);
        }
    }

    /// <summary>
    /// Clears the pending template and segment so Tick cannot restart an ended path.
    /// </summary>
    public override void OnEndPathMove()
    {
        base.OnEndPathMove();

        mNextPathMoveTID = 0;
        mNextPathMoveIdx = -1;
    }

    /// <summary>
    /// Drops the team flag references before the base release.
    /// </summary>
    public override void Release()
    {
        mTeamLeaderFlag = null;
        mTeamMemberFlag = null;
        base.Release();
    }

    /// <summary>
    /// Plays the leave effect at the current position.
    /// </summary>
    public void PlayLeaveWorldEffect()
    {
        UEGlobal.AddSceneEffect(new EffectParam
        {
            Name= "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_LiKai00",
            Position=GetPos(),
            CanRelease = true,
        });
    }

    /// <summary>
    /// Does the same steps as Release.
    /// </summary>
    public void Destroy()
    {
        mTeamLeaderFlag = null;
        mTeamMemberFlag = null;
        base.Release(); 
    }

    /// <summary>
    /// Stops the skill visual at once, and hides the skill head text and target progress when the
    /// host has this player selected.
    /// </summary>
    public void OnGSCmdStopSkill(UEGSS2CStopSkill cmd)
    {
        FSM.skillVisual.StopSkill(true);

        // set up target progress message
        if (UEGlobal.GetHostPlayer().GetSelTarget() == CID && HeadDlgMan != null)
        {
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Skill, false);

            DlgTarget curtarget = UEGlobal.GetCurTargetUI();
            if (curtarget != null)
            {
                curtarget.HideSkillProgress();
            }
        }
    }

    /// <summary>
    /// After the base team is cleared the team role goes back to none.
    /// </summary>
    public override void ClearTeam()
    {
        base.ClearTeam();
        TeamState = ELSEPLAYER_TEAMSTATE.INTEAM_STATE_NONE;
    }

    /// <summary>
    /// When the feature switch is on and the skin is ready, every loaded part is rebuilt. Wing,
    /// servant and mount each have their id saved, cleared with 0 and set again; then equipment and
    /// the skin are reloaded.
    /// </summary>
    protected override void OnHideCounterFull()
    {
        base.OnHideCounterFull();

        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_SIMPLIFY_SKEME_2))
        {
            return;
        }

        if (PlayerEntity == null || !IsResReady(BelraVex.UEMODEL_TYPE.SKIN))
        {
            return;
        }

        if (WingEntity != null)
        {
            uint wingid = WingID;
            SetWing(0, null);
            SetWing(wingid, ChangedShapeConf);
        }

        if (Servant != null)
        {
            uint servant = Servant.GetShapeID();
            SetServant(0);
            SetServant(servant);
        }

        if (MountEntity != null)
        {
            uint mount = MountID;
            MountPet(0, false);
            MountPet(mount, false);
        }

        if (IsResReady(BelraVex.UEMODEL_TYPE.ATTACH))
        {
            // The weapon is detached and current equipment is moved into the pending array with
            // every slot marked, so the next equipment update applies each slot again.
            AttachWeapon(0);
            mNewEquipMask = 0xFFFFFFFF;
            for (int i = 0; i < Equips.Length; i++)
            {
                mNewEquips[i] = Equips[i];
                Equips[i] = 0;
            }
        }

        if (IsResReady(BelraVex.UEMODEL_TYPE.SKIN))
        {
            // The skin id is saved, the current skin cleared to 0, and the saved id requested
            // again.
            uint skin = SkinID;
            SkinID = 0;
            SetModelSkin(0);
            SetNewSkin(skin);
        }
    }
};
