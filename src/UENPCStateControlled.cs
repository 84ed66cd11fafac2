/*
 * Holds an NPC in the controlled state until it has neither of two state bits, then returns it to
 * stand on that tick; further controlled events are accepted with no effect.
 */
using UnityEngine;
using BelraVex;


public class UENPCStateControlled : UENPCState
{
	public UENPCStateControlled(UENPCFSM fsm) : base(fsm)
	{
		idState = STATE_ID.STATE_CONTROLLED;
	}

	public override bool Tick(uint deltime)
	{
		if (!mNPC.DoHaveState(268435456ul) && !mNPC.DoHaveState(2147483648ul))
		{
			ChangeToStand(EVENT_ID.EVENT_STAND);
		}
		return true;
	}

	public override EVENT_RET OnEvent_Controlled()
	{
		return EVENT_RET.PROCESSED;
	}
}
