/*
 * Moves an NPC toward a destination given by the server. OnEvent_Move reads the destination, time
 * and speed from the FSM parameters and the NPC's move flags, then sets the facing and starts the
 * move animation. Tick steps the NPC each frame until the remaining distance is covered.
 * FinishOnDestPos sends the NPC to the destination and returns to stand. On each reuse of the
 * cached state, ResetState clears the stop and return flags.
 */
using System;
using UnityEngine;
using BelraVex;


public class UENPCStateMove : UENPCState
{
	private Vector3 mDestPos = default(Vector3);
	private Vector3 mDestDir = default(Vector3);
	private Vector3 mMoveDir = default(Vector3);
	private float mSpeed = 0f;

	private bool mStopMove = false;
	private bool mNPCReturn = false;

	public UENPCStateMove(UENPCFSM fsm) : base(fsm)
	{
		idState = STATE_ID.STATE_MOVE;
		ResetState();
	}

	public float Speed
	{
		get { return mSpeed; }
	}

	public override void ResetState()
	{
		base.ResetState();
		mStopMove = false;
		mNPCReturn = false;
	}

	public override bool Tick(uint deltime)
	{
		// The base tick is given the game's real tick time, while the movement below uses the
		// deltime passed in.
		uint realdeltime = UEGlobal.GetGame().RealTickTime;
		bool ret = base.Tick(realdeltime);
		if (!ret)
		{
			return false;
		}

		float timedelta = 0.001f * deltime;
		Vector3 npcpos = mNPC.GetPos();
		float distXZ = BelraVex.UEMathUtil.MagnitudeH(mDestPos - npcpos);

		// A return move finishes on its first tick, and so does an NPC more than 15 units from the
		// destination horizontally, which is set there rather than walked.
		if (mNPCReturn || distXZ > 15f)
		{
			FinishOnDestPos();
			return true;
		}

		bool turnAnimation = (mNPC.MoveFlags & 512) == 0;
		Vector3 moveTo = mNPC.MoveStep(mMoveDir, mSpeed, timedelta, turnAnimation);
		float moveDist = BelraVex.UEMathUtil.MagnitudeH(moveTo - npcpos);

		// Arrival is when this frame's step would cover what remains, e.g. speed 4 over 0.1 s
		// gives 0.4 against 0.3 left; a stop move then finishes, while any other move holds the
		// NPC in place in this state.
		if (mSpeed * timedelta > distXZ || moveDist >= distXZ)
		{
			// 剩余距离不足
			if (mStopMove)
			{
				// 移动到当前停止
				FinishOnDestPos();
			}
			else
			{
				// 速度过快镇在目的地
			}
		}
		else
		{
			mNPC.SetPos(moveTo);
		}
		return true;
	}

	public override EVENT_RET OnEvent_Move()
	{
		if (!mNPC.IsPlayerShadow())
		{
			mNPC.LockFaceTo(0L, 0u);
		}
		// Bit 256 marks a return move: only the facing is set, no speed or animation is computed,
		// and Tick finishes the move at once.
		mNPCReturn = (mNPC.MoveFlags & 256) > 0;
		mDestPos = mObjFSM.Param.ServMove.DestPos;
		mDestDir = mObjFSM.Param.ServMove.DestPos - mNPC.GetPos();
		mDestDir.y = 0;
		mNPC.SetDestDir(mDestDir, 200u);
		if (mNPCReturn)
		{
			mNPC.LockFaceTo(0L, 0u);
			return EVENT_RET.PROCESSED;
		}

		mMoveDir = mDestPos - mNPC.GetPos();
		float distXZ = BelraVex.UEMathUtil.MagnitudeH(mMoveDir);
		mMoveDir.Normalize();
		uint cnt = mObjFSM.Param.ServMove.TimeCnt;
		BelraVex.UEMathUtil.ClampFloor(ref cnt, 5u);
		float timerCnt = cnt * 0.001f;

		// 服务器发FORCE_MOVE，代表客户端必须移动到目的地，此时与STOP_MOVE一样使用服务器给出的移动速度
		bool forceMove = (mNPC.MoveFlags & 16) > 0;
		mStopMove = (mNPC.MoveFlags & 32) > 0;
		// Without a stop or force flag, speed is horizontal distance over the server time, e.g. 2
		// units over 400 ms gives 5 units per second.
		mSpeed = mStopMove || forceMove ? mObjFSM.Param.ServMove.MoveSpeed : distXZ / timerCnt;

		// 根据移动速度计算动作播放速度
		float playSpeed = UENPCUtil.GetMoveActPlaySpeed(mNPC.MonDataConf, mSpeed, mNPC.Fighting);
		mNPC.PlayMoveAction(mMoveDir, playSpeed);
		return EVENT_RET.PROCESSED;
	}

	public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
	{
		base.BeforeChangeFromState(preState, evt);
	}

	public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
	{
		base.BeforeLeaveState(nextState, evt);
		mNPC.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
	}

	private void FinishOnDestPos()
	{
		Vector3 realMoveDir = mDestPos - mNPC.GetPos();
		// Uses the full 3D length, unlike the horizontal checks in Tick, so a height gap above 0.1
		// on its own still sets the destination.
		float lenXZ = realMoveDir.magnitude;
		if (lenXZ > 0.1f)
		{
			mNPC.SetDestPos(mDestPos, 20u);
		}
		ChangeToStand(EVENT_ID.EVENT_STAND);
	}

	// NPC模型load完成回调
	public override void OnModelLoaded()
	{
		base.OnModelLoaded();
		// After a model reload the move animation is replayed with the stored direction and speed.
		float playSpeed = UENPCUtil.GetMoveActPlaySpeed(mNPC.MonDataConf, mSpeed, mNPC.Fighting);
		mNPC.PlayMoveAction(mMoveDir, playSpeed);
	}
}
