/*
 * Holds an NPC in the enchant state with no per-tick work; a skill interrupt stops the skill
 * visual through the base handler and then switches to stand.
 */
using UnityEngine;
using BelraVex;


public class UENPCStateEnchant : UENPCState
{
	public UENPCStateEnchant(UENPCFSM fsm) : base(fsm)
	{
		idState = STATE_ID.STATE_ENCHANT;
	}

	public override bool Tick(uint deltime)
	{
		return true;
	}

	public override EVENT_RET OnEvent_InterruptSkill()
	{
		base.OnEvent_InterruptSkill();
		ChangeToStand(EVENT_ID.EVENT_STAND);
		return EVENT_RET.PROCESSED;
	}
}
