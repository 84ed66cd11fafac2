/*
 * Base state of an object state machine. Each OnEvent_ handler checks the current idState and then
 * ignores the event, rejects it, or asks the owning FSM to switch state through ChangeCurState.
 * The FSM passed to the constructor is shared by every handler: it supplies event parameters
 * through Param and performs the actual switch. Subclasses override handlers, Tick and the empty
 * hooks, and the defaults here act as the fallback transition rules.
 */
using UnityEngine;
using EventId = System.UInt32;

//------------------------------------------------------------------
public class UEObjState
{
    protected UEObjFSM mObjFSM;

    /// <summary>
    /// Every state starts as STATE_UNKNOWN, and subclass constructors assign their own id after
    /// this runs.
    /// </summary>
    public UEObjState(UEObjFSM fsm)
    {
        idState = STATE_ID.STATE_UNKNOWN;
        mObjFSM = fsm;
    }

    //每个状态的ID必须不同，这个写死的
    public STATE_ID idState
    {
        get; set;
    }

    public virtual void ResetState()
    {
    }

    public virtual bool Tick(uint deltime)
    {
        return true;
    }

    /// <summary>
    /// A null event is handled as Stand, so a subclass that overrides only OnEvent_Stand also
    /// changes what a null event does.
    /// </summary>
    public virtual EVENT_RET OnEvent_Null()
    {
        return OnEvent_Stand();
    }

    public virtual EVENT_RET OnEvent_Stand()
    {
        return EVENT_RET.NORESPONSE;
    }

    /// <summary>
    /// There is no guard here, so a Dead event requests the switch from any state, including an
    /// object that is already dead.
    /// </summary>
    public virtual EVENT_RET OnEvent_Dead()
    {
        return ChangeCurState(STATE_ID.STATE_DEAD, EVENT_ID.EVENT_DEAD);
    }

    /// <summary>
    /// A Revive event is ignored only when the object is already standing. From any other state,
    /// dead included, it moves to stand and tags the switch with EVENT_REVIVE.
    /// </summary>
    public virtual EVENT_RET OnEvent_Revive()
    {
        if (idState == STATE_ID.STATE_STAND)
            return EVENT_RET.NORESPONSE;

        return ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_REVIVE);
    }

    public virtual EVENT_RET OnEvent_Controlled()
    {
        if (idState == STATE_ID.STATE_DEAD)
            return EVENT_RET.NORESPONSE;

        return ChangeCurState(STATE_ID.STATE_CONTROLLED, EVENT_ID.EVENT_CONTROLLED);
    }

    public virtual EVENT_RET OnEvent_Hugged()
    {
        return ChangeCurState(STATE_ID.STATE_HUGGED, EVENT_ID.EVENT_HUGGED);
    }

    public virtual EVENT_RET OnEvent_Move()
    {
        return EVENT_RET.NORESPONSE;
    }

    /// <summary>
    /// Reads the perform parameters from the FSM. A null parameter block or skill essence gives
    /// EVENTINVALID. A skill with a nonzero move_type switches to ENCHANT unless the object is
    /// already there. Any other skill is reported as processed without a state change.
    /// </summary>
    public virtual EVENT_RET OnEvent_Perform()
    {
        if (idState == STATE_ID.STATE_DEAD)
            return EVENT_RET.NORESPONSE;

        EventParamPerform param = mObjFSM.Param.Perform;

        if (param == null)
            return EVENT_RET.EVENTINVALID;

        SkillExpTypes.SKILL_ESSENCE ess = param.skill.GetEssence();
        if (ess == null)
            return EVENT_RET.EVENTINVALID;

        if (ess.move_type != 0)
        {
            if (idState != STATE_ID.STATE_ENCHANT)
                return ChangeCurState(STATE_ID.STATE_ENCHANT, EVENT_ID.EVENT_PERFORM);

            return EVENT_RET.PROCESSED;

        }

        return EVENT_RET.PROCESSED;
    }

    public virtual EVENT_RET OnEvent_WeddingParade()
    {
        if (idState == STATE_ID.STATE_DEAD)
            return EVENT_RET.NORESPONSE;

        return ChangeCurState(STATE_ID.STATE_WEDDINGPARADE, EVENT_ID.EVENT_WEDDINGPARADE);
    }

    public virtual EVENT_RET OnEvent_SkillMove()
    {
        return EVENT_RET.NORESPONSE;

    }

    /// <summary>
    /// The session check comes before the dead check, so a second StartSession in session returns
    /// STATEINVALID rather than NORESPONSE.
    /// </summary>
    public virtual EVENT_RET OnEvent_StartSession()
    {
        if (idState == STATE_ID.STATE_SESSION)
            return EVENT_RET.STATEINVALID;

        if (idState == STATE_ID.STATE_DEAD)
            return EVENT_RET.NORESPONSE;

        return ChangeCurState(STATE_ID.STATE_SESSION, EVENT_ID.EVENT_STARTSESSION);
    }

    /// <summary>
    /// Stopping a session returns to stand, and the switch is tagged EVENT_STAND rather than a
    /// stop-session event.
    /// </summary>
    public virtual EVENT_RET OnEvent_StopSession()
    {
        if (idState == STATE_ID.STATE_DEAD)
            return EVENT_RET.NORESPONSE;

        return ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }

    public virtual EVENT_RET OnEvent_PathMove()
    {
        if (idState == STATE_ID.STATE_DEAD)
            return EVENT_RET.NORESPONSE;

        return ChangeCurState(STATE_ID.STATE_PATHMOVE, EVENT_ID.EVENT_PATHMOVE);
    }

    /// <summary>
    /// Uses the same target state and event id as OnEvent_WeddingParade.
    /// </summary>
    public virtual EVENT_RET OnEvent_Parade()
    {
        if (idState == STATE_ID.STATE_DEAD)
            return EVENT_RET.NORESPONSE;

        return ChangeCurState(STATE_ID.STATE_WEDDINGPARADE, EVENT_ID.EVENT_WEDDINGPARADE);
    }

    /// <summary>
    /// Every transition in these handlers goes through here, and the FSM's result becomes the
    /// handler's return value.
    /// </summary>
    protected EVENT_RET ChangeCurState(STATE_ID state, EVENT_ID evt)
    {
        return mObjFSM.ChangeCurState(state, evt);
    }

    public virtual void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {

    }

    public virtual void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {

    }


    public virtual EVENT_RET ChangeToStand(EVENT_ID iEvent = EVENT_ID.EVENT_STAND)
    {
        return ChangeCurState(STATE_ID.STATE_STAND, iEvent);
    }

    public virtual EVENT_RET OnEvent_InterruptSkill()
    {
        return EVENT_RET.NORESPONSE;
    }

    public virtual void OnModelLoaded()
    {

    }
}
