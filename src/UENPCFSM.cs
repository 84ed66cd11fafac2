/*
 * Drives an NPC's client-side state machine. The constructor enters the stand state. Tick advances
 * the base machine, then the skill visual, then the spinning action. DispatchEvent routes each
 * event id to the matching handler on the current UENPCState. CreateState builds one state object
 * per id on first use and afterwards reuses it from cachedStateDic after a reset. The
 * GetCurStateAs_ helpers return a typed state only while it is the current one.
 */
using UnityEngine;
using BelraVex;


public class UENPCFSM : UEObjFSM
{
	public UESkillVisual skillVisual;

	public UENPCFSM(UENPC n)
        : base(n)
	{
		// Assigned before ChangeCurState because the UENPCState constructor copies fsm.npc into
		// mNPC, so a state built during that call gets the NPC rather than null.
		npc = n;
		ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
		// Created after the first state change, so any code run during that change sees
		// skillVisual as null, which the null checks in Tick and UENPCState allow for.
		skillVisual = new UESkillVisual(npc);
	}

	public UENPC npc
	{
		get;set;
	}

	public Vector3 lastMoveDir
	{
		get;
		set;
	}

	public override void Tick(uint deltime)
	{
		// The base machine ticks first, so a state change it makes is in place before the skill
		// visual and spinning action run with the same deltime.
		base.Tick(deltime);
		if (skillVisual != null)
		{
			skillVisual.Tick(deltime);
		}

		npc.PlaySpinningAct();
	}

	public override void OnModelLoaded()
	{
		base.OnModelLoaded();
		npc.PlayStandAction(npc.BornInSight && !npc.SkipBornAct);
	}

	public UENPCStateStand GetCurStateAs_Stand()
	{
		// The id is checked before casting, so a current state with another id gives null, and the
		// cast also gives null if the object is not of the expected class.
		if (curState != null && curState.idState == STATE_ID.STATE_STAND)
		{
			return curState as UENPCStateStand;
		}
		return null;
	}

	public UENPCStateMove GetCurStateAs_Move()
	{
		if (curState != null && curState.idState == STATE_ID.STATE_MOVE)
		{
			return curState as UENPCStateMove;
		}
		return null;
	}

	public UENPCStateEnchant GetCurStateAs_Enchant()
	{
		if (curState != null && curState.idState == STATE_ID.STATE_ENCHANT)
		{
			return curState as UENPCStateEnchant;
		}
		return null;
	}

	public UENPCStateDead GetCurStateAs_Dead()
	{
		if (curState != null && curState.idState == STATE_ID.STATE_DEAD)
		{
			return curState as UENPCStateDead;
		}
		return null;
	}

	public UENPCStateControlled GetCurStateAs_Controlled()
	{
		if (curState != null && curState.idState == STATE_ID.STATE_CONTROLLED)
		{
			return curState as UENPCStateControlled;
		}
		return null;
	}

	/// <summary>
	/// Returns the cached state for this id after ResetState, or builds and caches a new one. An id
	/// with no case here is not cached and returns null.
	/// </summary>
	protected override UEObjState CreateState(STATE_ID state)
	{
		UEObjState state2 = null;
		cachedStateDic.TryGetValue(state, out state2);
		if (state2 != null)
		{
			// A cached state is reset rather than rebuilt, so per-visit fields such as the move
			// flags start clean each time it is entered.
			state2.ResetState();
		}
		else
		{
			switch (state)
			{
			case STATE_ID.STATE_STAND:
				{
					state2 = new UENPCStateStand(this);
					break;
				}
			case STATE_ID.STATE_MOVE:
				{
					state2 = new UENPCStateMove(this);
					break;
				}
			case STATE_ID.STATE_DEAD:
				{
					state2 = new UENPCStateDead(this);
					break;
				}
			case STATE_ID.STATE_ENCHANT:
				{
					state2 = new UENPCStateEnchant(this);
					break;
				}
			case STATE_ID.STATE_CONTROLLED:
				{
					state2 = new UENPCStateControlled(this);
					break;
				}
			}
			if (state2 != null)
			{
				// Add runs only after the lookup missed, and null is never stored, so the key is
				// never already present here.
				cachedStateDic.Add(state, state2);
			}
		}
		return state2;
	}

	protected override EVENT_RET DispatchEvent(EVENT_ID evt)
	{
		// With no current state, or one that is not a UENPCState, every event gets NORESPONSE.
		UENPCState state = curState as UENPCState;
		if (state == null)
		{
			return EVENT_RET.NORESPONSE;
		}

		EVENT_RET ret = EVENT_RET.NORESPONSE;
		// An id with no case below returns EVENTINVALID and never reaches the state.
		switch (evt)
		{
		case EVENT_ID.EVENT_NULL:
			{
				ret = state.OnEvent_Null();
				break;
			}
		case EVENT_ID.EVENT_STAND:
			{
				ret = state.OnEvent_Stand();
				break;
			}
		case EVENT_ID.EVENT_DEAD:
			{
				ret = state.OnEvent_Dead();
				break;
			}
		case EVENT_ID.EVENT_REVIVE:
			{
				ret = state.OnEvent_Revive();
				break;
			}
		case EVENT_ID.EVENT_CONTROLLED:
			{
				ret = state.OnEvent_Controlled();
				break;
			}
		case EVENT_ID.EVENT_HUGGED:
			{
				ret = state.OnEvent_Hugged();
				break;
			}
		case EVENT_ID.EVENT_MOVE:
			{
				ret = state.OnEvent_Move();
				break;
			}
		case EVENT_ID.EVENT_PERFORM:
			{
				ret = state.OnEvent_Perform();
				break;
			}
		case EVENT_ID.EVENT_SKILLMOVE:
			{
				ret = state.OnEvent_SkillMove();
				break;
			}
		case EVENT_ID.EVENT_STARTSESSION:
			{
				ret = state.OnEvent_StartSession();
				break;
			}
		case EVENT_ID.EVENT_STOPSESSION:
			{
				ret = state.OnEvent_StopSession();
				break;
			}
		case EVENT_ID.EVENT_PATHMOVE:
			{
				ret = state.OnEvent_PathMove();
				break;
			}
		case EVENT_ID.EVENT_NPC_FOLLOW:
			{
				ret = state.OnEvent_Follow();
				break;
			}
		case EVENT_ID.EVENT_INTERRUPT_SKILL:
			{
				ret = state.OnEvent_InterruptSkill();
				break;
			}
		default:
			{
				ret = EVENT_RET.EVENTINVALID;
				break;
			}
		}
		return ret;
	}
}
