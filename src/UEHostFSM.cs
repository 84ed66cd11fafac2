/*
 * Drives the host player's state machine each frame and turns input into movement. Tick first
 * rebuilds PushInfo from one of three sources: the joystick, tracing toward the target of
 * AfterMoveInstr, or the auto-move agent's next waypoint. EstimateMoveEnv then combines that push
 * with the collision data to pick a move mode and raise jump or move events, and only after that
 * does the base tick run the current state. Events reach per-state handlers through DispatchEvent,
 * and each state is built once per id and reused. StopAutoMove and StopTraceMove end those moves
 * and run the pending instruction when its target is within reach.
 */
using UnityEngine;

public class UEHostFSM: UEObjFSM
{
    /// <summary>
    /// Event payload shared with the states. The constructor installs one instance as Param, which
    /// is what lets GetEventParam cast it without a check.
    /// </summary>
    public class EventParamHP: EventParam
    {
        public byte cancel = 0;
        public uint tid = 0;
        public bool corpse;   // is the dying/dead host playing the corpse action?
        public bool stopSkill;   // stop current-cast skill when dying
        public uint interruptSkill;    // interrupt-skill-id
    }

    /// <summary>
    /// Movement request for one tick. TranslateMovePush clears it at the start of every tick and
    /// refills it, so a push lasts only while its source stays active. JoystickPush separates a
    /// stick push from a trace or auto-move push, and PushDir is flattened to the horizontal plane
    /// and normalized whenever it is set.
    /// </summary>
    public class MovePushInfo
    {
        public bool ValidPush;
        public bool JoystickPush;
        public Vector3 PushDir;
        public float Speed;

        public MovePushInfo()
        {
            Reset();
        }

        public void Reset()
        {
            ValidPush = false;
            JoystickPush = false;
            PushDir = Vector3.zero;
            Speed = 0.0f;
        }
    }

    /// <summary>
    /// Auto-move progress. The agent advances Path and DstPos by ref. The two counters time a
    /// cross-instance transport: timeCnt delays the transport progress bar, and aniCnt runs while
    /// the bar shows until the transport request is sent. IsReachAutoMoveDest reports arrival once
    /// aniCnt is full.
    /// </summary>
    public class AutoMoveInfo
    {
        public bool Moving;
        public bool Reached;
        public int Path;
        public Vector3 DstPos;
        public float DistToDstH;
        public UECounter aniCnt = null;
        public UECounter timeCnt = null;

        public AutoMoveInfo()
        {
            timeCnt = new UECounter();
            aniCnt = new UECounter();
            Reset();
        }

        public void Reset()
        {
            ResetCnt();
            Moving = false;
            Reached = false;
            Path = 0;
            DstPos = Vector3.zero;
            DistToDstH = 0.0f;
        }

        /// <summary>
        /// Pausing aniCnt puts TranslateMovePush back into the phase that waits on timeCnt before
        /// the transport bar appears.
        /// </summary>
        public void ResetCnt()
        {
            timeCnt.pause = true;
            timeCnt.period = 2000;
            timeCnt.Reset(false);
            aniCnt.pause = true;
            aniCnt.period = 2000;
            aniCnt.Reset(false);
        }
    }

    /// <summary>
    /// Tracing is read in TranslateMovePush, where it takes priority over auto-move whenever there
    /// is no stick input.
    /// </summary>
    public class TraceMoveInfo
    {
        public bool Tracing;
        public bool Reached;

        public TraceMoveInfo()
        {
            Reset();    
        }

        public void Reset()
        {
            Tracing = false;
            Reached = false;
        }
    }

    /// <summary>
    /// Installs EventParamHP as Param before anything reads it. The push, auto-move and trace
    /// records are created only here and later just reset, so those three properties stay non-null
    /// after construction.
    /// </summary>
    public UEHostFSM(UEHostPlayer hp) : base(hp)
    {
        Param = new EventParamHP();
        HostPlayer = hp;
        SkillVisual = new UESkillVisual(HostPlayer);
        PushInfo = new MovePushInfo();
        AutoMove = new AutoMoveInfo();
        TraceMove = new TraceMoveInfo();
    }

