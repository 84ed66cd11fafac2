/*
 * Host path-move state that carries the player along configured bezier segments, one check point
 * at a time. OnEvent_PathMove reads the config id and check index from the FSM parameter, leaves
 * fight preparation, starts the first segment and pulls the camera out to its maximum distance.
 * Each tick either advances the walker and syncs pose, position and move stamp, or, once a segment
 * ends, reports it and waits for the stay counter before binding the next check point. Running out
 * of check points, or ForceEndPathMove, sets mFinished so the next tick restores movement data and
 * changes to stand.
 */
using System;
using BelraVex;
using UnityEngine;

/// 主角客户端逻辑自身-状态-漫游
public class UEHostStatePathMove : UEHostState
{
    protected UInt32 mConfID;	//! 读表用的漫游相关ID
    protected Int32 mCheckIdx;	//! ！！！ 不再是走完后即将去的位置，而是表示 当前已经去过的位置，即指向将要执行的walker
    /// <summary>
    /// Stay timer after each segment; its period comes from the check point and is stretched while
    /// a QTE is pending.
    /// </summary>
    protected UECounter mCntStay = null;
    /// <summary>
    /// True from the start of a segment until the tick that sees the walker stop, so the
    /// end-of-segment work runs once per segment.
    /// </summary>
    protected bool mMove = false;
    protected bool mFinished = false;
    protected UInt32 mQTEID = 0;	//! 当前漫游环节涉及的QTE会话ID

    /// <summary>
    /// Camera distance before the move, or -1 when there was no game camera, in which case leaving
    /// skips the restore.
    /// </summary>
    protected float oriCamDestDis;

    public UEHostStatePathMove(UEHostFSM fsm) : base(fsm)
    {
        idState = STATE_ID.STATE_PATHMOVE;
        ResetState();
    }

    #region 虚函数
    public Vector3 PushDir { get; private set; }

    public override void ResetState()
    {
        base.ResetState();
        // Created once and kept across resets; only its period changes per segment.
        if (null == mCntStay)
        {
            mCntStay = new UECounter();
        }

        mMove = false;
        mFinished = false;
    }

    public override bool Tick(UInt32 deltime)
    {
        base.Tick(deltime);

        if (mFinished)
        {
            ChangeToStand();
            return true;
        }

        // Walker, stay counter and move time all advance by the game's real tick time, not by
        // deltime.
        UInt32 lastTick = UEGlobal.GetGame().RealTickTime;

        UEBezierWalker walker = mHostPlayer.PathMoveWalker;
        if (null != walker && walker.Walking)
        {
            walker.Tick(lastTick);

            Vector3 dir = walker.GetMoveDir();
            var specialFlag = walker.GetSpecialMoveFlag(false);
            /// 正常去找漫游动作
            if (0 == mHostPlayer.PathMoveType)
            {
                mHostPlayer.TickPathMoveGround(dir, specialFlag);
            }
            else
            {
                mHostPlayer.TickPathMoveFlyPose(lastTick, dir, specialFlag);
            }

            /// 检查漫游过程中是否会触发下一个漫游
            mHostPlayer.CheckPathMove(lastTick, false);

            /// 外部位置 = 内部位置 + 偏移位置！！！
            Vector3 pos = walker.GetPos();
            mHostPlayer.SetPos(pos);

            mHostPlayer.MoveCtrl.AddMoveTime(lastTick);

            /// 向服务器同步一下位置
            mHostPlayer.MoveCtrl.UpdateMoveStamp(pos, dir, false, false, true, specialFlag);
        }
        else
        {
            /// 如果刚刚走停，确保走停投射点！
            if (mMove)
            {
                mMove = false;

                /// 特别处理一下漫游逻辑.
                SPECIAL_MOVE specialFlag = null != walker ? walker.GetSpecialMoveFlag(true) : SPECIAL_MOVE.SPECIAL_PM_NONE;
                // Without a walker, SPECIAL_PM_NONE is passed to the end action.
                mHostPlayer.PlaySpecialPathMoveAction(specialFlag);

                mHostPlayer.CheckPathMove(lastTick, true);
                mHostPlayer.MoveCtrl.AddMoveTime(lastTick);
                mHostPlayer.MoveCtrl.UpdateMoveStamp(mHostPlayer.GetPos(), mHostPlayer.GetDir(), false, true, true, specialFlag);
                // Sends the segment-end command with the path TID and the current segment index.
                UEC2SCmd.CmdPathMoveSegEnd(mHostPlayer.PathMoveTID, mHostPlayer.PathMoveIndex);
            }

            /// 走完指定停留时间后进入下一个
            mCntStay.IncCounter(lastTick);
            if (mCntStay.IsFull())
            {
                UEWorld world = UEGlobal.GetCurWorld();
                PATH_MOVE_CONFIG config = UEDataUtil.GetPathMoveConfig(mConfID);
                UEScnDataBezier scn = null;
                // The index advances before the lookup, and the next segment is used only if it
                // lies in 0..4 and its map is the current instance. Index 1 becomes 2; if check
                // point 2 has another map id, scn stays null and the move finishes.
                ++mCheckIdx;
                if (null != world && null != config && mCheckIdx >= 0 && mCheckIdx < 5 && config.check_points[mCheckIdx].mapid == world.InstanceID)
                {
                    scn = world.GetScnData(ScnDataType.SDT_BEZIER, config.check_points[mCheckIdx].path_id) as UEScnDataBezier;
                }

                if (null != scn)
                {
                    OnBeginPathMove();
                    // Sampling restarts from the first sample of the new segment.
                    mHostPlayer.PathMoveSampleIndex = default(UInt16);
                }
                else
                {
                    mFinished = true;
                    // Flattens the facing to horizontal: (0,0.6,0.8) becomes (0,0,1).
                    Vector3 dir = mHostPlayer.GetDir();
                    dir.y = 0;
                    dir.Normalize();
                    mHostPlayer.SetDir(dir);
                }
            }
        }

        return true;
    }
    #endregion

