/*
 * Host movement state, driven each tick by the player's move mode. Tick yields to a moving skill
 * visual, cancels auto-move and trace on a joystick push, and once a 3000-period counter fills may
 * request the active mount. It then dispatches walk, fall or slide; these set mToStop rather than
 * leaving, and a later tick that sees stand mode, or mToStop with no mode change, stamps the final
 * position and changes to stand. Trace and auto-move events run a reachable pending instruction or
 * start that navigation, and leaving stops whichever navigation is active.
 */
using System;
using BelraVex;
using UEPlayerDef;
using UnityEngine;

/// 主角客户端逻辑自身-状态-移动
public class UEHostStateMove : UEHostState
{
    /// <summary>
    /// Set in Tick_Walk when a jump triggers without a valid push, and cleared by ResetState.
    /// </summary>
    bool mStandJump = false;        //! 原地起跳
    int mBeforeTransCnt = 0;        //! 传送门传送之前的设置
    int mAfterTransCnt = 0;        //! 传送门传送之后的设置

    //移动状态，参数
    bool mMeetSlope = false;
    

    /// <summary>
    /// Mode seen on the previous tick; OnTickMove compares against it to detect a change.
    /// </summary>
    MOVE_MODE mLastMoveMode = MOVE_MODE.MOVE_STAND;	                //!< 上一次的移动状态

    /// <summary>
    /// Stays set until ResetState, so once raised, any tick with no mode change leaves for stand.
    /// </summary>
    bool mToStop = false;	                //! 是否即将停止移动，用于让客户端播放这一帧的移动动作
    bool mRequestMount = false;				//! 自动寻路自动上坐骑的请求

    /// <summary>
    /// Delay before the auto-mount check; its period of 3000 is set in ResetState.
    /// </summary>
    UECounter mCounter;

    public UEHostStateMove(UEHostFSM fsm) : base(fsm)
    {
        this.idState = STATE_ID.STATE_MOVE;
        // ResetState reads mHostPlayer.MoveCtrl, so the FSM must already hold its player when this
        // state is built.
        ResetState();
    }

    public override void ResetState()
    {
        base.ResetState();

        mStandJump = false;

        mMeetSlope = false;
        mToStop = false;
        mRequestMount = false;

        /// 移动相关
        mHostPlayer.MoveCtrl.LastSevPos = mHostPlayer.GetPos();
        mLastMoveMode = MOVE_MODE.MOVE_STAND;
        // A fresh counter each reset, so the auto-mount wait starts over; Tick adds GetTickTime to
        // it until IsFull.
        mCounter = new UECounter();
        mCounter.period = 3000;
        mCounter.Reset(false);
    }

    ////! -----传送门基础配置-----
    public void PrepareTransmit()
    {
        // Sets the pre-transmit count to 2000; AfterTransmit clears it and stores the
        // post-transmit count it is given.
        mBeforeTransCnt = 2000;
    }

    public void AfterTransmit(int cnt)
    {
        mBeforeTransCnt = 0;
        mAfterTransCnt = cnt;
    }

    #region 状态事件

    /// <summary>
    /// Plays the stand pose without leaving the move state, using the revive flag from the FSM's
    /// stand parameter.
    /// </summary>
    override public EVENT_RET OnEvent_Stand()
    {
        /// 缓存复活标记
        bool revive = mObjFSM.Param.Stand.revive;
        if (null != mHostPlayer)
        {
            mHostPlayer.PlayStandAction(false, revive);
        }

        return EVENT_RET.PROCESSED;
    }

    override public EVENT_RET OnEvent_Trace()
    {
        // Without a pending after-move instruction there is no trace target, so the state ends.
        if (null == mHostFSM.AfterMoveInstr)
        {
            ChangeToStand();
            return EVENT_RET.PROCESSED;
        }

        // 终止当前的自动寻路和跑步追踪
        mHostFSM.StopAutoMove(true);
        // Auto-move and tracing are exclusive: auto-move is stopped above, then tracing restarts
        // from a reset.
        mHostFSM.TraceMove.Reset();
        mHostFSM.TraceMove.Tracing = true;

        return EVENT_RET.PROCESSED;
    }