    public UEHostPlayer HostPlayer { get; private set; }
    public MovePushInfo PushInfo { get; private set; }
    public AutoMoveInfo AutoMove { get; private set; }
    public TraceMoveInfo TraceMove { get; private set; }
    /// <summary>
    /// Instruction carried out on arrival. Tracing steers toward its idTarget, and StopAutoMove and
    /// StopTraceMove run it only when the move was not cancelled and CanTouchTarget(false) holds.
    /// </summary>
    public UEHostInstr AfterMoveInstr { get; set;}
    public UESkillVisual SkillVisual { get; set; }
    public uint CurCastSkill { get; set; }

    /// <summary>
    /// Picks this tick's move mode from the push built by TranslateMovePush and the collision state
    /// in MoveCD, so it must run after that method. A dead host is skipped entirely. The mode
    /// starts as stand; being off the ground makes it fall, ground that cannot hold the host makes
    /// it slide, and otherwise a valid push makes it move.
    /// </summary>
    void EstimateMoveEnv()
    {
        UEHostStateDead DeadState = this.GetCurStateAs_Dead();
        if (DeadState != null)
            return;

        UEHostPlayer.UEMoveInfo MoveI = HostPlayer.MoveInfo;
        HostMoveCD moveCD = HostPlayer.MoveCD;

        MoveI.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_STAND;

        // A locked position, set by OnPosReset, keeps the host standing with no event until a push
        // arrives, and the first push unlocks it.
        if (MoveI.PosLock)
        {
            if (PushInfo.ValidPush)
            {
                MoveI.PosLock = false;  // host has a new move  
            }
            else
            {
                return;
            }
        }

        bool enforceMoveEvent = false;

        // The mode was reset to stand just above, so the fall and slide checks always succeed
        // here. Falling or sliding therefore requests a move event every tick, just as a push
        // does.
        if (moveCD.OnSurface == false)
        {
            if (MoveI.MoveMode != UEPlayerDef.MOVE_MODE.MOVE_FALL)
            {
                MoveI.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_FALL;
                enforceMoveEvent = true;
            }
        }
        else
        {
            if (moveCD.CanStay == false)
            {
                if (MoveI.MoveMode != UEPlayerDef.MOVE_MODE.MOVE_SLIDE)
                {
                    MoveI.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_SLIDE;
                    enforceMoveEvent = true;
                }
            }
            else if (PushInfo.ValidPush)
            {
                MoveI.MoveMode = UEPlayerDef.MOVE_MODE.MOVE_MOVE;
                enforceMoveEvent = true;
            }
        }

        // A pending jump takes precedence over the move event for this tick.
        if (MoveI.TrigJump)
        {
            this.OnEvent(EVENT_ID.EVENT_HP_JUMP);
        }
        else if ((enforceMoveEvent))
        {
            // The move event is sent only when the current state is not already move, so repeated
            // pushes do not re-enter the move state.
            if (GetCurStateAs_Move() == null)
            {
                this.OnEvent(EVENT_ID.EVENT_MOVE);
            }
        }
    }

    /// <summary>
    /// Order matters: the push is rebuilt first, then the move environment is evaluated, then the
    /// current state is ticked with any events that step raised. When the host ends up outside the
    /// move state, the meet-wall effect is switched off.
    /// </summary>
    public override void Tick(uint deltime)
    {
        TranslateMovePush(deltime);

        EstimateMoveEnv();

        base.Tick(deltime);

        if (SkillVisual != null)
        {
            SkillVisual.Tick(deltime);
        }

        if (GetCurStateAs_Move() == null)
        {
            HostPlayer.PlayMeetWallEffect(false, Vector3.zero, Vector3.up);
        }
    }

    public override EVENT_RET OnEvent(EVENT_ID evt)
    {
        return base.OnEvent(evt);
    }

    /// <summary>
    /// Makes EstimateMoveEnv hold the host in stand until the next valid push.
    /// </summary>
    public void OnPosReset()
    {
        HostPlayer.MoveInfo.PosLock = true;
    }

