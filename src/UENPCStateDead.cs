/*
 * Keeps a dead NPC on its death animation. Both the dead event and a model reload play the die
 * action, and leaving the state stops the death layer.
 */
using UnityEngine;
using BelraVex;


public class UENPCStateDead : UENPCState
{
	public UENPCStateDead(UENPCFSM fsm) : base(fsm)
	{
		idState = STATE_ID.STATE_DEAD;
	}

	public override bool Tick(uint deltime)
	{
		return base.Tick(deltime);
	}

	public override EVENT_RET OnEvent_Dead()
	{
		PlayDeadAction(mNPC.DieInSight);
		return EVENT_RET.PROCESSED;
	}

	public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
	{
		base.BeforeLeaveState(nextState, evt);
		mNPC.StopLayerAction(BelraVex.UEACTIONLAYER.DEATH_LAYER);
	}

	public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
	{
		// On entry every action except death is stopped, so the die clip plays alone.
		mNPC.StopActionExceptDeath();
	}

	// NPC模型load完成回调
	public override void OnModelLoaded()
	{
		base.OnModelLoaded();
		PlayDeadAction(mNPC.DieInSight);
	}

	private void PlayDeadAction(bool dieInSight = false)
	{
		// An out-of-sight death starts the clip at 0.99, so it shows its final pose almost at once
		// instead of playing from the start.
		float start_time = dieInSight ? 0f : 0.99f;
		mNPC.PlayAction(UENPCDef.NPC_ACTION.ACT_DIE, false, false, start_time, 1f);
	}
}