    override public EVENT_RET OnEvent_AutoMove()
    {
        /// 检查是否有此任务！
        if (null != mHostFSM.AfterMoveInstr && mHostFSM.AfterMoveInstr.CanTouchTarget())
        {
            // A pending instruction that can already reach its target is cleared from the FSM and
            // executed instead of walking to it.
            UEHostInstr ins = mHostFSM.AfterMoveInstr;
            mHostFSM.AfterMoveInstr = null;
            if (null != ins)
            {
                ins.Excute();
                ins = null;
            }
        }

        // Also reached after the execution above, which cleared AfterMoveInstr, so that path ends
        // in stand unless a new instruction was set in the meantime.
        if (null == mHostFSM.AfterMoveInstr)
        {
            ChangeToStand();
            return EVENT_RET.PROCESSED;
        }

        // 终止当前的自动寻路和跑步追踪
        mHostFSM.StopTraceMove(true);
        mHostFSM.AutoMove.Reset();
        mHostFSM.AutoMove.Moving = true;

        ////判断是否跨地图了，寻路结束之前，不需要跨地图
        UEAutoMoveAgent autoMove = UEGlobal.GetAutoMoveAgent();
        // Without an agent there is no path, so the auto-move just started is stopped again.
        if (null == autoMove)
        {
            mHostFSM.StopAutoMove(true);
        }
        else if (autoMove.isCrossInstance)
        {
            mHostFSM.AutoMove.timeCnt.pause = false;
        }

        return EVENT_RET.PROCESSED;
    }
    #endregion

    #region 虚函数

    void FinishMove(bool lockpos)
    {
        mLastMoveMode = MOVE_MODE.MOVE_STAND;
    }

    /// <summary>
    /// Returns true only when the mode differs from last tick, and records it. Entering fall resets
    /// the move CD info: last MOVE_MOVE, now MOVE_FALL resets, stores fall and returns true; the
    /// next tick still in MOVE_FALL returns false.
    /// </summary>
    bool OnTickMove(MOVE_MODE mode)
    {
        if (mode == mLastMoveMode)
        {
            return false;
        }

        HostMoveCD cd = mHostPlayer.MoveCD;
        if (mode == MOVE_MODE.MOVE_FALL)
        {
            cd.ResetCDInfo();
        }
        else if (mode == MOVE_MODE.MOVE_SLIDE)
        {

        }

        mLastMoveMode = mode;
        return true;
    }