    /// <summary>
    /// Each typed getter checks the state id before casting and returns null for any other current
    /// state.
    /// </summary>
    public UEHostStateDead GetCurStateAs_Dead()
    {
        if (curState != null &&
            curState.idState == STATE_ID.STATE_DEAD)
        {
            return curState as UEHostStateDead;
        }

        return null;
    }
    public UEHostStateStand GetCurStateAs_Stand()
    {
        if (curState != null &&
            curState.idState == STATE_ID.STATE_STAND)
        {
            return curState as UEHostStateStand;
        }

        return null;
    }
    public UEHostStateMove GetCurStateAs_Move()
    {
        if (curState != null &&
            curState.idState == STATE_ID.STATE_MOVE)
        {
            return curState as UEHostStateMove;
        }

        return null;
    }
    public UEHostStateEnchant GetCurStateAs_Enchant()
    {
        if (curState != null &&
            curState.idState == STATE_ID.STATE_ENCHANT)
        {
            return curState as UEHostStateEnchant;
        }

        return null;
    }
    public UEHostStateSession GetCurStateAs_Session()
    {
        if (curState != null &&
            curState.idState == STATE_ID.STATE_SESSION)
        {
            return curState as UEHostStateSession;
        }

        return null;
    }
    public UEHostStateControlled GetCurStateAs_Controlled()
    {
        if (curState != null &&
            curState.idState == STATE_ID.STATE_CONTROLLED)
        {
            return curState as UEHostStateControlled;
        }

        return null;
    }
    public UEHostStatePathMove GetCurStateAs_PathMove()
    {
        if (curState != null &&
            curState.idState == STATE_ID.STATE_PATHMOVE)
        {
            return curState as UEHostStatePathMove;
        }

        return null;
    }
    public UEHoststateWeddingParade GetCurStateAs_WeddingParade()
    {
        if (curState != null &&
            curState.idState == STATE_ID.STATE_WEDDINGPARADE)
        {
            return curState as UEHoststateWeddingParade;
        }

        return null;
    }

    /// <summary>
    /// States are cached per id and reset on reuse instead of being rebuilt. An unlisted id is not
    /// cached, so later requests for it also yield null.
    /// </summary>
    protected override UEObjState CreateState(STATE_ID state)
    {
        UEObjState newState = null;

        cachedStateDic.TryGetValue(state, out newState);
        if (newState != null)
        {
            newState.ResetState();
        }
        else
        {
            switch (state)
            {
                case STATE_ID.STATE_STAND:
                    newState = new UEHostStateStand(this);
                    break;
                case STATE_ID.STATE_MOVE:
                    newState = new UEHostStateMove(this);
                    break;
                case STATE_ID.STATE_ENCHANT:
                    newState = new UEHostStateEnchant(this);
                    break;
                case STATE_ID.STATE_CONTROLLED:
                    newState = new UEHostStateControlled(this);
                    break;
                case STATE_ID.STATE_DEAD:
                    newState = new UEHostStateDead(this);
                    break;
                case STATE_ID.STATE_PATHMOVE:
                    newState = new UEHostStatePathMove(this);
                    break;
                case STATE_ID.STATE_HUGGED:
                    newState = new UEHostStateHugged(this);
                    break;
                case STATE_ID.STATE_WEDDINGPARADE:
                    newState = new UEHoststateWeddingParade(this);
                    break;
                default:
                    break;
            }
            if (newState != null)
            {
                cachedStateDic.Add(state, newState);
            }
        }

        return newState;
    }

