/*
 * Keeps a standing NPC idling. A counter with period 20000, started at a random offset, fires an
 * idle action each time it fills and is then reset. Entering from another state plays the
 * return-to-stand action, or locks facing on the selected target when fighting.
 */
using System;
using UnityEngine;
using BelraVex;


public class UENPCStateStand : UENPCState
{
	protected int mIdleStartCnt;
	protected UECounter mCntIdlePlay;

	public UENPCStateStand(UENPCFSM fsm): base(fsm)
	{
		idState = STATE_ID.STATE_STAND;
		ResetState();
	}

	public override void ResetState()
	{
		base.ResetState();
		// Range with int bounds excludes the upper bound, so the offset is 0 to 9999, which brings
		// the first idle sooner than later ones by that amount.
		mIdleStartCnt = UnityEngine.Random.Range(0, 10000);
		if (mCntIdlePlay == null)
		{
			mCntIdlePlay = new UECounter();
		}
		mCntIdlePlay.period = 20000u;
		mCntIdlePlay.Reset(false);
		mCntIdlePlay.IncCounter((uint)mIdleStartCnt);
	}

	public override bool Tick(uint deltime)
	{
		base.Tick(deltime);

		if (mCntIdlePlay.IncCounter(deltime))
		{
			PlayIdleAction();
			mCntIdlePlay.Reset(false);
		}
		return true;
	}

	public override EVENT_RET OnEvent_Stand()
	{
		mNPC.PlayStandAction(false);
		return EVENT_RET.PROCESSED;
	}

	public void OnFighingStateChanged()
	{
		if (!mNPC.Fighting)
		{
			mNPC.PlayAction(UENPCDef.NPC_ACTION.ACT_RETURN_STAND, false, false, 0f, 1f);
		}
		mNPC.PlayStandAction(false);
	}

	private void PlayIdleAction()
	{
		UENPCDef.NPC_ACTION idle = UENPCDef.NPC_ACTION.ACT_IDLE1;
		if (mNPC.Fighting)
		{
			idle = UENPCDef.NPC_ACTION.ACT_FIGHT_STAND;
		}
		else
		{
			// Range(0, 100) yields 0 to 99, and 50 of those values are 50 or more, so IDLE1 and
			// IDLE2 have even odds.
			idle = (UnityEngine.Random.Range(0, 100) >= 50) ? UENPCDef.NPC_ACTION.ACT_IDLE2 : UENPCDef.NPC_ACTION.ACT_IDLE1;
		}
		mNPC.PlayAction(idle, false, false, 0f, 1f);
	}

	public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
	{
		// With no previous state nothing is played or locked.
		if (preState != null)
		{
			if (!mNPC.Fighting)
			{
				mNPC.PlayAction(UENPCDef.NPC_ACTION.ACT_RETURN_STAND, false, true, 0f, 1f);
			}
			else
			{
				mNPC.LockFaceTo(mNPC.GetSelTarget(), 3000u);
			}
		}
	}
}