    public override bool Tick(UInt32 deltime)
    {
        if (!base.Tick(deltime)) { return false; }
        UEWorld world = UEGlobal.GetCurWorld();
        ///缺少数据：没有地图
        if (null == world) { return false; }
  

        // While the skill visual moves the character, this state does no movement of its own this
        // tick.
        if (mHostFSM.SkillVisual.IsMoving())
        {
            return true;
        }

        #region 寻路追踪
        // A joystick push overrides navigation: auto-move and trace both stop.
        if (mHostFSM.PushInfo.JoystickPush)
        {
            mHostFSM.StopAutoMove(true);
            mHostFSM.StopTraceMove(true);
        }

        if (!mCounter.IsFull())
        {
            mCounter.IncCounter(UEGlobal.GetTickTime());
        }
        else if (mHostPlayer.MountID == 0 && !this.mRequestMount && !mHostPlayer.Fighting && !mHostPlayer.PrepareFighting && mHostPlayer.AutoMountTraceTask && world.InstInfo != null && !world.InstInfo.ForbidRide)
        {
            // Reached only once the counter is full and the player is unmounted, has not yet
            // requested a mount, is neither fighting nor preparing to fight, has
            // AutoMountTraceTask set, and the instance does not forbid riding.
            var mounts = UEGlobal.GetHostMount();
            if (null != mounts && mounts.ActiveMount > 0)
            {
                if (mounts.CanCurMountBeCalled((int)mounts.ActiveMount) || mounts.BeInTimeLimitActiveState((int)mounts.ActiveMount))
                {
                    mounts.RequestMount(1, (int)mounts.ActiveMount);
                    // Blocks repeat mount requests until ResetState.
                    mRequestMount = true;
                }
            }
        }
        #endregion 寻路追踪

        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;

        // True on a mode change; a pending mToStop then waits one more tick unless the new mode is
        // stand.
        bool isTransfer = this.OnTickMove(moveInfo.MoveMode);
        ///要停止移动了, 最后更新一下MakTime
        MOVE_MODE newMoveMode = moveInfo.MoveMode;
        if (MOVE_MODE.MOVE_STAND == newMoveMode || (!isTransfer && mToStop))
        {
            // Stamps the current position and facing, then clears the clip velocity before the
            // change to stand.
            mHostPlayer.MoveCtrl.UpdateMoveStamp(mHostPlayer.GetPos(), mHostPlayer.GetDir(), false, true, false, BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE);

            HostMoveCD cd = mHostPlayer.MoveCD;
            cd.ClipVel = Vector3.zero;
            ChangeToStand();
            return true;
        }
        else if (MOVE_MODE.MOVE_FALL == moveInfo.MoveMode)
        {
            this.Tick_Fall(deltime);
        }
        else if (MOVE_MODE.MOVE_SLIDE == moveInfo.MoveMode)
        {
            this.Tick_Slide(deltime);
        }
        else if (MOVE_MODE.MOVE_MOVE == moveInfo.MoveMode)
        {
            this.Tick_Walk(deltime);
        }
        return true;
    }
    private void TickAutoMove(uint deltime)
    {
    }

    private void TickTraceMove(UInt32 delTime)
    {
    }