    /// <summary>
    /// Routes an event to the current state's handler. If the current state is not a UEHostState,
    /// or the event has no case here, the result is NORESPONSE and no state is called.
    /// </summary>
    protected override EVENT_RET DispatchEvent(EVENT_ID evt)
    {
        UEHostState hostState = curState as UEHostState;
        if (hostState == null)
        {
            return EVENT_RET.NORESPONSE;
        }

        EVENT_RET RS = EVENT_RET.NORESPONSE;

        switch (evt)
        {
            case EVENT_ID.EVENT_STAND:
                RS = hostState.OnEvent_Stand();
                break;
            case EVENT_ID.EVENT_DEAD:
                RS = hostState.OnEvent_Dead();
                break;
            case EVENT_ID.EVENT_REVIVE:
                RS = hostState.OnEvent_Revive();
                break;
            case EVENT_ID.EVENT_CONTROLLED:
                RS = hostState.OnEvent_Controlled();
                break;
            case EVENT_ID.EVENT_HUGGED:
                RS = hostState.OnEvent_Hugged();
                break;
            case EVENT_ID.EVENT_MOVE:
                RS = hostState.OnEvent_Move();
                break;
            case EVENT_ID.EVENT_PERFORM:
                RS = hostState.OnEvent_Perform();
                break;
            case EVENT_ID.EVENT_SKILLMOVE:
                RS = hostState.OnEvent_SkillMove();
                break;
            case EVENT_ID.EVENT_STARTSESSION:
                RS = hostState.OnEvent_StartSession();
                break;
            case EVENT_ID.EVENT_STOPSESSION:
                RS = hostState.OnEvent_StopSession();
                break;
            case EVENT_ID.EVENT_PATHMOVE:
                RS = hostState.OnEvent_PathMove();
                break;
            case EVENT_ID.EVENT_HP_CANCEL:
                RS = hostState.OnEvent_Cancel();
                break;
            case EVENT_ID.EVENT_HP_JUMP:
                RS = hostState.OnEvent_Jump();
                break;
            case EVENT_ID.EVENT_HP_TOUCHDOWN:
                RS = hostState.OnEvent_TouchDown();
                break;
            case EVENT_ID.EVENT_HP_TRACE:
                RS = hostState.OnEvent_Trace();
                break;
            case EVENT_ID.EVENT_HP_SERVMOVE:
                RS = hostState.OnEvent_ServMove();
                break;
            case EVENT_ID.EVENT_HP_LOOT:
                RS = hostState.OnEvent_Loot();
                break;
            case EVENT_ID.EVENT_HP_MINE:
                RS = hostState.OnEvent_Mine();
                break;
            case EVENT_ID.EVENT_HP_USE:
                RS = hostState.OnEvent_Use();
                break;
            case EVENT_ID.EVENT_HP_SERVICE:
                RS = hostState.OnEvent_ServMove();
                break;
            case EVENT_ID.EVENT_HP_RESETPOS:
                RS = hostState.OnEvent_ResetHostPos();
                break;
            case EVENT_ID.EVENT_HP_AUTOMOVE:
                RS = hostState.OnEvent_AutoMove();
                break;
            case EVENT_ID.EVENT_INTERRUPT_SKILL:
                RS = hostState.OnEvent_InterruptSkill();
                break;
            case EVENT_ID.EVENT_WEDDINGPARADE:
                RS = hostState.OnEvent_Parade();
                break;
            default:
                break;
        }

        return RS;
    }

