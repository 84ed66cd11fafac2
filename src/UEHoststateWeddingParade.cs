/*
 * Host wedding-parade state that can glide the player in a straight line to an end point.
 * MoveToEndParade records the start, target and duration and arms the move. Each Tick adds deltime
 * and places the player along the segment, then snaps to the end and returns to stand. Leaving
 * resets the move flag.
 */
using UnityEngine;
using BelraVex;

/// 主角客户端逻辑自身-状态-婚礼游行
public class UEHoststateWeddingParade : UEHostState
{
    Vector3 mBeginPos;
    Vector3 mEndPos;
    float mEndTime;
    float mCurTime;
    bool mMoveEnd = false;
    public UEHoststateWeddingParade(UEHostFSM fsm) : base(fsm)
    {
        idState = STATE_ID.STATE_WEDDINGPARADE;
        ResetState();
    }

    public override void ResetState()
    {
        base.ResetState();
        mMoveEnd = false;
    }

    #region 状态事件

    public override EVENT_RET OnEvent_Parade()
    {
        /// 进入时清除战斗状态
        if (mHostPlayer.PrepareFighting)
        {
            mHostPlayer.LeavePrepareFighting();
        }

        return EVENT_RET.PROCESSED;
    }

    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        base.BeforeLeaveState(nextState, evt);
        ResetState();
    }

    #endregion

    public override bool Tick(uint deltime)
    {
        base.Tick(deltime);
        // Movement runs only after MoveToEndParade has armed it.
        if (mMoveEnd && null != mHostPlayer)
        {
            mCurTime += deltime;
            if (mCurTime < mEndTime)
            {
                // Linear progress: mCurTime 250 of mEndTime 1000 gives 0.25, a quarter of the way
                // from mBeginPos to mEndPos.
                float fTime = mCurTime / mEndTime;
                Vector3 vPos = (mEndPos - mBeginPos) * fTime + mBeginPos;
                mHostPlayer.SetPos(vPos);
            }
            else
            {
                mMoveEnd = false;
                mHostPlayer.SetPos(mEndPos);
                ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
            }
        }

        return true;
    }

    public void MoveToEndParade(Vector3 pos,float  time)
    {
        mCurTime = 0;
        mEndTime = time;
        mEndPos = pos;
        mMoveEnd = true;
        if(null != mHostPlayer)
        {
            // Without a player, mBeginPos keeps its earlier value.
            mBeginPos = mHostPlayer.GetPos();
        }
    }

    public void EndParade()
    {
        ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }

}