    #region 状态事件
    override public EVENT_RET OnEvent_PathMove()
    {
        mConfID = mObjFSM.Param.Pathmove.tidConf;
        // OnBeginPathMove rejects check indexes outside 0..4.
        mCheckIdx = mObjFSM.Param.Pathmove.idxChk;

        /// 首次进入时立即清除战斗状态
		
		if( mHostPlayer.PrepareFighting )
		{
		    mHostPlayer.LeavePrepareFighting();
		}
		
        /// 首次开始
        OnBeginPathMove();

        /// 漫游拉镜头
        oriCamDestDis = -1f;
        // Saves the current distance, then pushes the camera to its real maximum while keeping its
        // yaw and pitch.
        UEGameCamCtrl gameCam = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
        if(gameCam != null)
        {
            oriCamDestDis = gameCam.GetDestDistance();
            gameCam.SetGameCamParam(gameCam.GetRealMaxDistance(), gameCam.GetDestYaw(), gameCam.GetDestPitch());
        }
        
        return EVENT_RET.PROCESSED;
    }
    #endregion

    private void OnBeginPathMove()
    {
        int curMapID = UEGlobal.GetCurWorld() != null ? (UEGlobal.GetCurWorld().InstanceID) : 0;
        PATH_MOVE_CONFIG config = UEDataUtil.GetPathMoveConfig(mConfID);
        /// 缺少数据：没有配置文件或当前检查点为初始值
        if (null == config || mCheckIdx < 0 || mCheckIdx >= 5 || config.check_points[mCheckIdx].mapid != curMapID)
        {
            // A missing config, an out-of-range index or a map mismatch ends the move on the next
            // tick instead of walking.
            mFinished = true;
            return;
        }

        /// 准备绑定信息！
        mHostPlayer.MoveInfo.JumpCnt = 0;

        // Binding must succeed before PathMoveWalker is used below.
        if (!mHostPlayer.BindBezier(mConfID, mCheckIdx))
        {
            mFinished = true;
            return;
        }

        // The stay period is the check point's stay_time_on_end unless the QTE check below
        // overrides it.
        mCntStay.period = (UInt32)config.check_points[mCheckIdx].stay_time_on_end;
        mCntStay.Reset(false);

        /// 走起来！
        UEBezierWalker walker = mHostPlayer.PathMoveWalker;
        walker.StartWalk(false, true);

        Vector3 dir;
        float speed;
        float time;
        // The path-move pose starts only when the walker is walking and returns a direction.
        if (walker.Walking && walker.GetMoveDirSpeed(out dir, out speed, out time))
        {
            mHostPlayer.StartPathMovePose(dir);
        }

        mQTEID = config.check_points[mCheckIdx].qte_id;
        ///有QTE会话则挂起walker，等待QTE结果！
        if (mQTEID > 0)
        {
            // A very long period holds the stay counter so the next segment waits for OnResultQTE.
            mCntStay.period = 999999;
        }

        mMove = true;
    }

    private void ChangeToStand()
    {
        // Clears the push direction and path-move data, resets CD info and unlocks the position
        // before the change to stand.
        PushDir = Vector3.zero;
        mHostPlayer.OnEndPathMove();
        mHostPlayer.MoveCD.ResetCDInfo();

        /// 取消锁定位置！
        mHostPlayer.MoveInfo.PosLock = false;

        /// 如果不手动指定方向等所有动作表现播放完之后，才会调整客户端机器人方向！
        Vector3 dir = mHostPlayer.GetDir();
        dir.y = 0;
        dir.Normalize();
        mHostPlayer.SetDestDir(dir);

        ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }

    /// <summary>
    /// Setting the period to 0 ends the QTE hold, so the stay counter can fill and the next segment
    /// can begin.
    /// </summary>
    public void OnResultQTE()
    {
        ///QTE成功之后！！
        mCntStay.period = 0;
    }

    public void ForceEndPathMove()
    {
        mFinished = true;
    }

    #region 虚函数
    override public void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        // The camera is restored only if a distance was saved on entry, with yaw and pitch passed
        // as 0; the recover message is posted on every exit.
        mHostPlayer.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);

        if (oriCamDestDis > 0)
        {
            UEGameCamCtrl gameCam = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
            if (gameCam != null)
            {
                gameCam.SetGameCamParam(oriCamDestDis, 0, 0);
            }
        }

        ///以结束漫游的形式结束 发送完成通知
        UEGlobal.GetGameRun().PostMessage(UEMsgType.MSG_CAM_QUICKRECOVER, 0, 1, 0, 0, 0);
    }
    #endregion
}
