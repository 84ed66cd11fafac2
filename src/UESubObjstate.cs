/*
 * Three concrete sub-object states: stand, move and dead. OnEvent_Move reads the server move
 * parameters from the FSM and derives the heading and speed. The move state's Tick then steps the
 * sub-object toward the destination and, for a move flagged to stop at the host, finishes there
 * and returns to stand.
 */
using UnityEngine;
using EventId = System.UInt32;

//------------------------------------------------------------------
public class UESubObjStateStand:UESubObjState
{
	public UESubObjStateStand( UESubObjFSM fsm):base(fsm)
	{
		idState = STATE_ID.STATE_STAND;
	}

	/// <summary>
	/// Marks the sub-object dead on every tick in which it reports dead while standing.
	/// </summary>
	public override bool Tick( uint deltime )
	{
		if( mSubObj.IsDead() )
		{
			mSubObj.SetDead( true );
		}

	   return base.Tick( deltime );
	}

	public override EVENT_RET OnEvent_Stand( )
	{
	    return base.OnEvent_Stand();
	}
}
//------------------------------------------------------------------
public class UESubObjStateMove : UESubObjState
{
    private Vector3 mDestPos;
    private Vector3 mDestDir;
    private Vector3 mMoveDir;
    private float mSpeed;

    private bool mStopMove;
    public UESubObjStateMove(UESubObjFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_MOVE;
        ResetState();
    }

    public override void ResetState()
    {
        base.ResetState();

        mStopMove = false;
    }

    public override bool Tick(uint deltime)
    {
        // The base tick receives the game's real tick time, while the movement step below uses
        // deltime.
        uint realTime = UEGlobal.GetGame().RealTickTime;   //确保Timestep队列时间和逻辑显示时间的一致性
        if (!base.Tick(realTime))
            return false;

        float stepTime = deltime * 0.001f;

        Vector3 orgPos = mSubObj.GetPos();
        // When the sub-object stops at the host and comes back to its owner, the destination
        // follows the owner's current position on every tick.
        if (mStopMove && mSubObj.DataConfig.behavier_when_stop == (int)UESubObj.COMEBACK_TYPE.TO_OWNER)    //玩家跟随技能，修正目标位置
        {
            UEObject parent = mSubObj.GetOwnerObj();
            if (parent != null)
            {
                mDestPos = parent.GetPos();
                mMoveDir = mDestPos - orgPos;
                mMoveDir.y = 0f;
                mMoveDir.Normalize();
            }
        }

        float DeH = BelraVex.UEMathUtil.MagnitudeH(mDestPos - orgPos);
        Vector3 pos = mSubObj.MoveStep(mMoveDir, mSpeed, stepTime);
        float dx = BelraVex.UEMathUtil.MagnitudeH(pos - orgPos);   //在高度平面上的距离差
        pos.y += mSubObj.GetOffsetY();                         //为了角色的脚底站立在地面上,做偏移处理
        // Arrival means that either the nominal step or the actual step covers the remaining
        // horizontal distance. On arrival this tick does not move the object. Only a stopping move
        // finishes; otherwise the object waits for the next move event.
        if (mSpeed * stepTime > DeH || dx >= DeH)
        {
            if (mStopMove)
                FinishOnDestPos();
        }
        else
            mSubObj.SetPos(pos);

        return true;
    }

    /// <summary>
    /// Slides over 20 if the object is more than 0.1 away horizontally, then switches to stand.
    /// </summary>
    void FinishOnDestPos()
    {
        if (mSubObj.DataConfig.behavier_when_stop == (int)UESubObj.COMEBACK_TYPE.TO_OWNER)
            mDestPos.y += mSubObj.GetOffsetY();

        Vector3 diff = mDestPos - mSubObj.GetPos();
        diff.y = 0f;
        float dx = diff.magnitude;
        if (dx > 0.1f)
            mSubObj.SetDestPos(mDestPos, 20);

        ChangeToStand(EVENT_ID.EVENT_STAND);
    }

    public override EVENT_RET OnEvent_Move()
    {
        // For example, a distance of 3 and a TimeCnt of 500 give an etime of 0.5 and a speed of 6.
        // If the server MoveSpeed is 4, that speed is above it, so the speed is averaged to 5.
        // TimeCnt is floored at 5 before the division.
        mStopMove = (mSubObj.MoveFlags & (byte)SUBOBJ_MOVE_FLAG.F_STOPTOHOST) > 0;

        mDestPos = mObjFSM.Param.ServMove.DestPos;
        mDestDir = mObjFSM.Param.ServMove.DestDir;
        mMoveDir = mDestPos - mSubObj.GetPos();
        float dist = BelraVex.UEMathUtil.Magnitude(mMoveDir);
        mMoveDir.Normalize();

        uint timeCnt = mObjFSM.Param.ServMove.TimeCnt;
        BelraVex.UEMathUtil.ClampFloor<uint>(ref timeCnt, 5);   //防止出现0时间用的速度会有问题
        float etime = timeCnt * 0.001f;
        bool directSpeed = ( mSubObj.MoveFlags & (byte)SUBOBJ_MOVE_FLAG.F_MOVECOMMTIME ) > 0;   //客户端指定速度
        mSpeed = directSpeed ? mObjFSM.Param.ServMove.MoveSpeed : dist / etime;     //可能会与实际走动模式匹配不了

        //为了过渡平滑，速度过大时与mObjFSM.Param.ServMove.MoveSpeed取平均
        if (mSpeed > mObjFSM.Param.ServMove.MoveSpeed)
            mSpeed = (mSpeed + mObjFSM.Param.ServMove.MoveSpeed) * 0.5f;

        mSubObj.SetDestDir(mDestDir, 100);
        return EVENT_RET.PROCESSED;
    }
}
//------------------------------------------------------------------
public class UESubObjStateDead:UESubObjState
{
	public UESubObjStateDead( UESubObjFSM fsm):base(fsm)
	{
		idState = STATE_ID.STATE_DEAD;
	}

	public override EVENT_RET OnEvent_Dead( )
	{
	    return base.OnEvent_Dead();
	}
}
