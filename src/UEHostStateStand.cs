/*
 * Host standing state, from which movement starts. Move, trace and auto-move events switch to the
 * move state, but a pending after-move instruction that can already reach its target runs at once
 * instead. Entering resets the move mode to stand, and coming from the move state while not
 * floating plays an exit-run action. Each tick also checks two player states and raises the
 * controlled event.
 */
using System;
using UEPlayerDef;
using UnityEngine;
using BelraVex;


/// 主角逻辑自身的站立状态
public class UEHostStateStand : UEHostState
{
    public UEHostStateStand(UEHostFSM fsm) : base(fsm)
    {
        idState = STATE_ID.STATE_STAND;
    }

    public override bool Tick(UInt32 deltime)
    {
        /// 检查受控状态
        if (mHostPlayer.DoHaveState(268435456ul) && mHostPlayer.DoHaveState(2147483648ul))
        {
            // Both states must be held to raise the controlled event, while the controlled state
            // returns to stand only when neither is held.
            mHostFSM.OnEvent(EVENT_ID.EVENT_CONTROLLED);
        }

        return true;
    }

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

    override public EVENT_RET OnEvent_Move()
    {
        if (idState == STATE_ID.STATE_MOVE)
        {
            return EVENT_RET.STATEINVALID;
        }

        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_MOVE);
    }

    override public EVENT_RET OnEvent_Trace()
    {
        if (null != mHostFSM.AfterMoveInstr && mHostFSM.AfterMoveInstr.CanTouchTarget())
        {
            UEHostInstr ins = mHostFSM.AfterMoveInstr;
            // Cleared before Excute so the instruction runs once; after it runs the state stays
            // standing and returns PROCESSED.
            mHostFSM.AfterMoveInstr = null;
            if (null != ins)
            {
                ins.Excute();
                ins = null;
                return EVENT_RET.PROCESSED;
            }
        }

        if (null == mHostFSM.AfterMoveInstr)
        {
            // With no pending instruction there is nothing to walk to, so the event is ignored.
            return EVENT_RET.NORESPONSE;
        }

        // Enters the move state tagged EVENT_HP_TRACE; the auto-move path below uses
        // EVENT_HP_AUTOMOVE.
        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_HP_TRACE);
    }

    override public EVENT_RET OnEvent_AutoMove()
    {
        if (null != mHostFSM.AfterMoveInstr && mHostFSM.AfterMoveInstr.CanTouchTarget())
        {
            UEHostInstr ins = mHostFSM.AfterMoveInstr;
            mHostFSM.AfterMoveInstr = null;
            if (null != ins)
            {
                ins.Excute();
                ins = null;
                return EVENT_RET.PROCESSED;
            }
        }

        if (null == mHostFSM.AfterMoveInstr)
        {
            return EVENT_RET.NORESPONSE;
        }

        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_HP_AUTOMOVE);
    }

    #region 虚函数
    public enum StandReason
    {
        NORMAL = 0,
        REVIVE = 1,
        HUNTDOWN = 2,// 打怪被回收
    }

    public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {
        /// 强制转移的状态比如传送瞬间转移，不需要播放退出动作
        mHostPlayer.MoveInfo.MoveMode = MOVE_MODE.MOVE_STAND;
        /// 最后一次微调整，stand状态进入时依然需要单独播一组动作，这期间需要屏蔽掉客户端逻辑！
        UEHostStateMove moveState = preState as UEHostStateMove;
        if (null != moveState && !mHostPlayer.IsFloating())
        {
            // Stopping a run while preparing to fight plays ACT_EXIT_FIGHT_RUN, otherwise
            // ACT_EXIT_RUN.
            PLAYER_ACTION playAction = mHostPlayer.PrepareFighting ? PLAYER_ACTION.ACT_EXIT_FIGHT_RUN : PLAYER_ACTION.ACT_EXIT_RUN;
            mHostPlayer.PlayAction(playAction);
        }
    }
    #endregion
}