    /// <summary>
    /// Walks by the FSM push: an invalid push requests a stop, reaching the auto-move destination
    /// only stops the move animation, and otherwise the player is moved, faced, stamped and
    /// animated, after which navigation progress decides whether to stop.
    /// </summary>
    private void Tick_Walk(UInt32 deltime)
    {
        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;
        UEHostMove moveCtrl = mHostPlayer.MoveCtrl;
        
        float moveSpeed = mHostPlayer.GetMoveSpeed();

        /// 判断是否原地按下跳跃键，影响动作上不能播放走路而是站立，为了区分于上坡的情况
        if (moveInfo.TrigJump)
        {
            // A jump with no valid push counts as jumping in place.
            mStandJump = !mHostFSM.PushInfo.ValidPush;
        }

        UEHostFSM.MovePushInfo pushInfo = mHostFSM.PushInfo;
        ///推动方向和速度无效
        if (false == pushInfo.ValidPush)
        {
            mToStop = true;
            return;
        }

        // Only the move-layer animation stops here; position and mToStop are left unchanged.
        if (mHostFSM.IsReachAutoMoveDest())
        {
            mHostPlayer.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
            return;
        }

        var prePos = mHostPlayer.GetPos();
        // The new position comes from push direction, speed and deltime; prePos is kept to measure
        // this tick's horizontal step.
        Vector3 newPos = moveCtrl.GroundMove(pushInfo.PushDir, pushInfo.Speed, deltime, 0.0f);

        mHostPlayer.SetPos(newPos);
        // With a locked facing the player moves without turning.
        if (!mHostPlayer.LockingFace)
        {
            mHostPlayer.SetDestDir(pushInfo.PushDir);
        }
        moveCtrl.UpdateMoveStamp(newPos, pushInfo.PushDir, pushInfo.JoystickPush, false, false, BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE);

        mHostPlayer.PlayMoveAction(pushInfo.PushDir, UEPlayerUtil.GetMoveActPlaySpeed(pushInfo.Speed, mHostPlayer.PrepareFighting));

        // A block requests a stop only while auto-moving or tracing; plain joystick walking keeps
        // pushing against it.
        if (moveCtrl.MoveBlocked)
        {
            if (mHostFSM.AutoMove.Moving)
            {
                mToStop = true;
            }
            else if (mHostFSM.TraceMove.Tracing)
            {
                mToStop = true;
            }
        }
        else if (mHostFSM.AutoMove.Moving)
        {
            #region 持续寻路的步数更新

            if (null != mHostFSM.AfterMoveInstr && mHostFSM.AfterMoveInstr.CanTouchTarget())
            {
                mToStop = true;
            }
            else
            {
                UEAutoMoveAgent autoMove = UEGlobal.GetAutoMoveAgent();
                if (null == autoMove)
                {
                    mHostFSM.StopAutoMove(true);
                    return;
                }

                // Horizontal distance covered this tick, compared with the remaining horizontal
                // distance to the current path point.
                float distH = UEMathUtil.MagnitudeH(newPos - prePos);

                // On the last step, covering the remaining distance in one tick stops the move. On
                // earlier steps it advances Path instead, unless the rest of the route lies
                // outside the current map. With DistToDstH 0.3 and a 0.5 step on a middle segment,
                // Path is incremented.
                if (autoMove.IsMoveIndexIsLastOfTheMove(mHostFSM.AutoMove.Path))
                {
                    if (distH >= mHostFSM.AutoMove.DistToDstH)
                    {
                        UnityEngine.Debug.LogError("moveDist >= mHostFSM.AutoMove.DistToDstH ----- ");
                        mToStop = true;
                    }
                }
                else
                {
                    if (distH >= mHostFSM.AutoMove.DistToDstH && !autoMove.IsMoveIndexIsLastInCurMap(mHostFSM.AutoMove.Path)/*判断是否后面都是非本场景的任务，如果是，走完当前场景*/)
                    {
                        mHostFSM.AutoMove.Path++;
                    }
                }

            }
            #endregion
        }
        else if (mHostFSM.TraceMove.Tracing)
        {
            // While preparing to fight but not yet fighting, tracing resets both the preparation
            // and the out-of-fight counters each tick.
            if (mHostPlayer.PrepareFighting && !mHostPlayer.Fighting)
            {
                mHostPlayer.CntPrepareFighting.Reset(false);
                mHostPlayer.CntOutOfFighting.Reset(false);
            }



            // Tracing stops once the instruction is gone or its target is in reach.
            if (null == mHostFSM.AfterMoveInstr || mHostFSM.AfterMoveInstr.CanTouchTarget())
            {
                mToStop = true;
            }
        }
    }

    /// <summary>
    /// Falling clears the current instance's auto-move path. It then either lands, zeroing actual
    /// and horizontal clip velocity and requesting a stop, or moves along the actual velocity.
    /// </summary>
    private void Tick_Fall(UInt32 deltime)
    {
        ////离开自动寻路
        UEAutoMoveAgent autoMove = UEGlobal.GetAutoMoveAgent();
        if (null != autoMove)
        {
            autoMove.ClearCurrentInstancePath();
        }

        ///应用物理模拟值
        Vector3 prePos = mHostPlayer.GetPos();

        HostMoveCD myCD = mHostPlayer.MoveCD;
        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;

        ///落地时减缓速度
        if (myCD.OnSurface)
        {
            myCD.ActualVel = Vector3.zero;
            myCD.ClipVel.x = 0;
            myCD.ClipVel.z = 0;
            mToStop = true;
        }
        else
        {
            /// 移动指定距离
            Vector3 normal = myCD.ActualVel;
            // Normalize turns normal into a unit vector in place and returns the length; ActualVel
            // (0,-3,4) gives length 5 and direction (0,-0.6,0.8).
            float actualVelMagnitude = UEMathUtil.Normalize(ref normal);

            /// 让客户端物理参数末端速度尽量趋近于0.
            if (actualVelMagnitude < 0.0001f)
            {
                // Speeds below 0.0001 count as zero, so no tiny drift move is applied.
                normal = Vector3.zero;
                actualVelMagnitude = 0.0f;
            }

            UEHostMove moveCtrl = mHostPlayer.MoveCtrl;
            Vector3 newPos = moveCtrl.GroundMove(normal, actualVelMagnitude, deltime, 0.0f);
            mHostPlayer.SetPos(newPos);

            ///碰到阻挡，中断浮空
            if(moveCtrl.MoveBlocked)
            {
                // A block mid-fall cancels horizontal velocity the same way landing does.
                myCD.ActualVel = Vector3.zero;
                myCD.ClipVel.x = 0;
                myCD.ClipVel.z = 0;
                mToStop = true;
            }
            moveCtrl.UpdateMoveStamp(newPos, Vector3.zero, false, false, false, BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE);
        }

    }