    /// <summary>
    /// Ends auto-move. When not cancelled, the pending instruction runs only if the host can
    /// already reach its target; otherwise it is skipped without notice. The auto-move data, the
    /// global agent and the transport progress bar are then reset whether or not the instruction
    /// ran.
    /// </summary>
    public void StopAutoMove(bool cancelled)
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            hostPlayer.AutoMountTraceTask = false;
        }

        UEHostInstr afterInstr = AfterMoveInstr;

        // execute follow instruction when auto-arriving-end
        if (false == cancelled)
        {
            if (afterInstr != null && afterInstr.CanTouchTarget(false) == true)
            {
                afterInstr.Excute();
                afterInstr = null;
            }
        }
        AutoMove.Reset();
        UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();

        if (agent != null)
        {
            agent.Reset();
        }
        var progress = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.Transport);
        if (progress != null)
        {
            progress.Hide();
        }
    }

    /// <summary>
    /// Applies the same arrival rule as StopAutoMove to the trace target. Only TraceMove is reset
    /// afterwards; auto-move state is left as it is.
    /// </summary>
    public void StopTraceMove(bool cancelled)
    {
        if (false == cancelled)
        {
            if (AfterMoveInstr != null && AfterMoveInstr.CanTouchTarget(false) == true)
            {
                UEHostInstr afterInstr = AfterMoveInstr;
                if (afterInstr.CanTouchTarget(false) == true)
                {
                    afterInstr.Excute();
                    afterInstr = null;
                }
            }
        }

        TraceMove.Reset();
    }

    /// <summary>
    /// Fills PushInfo for this tick in priority order: joystick, then tracing, then auto-move. A
    /// later source is considered only when no earlier one produced a valid push.
    /// </summary>
    private void TranslateMovePush(uint deltime)
    {
        PushInfo.Reset();

        UEHostPlayer.UEMoveInfo MoveI = HostPlayer.MoveInfo;

        // joystick push
        if (MoveI.JoystickDir != Vector2.zero)
        {
            UEGameCamCtrl CurCam = UEGlobal.GetGameRun().CamCtrlMan.GetCurCtrlAsGame();
            Transform CamTrans =  BelraVex.BelraVexRoot.UECamera.CameraMain.transform;
            if (CurCam != null && CamTrans != null)
            {
                // Stick x maps to camera right and stick y to camera forward. For example, stick
                // (0,1) with the camera pitched down gives a forward vector with negative y, which
                // is zeroed and renormalized so the host moves level. Speed comes from
                // GetMoveSpeed however far the stick is pushed.
                PushInfo.PushDir = CamTrans.right * MoveI.JoystickDir.x + CamTrans.forward * MoveI.JoystickDir.y;
                PushInfo.Speed = HostPlayer.GetMoveSpeed();

                PushInfo.PushDir.y = 0.0f;
                PushInfo.PushDir.Normalize();
                PushInfo.ValidPush = true;
                PushInfo.JoystickPush = true;
            }
        }

        if (!PushInfo.ValidPush)
        {
            // trace move
            if (TraceMove.Tracing)
            {
                // With no pending instruction the lookup uses id 0. A missing or dead target ends
                // the trace as cancelled, so the instruction is not run.
                long TargetID = AfterMoveInstr == null ? 0 : AfterMoveInstr.idTarget;
                UEObject srvObj = UEGlobal.GetObject(TargetID, 0, false);

                if (srvObj == null || srvObj.IsDead())
                {
                    StopTraceMove(true);
                    return;
                }

                // Only these five instruction kinds steer the host. Any other kind leaves the push
                // invalid, so tracing it produces no movement.
                switch (AfterMoveInstr.instrType)
                {
                    case UEHostInstr.INSTR_TYPE.INSTR_LOOT:
                    case UEHostInstr.INSTR_TYPE.INSTR_PICK:
                    case UEHostInstr.INSTR_TYPE.INSTR_MINE:
                    case UEHostInstr.INSTR_TYPE.INSTR_TALK:
                    case UEHostInstr.INSTR_TYPE.INSTR_CASTSKILL:
                        {
                            Vector3 TargetPos = UEObjectUtil.GetObjPosAsSkillTarget(TargetID);
                            if (TargetPos == UEGlobal.INVALID_POS)
                            {
                                StopTraceMove(true);
                                return;
                            }
                            
                            PushInfo.ValidPush = true;
                            PushInfo.JoystickPush = false;
                            PushInfo.PushDir = TargetPos - HostPlayer.GetPos();
                            PushInfo.PushDir.y = 0.0f;
                            PushInfo.PushDir.Normalize();
                            PushInfo.Speed = HostPlayer.GetMoveSpeed();
                            
                        }
                        break;
                    default:
                        break;
                }
            }
            // auto move
            else if (AutoMove.Moving)
            {
                UEAutoMoveAgent agent = UEGlobal.GetAutoMoveAgent();
                if (agent == null)
                {
                    StopAutoMove(true);
                    return;
                }

                // The agent advances Path and DstPos by ref. A false result means there is no
                // further point in this map, and auto-move stops as cancelled.
                if (agent.GetNextPosInCurrentMap(ref AutoMove.Path, ref AutoMove.DstPos))
                {
                    if (agent.isCrossInstance)
                    {
                        UEProgressDescriptorBase progress = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.Transport);

                        // Fighting restarts the transport wait every tick and hides the bar, so
                        // the transport cannot go ahead until combat ends.
                        if (HostPlayer.Fighting)
                        {
                            AutoMove.aniCnt.pause = true;
                            AutoMove.aniCnt.Reset(false);
                            AutoMove.timeCnt.Reset(false);

                            if (progress != null)
                            {
                                progress.Hide();
                            }
                        }
                        
                        // reset-count mode
                        if (AutoMove.aniCnt.pause)
                        {
                            // Phase one of the transport: timeCnt counts while aniCnt is paused.
                            // When IncCounter returns true, aniCnt starts and the bar is shown for
                            // aniCnt.period * 0.001f, so a period of 2000 becomes 2.0.
                            if (AutoMove.timeCnt.IncCounter(deltime))
                            {
                                AutoMove.aniCnt.pause = false;
                                if (progress != null)
                                {
                                    progress.Show(0.0f, AutoMove.aniCnt.period * 0.001f, true, true);
                                }
                            }

                            float TransRadius = 0.0f;
                            if (agent.GetCurTransRadius(ref TransRadius))
                            {
                                float DistToTrans = BelraVex.UEMathUtil.MagnitudeH(HostPlayer.GetPos() - AutoMove.DstPos);
                                // Once the host is inside the transport radius, the bar is hidden
                                // and aniCnt is set one below its period (1999 of 2000), so the
                                // next increment fills it.
                                if (DistToTrans <= TransRadius)
                                {
                                    if (progress != null)
                                    {
                                        progress.Hide();
                                    }
                                    AutoMove.aniCnt.pause = false;
                                    AutoMove.aniCnt.counter = AutoMove.aniCnt.period - 1;
                                }
                            }
                        }
                        else if (AutoMove.aniCnt.IsFull() == false)
                        {
                            // Phase two: aniCnt counts up, and on the tick where IncCounter
                            // returns true the transport request is sent with the link and
                            // destination map from the agent. After that, IsFull blocks any
                            // further request.
                            if (AutoMove.aniCnt.IncCounter(deltime))
                            {
                                int TransLinkID = -1;
                                int DestMapID = -1;
                                if (agent.GetTransDestInfo(ref TransLinkID, ref DestMapID))
                                {
                                    UEC2SCmd.UEGSC2STransport(TransLinkID, DestMapID);
                                }
                            }
                        }
                    }
                    // The host keeps walking toward DstPos during both phases, and DistToDstH
                    // records the horizontal distance still to cover.
                    PushInfo.ValidPush = true;
                    PushInfo.JoystickPush = false;

                    PushInfo.PushDir = AutoMove.DstPos - HostPlayer.GetPos();
                    PushInfo.PushDir.y = 0.0f;
                    PushInfo.PushDir.Normalize();
                    PushInfo.Speed = HostPlayer.GetMoveSpeed();

                    AutoMove.DistToDstH = BelraVex.UEMathUtil.MagnitudeH(HostPlayer.GetPos() - AutoMove.DstPos);
                }
                else
                {
                    StopAutoMove(true);
                }
            }
        }
    }

    public bool IsMoveState()
    {
        return IsAllMoveBaseState((int)GetCurStateID());
    }

    /// <summary>
    /// Only STATE_MOVE counts here; path move and every other state return false.
    /// </summary>
    public bool IsAllMoveBaseState(int stateId)
    {
        if (stateId == (int)STATE_ID.STATE_MOVE)
        {
            return true;
        }

        return false;
    }

    public EventParamHP GetEventParam()
    {
        return (EventParamHP)Param;
    }

    /// <summary>
    /// True only while auto-moving and once aniCnt has filled, that is, after the transport timing
    /// has run out.
    /// </summary>
    public bool IsReachAutoMoveDest()
    {
        if (AutoMove.Moving && AutoMove.aniCnt.IsFull())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Plays the begin-fight or finish-fight action depending on PrepareFighting. If the host is
    /// standing, the stand action is then replayed so the idle pose matches the new combat state.
    /// </summary>
    public void OnFighingStateChanged()
    {
        if (HostPlayer == null)
        {
            return;
        }

        if (HostPlayer.PrepareFighting)
        {
            HostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_BEGIN_FIGHT, false, false);
        }
        else
        {
            HostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_FINISH_FIGHT, false, false);
        }

        UEHostStateStand StandState = GetCurStateAs_Stand();
        if (StandState != null)
        {
            HostPlayer.PlayStandAction(false, false);
        }
    }

    /// <summary>
    /// Only a standing host is affected, and its stand action is replayed.
    /// </summary>
    public void OnDyingStateChanged() 
    {
        UEHostStateStand StandState = GetCurStateAs_Stand();
        if (StandState != null && HostPlayer != null)
        {
            HostPlayer.PlayStandAction(false, false);
        }
    }

    public void OnFloatingStateChanged() 
    {
        if (HostPlayer == null)
        {
            return;
        }

        // The float-over action plays only once floating has ended.
        if (HostPlayer.IsFloating() == false)
        {
            HostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_OVER, false, false);
        }
        
        UEHostStateStand StandState = GetCurStateAs_Stand();
        if (StandState != null)
        {
            HostPlayer.PlayStandAction(false, false);
        }
    }
}
