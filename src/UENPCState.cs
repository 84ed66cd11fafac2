/*
 * Serves as the base for every NPC state: it holds the FSM and its NPC and supplies the default
 * event handling that subclasses override. A move event is refused from the dead, move and
 * path-move states and otherwise switches to the move state. Skill interrupt and death stop the
 * skill visual first.
 */
using UnityEngine;
using BelraVex;


public class UENPCState : UEObjState
{
	protected UENPCFSM mNPCFSM;
	protected UENPC mNPC;

	public UENPCState(UENPCFSM fsm): base(fsm)
	{
		mNPCFSM = fsm;
		// Copied once at construction, and states are cached and reused, so this stays the NPC the
		// FSM had when the state was first built.
		mNPC = fsm.npc;
	}

	public override EVENT_RET OnEvent_Move()
	{
		if (idState == STATE_ID.STATE_DEAD || idState == STATE_ID.STATE_MOVE || idState == STATE_ID.STATE_PATHMOVE)
		{
			return EVENT_RET.STATEINVALID;
		}
		return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_MOVE);
	}

	public virtual EVENT_RET OnEvent_Follow()
	{
		return EVENT_RET.NORESPONSE;
	}

	public override EVENT_RET OnEvent_InterruptSkill()
	{
		if (mNPCFSM.skillVisual != null)
		{
			mNPCFSM.skillVisual.StopSkill(true);
		}
		return EVENT_RET.PROCESSED;
	}

	public override EVENT_RET OnEvent_Dead()
	{
		if (mNPCFSM.skillVisual != null)
		{
			mNPCFSM.skillVisual.StopSkillVisualForDead();
		}
		return base.OnEvent_Dead();
	}

	public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
	{
		base.BeforeLeaveState(nextState, evt);
	}
}