    /// <summary>
    /// Slides along the push direction at move speed. The slope friction from MeetSlope bounds the
    /// vertical clip velocity, and a blocked slide keeps the old position, locks it and requests a
    /// stop.
    /// </summary>
    private void Tick_Slide(uint deltime)
    {
        ////离开自动寻路
        UEAutoMoveAgent autoMove = UEGlobal.GetAutoMoveAgent();
        if (null != autoMove)
        {
            autoMove.ClearCurrentInstancePath();
        }

        UEHostPlayer.UEMoveInfo moveInfo = mHostPlayer.MoveInfo;
        UEHostMove moveCtrl = mHostPlayer.MoveCtrl;
        HostMoveCD myCD = mHostPlayer.MoveCD;

        /// 计算滑动信息，应用在更新和物理系统模拟
        UEHostFSM.MovePushInfo pushInfo = mHostFSM.PushInfo;
        float moveSpeed = mHostPlayer.GetMoveSpeed();

        ///计算滑动方向和滑动速度
        Vector3 vDir = pushInfo.PushDir;

        /// 静止状态速度为零，为了应用物理摩擦系数
        if (vDir.sqrMagnitude < 0.0001f)
        {
            vDir = Vector3.zero;
            moveSpeed = 0.0f;
        }

        ///计算地形坡度动态摩擦系数，直接影响静态摩擦系数：mu=sin(beta)
        float slopeFriction = 0.0f;
        mMeetSlope = moveCtrl.MeetSlope(vDir, ref slopeFriction);
        // slopeFriction, filled by MeetSlope, is the floor passed to ClampFloor for the vertical
        // clip velocity.
        UEMathUtil.ClampFloor<float>(ref myCD.ClipVel.y, -slopeFriction);

        /// 移动指定距离
        Vector3 prePos = mHostPlayer.GetPos();
        Vector3 newPos = moveCtrl.GroundMove(vDir, moveSpeed, deltime, 0.0f);
        // A blocked slide neither moves nor stamps; it sets PosLock together with the stop
        // request.
        if (moveCtrl.MoveBlocked)
        {
            mToStop = true;
            moveInfo.PosLock = true;
        }
        else
        {
            mHostPlayer.SetPos(newPos);
            /// 同步滑落移动信息
            moveCtrl.UpdateMoveStamp(newPos, vDir, false, false, false, BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE);
        }
    }

    private void ChangeToStand()
    {
        ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }
    #endregion

    #region 虚函数
    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        // The move animation stops on every exit; after that only one navigation is stopped, and
        // trace takes priority over auto-move.
        mHostPlayer.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);

        // 寻路结束
        if (mHostFSM.TraceMove.Tracing)
        {
            mHostFSM.StopTraceMove(true);
        }
        // 持续寻路结束
        else if (mHostFSM.AutoMove.Moving)
        {
            mHostFSM.StopAutoMove(true);
        }
    }
    #endregion

}
