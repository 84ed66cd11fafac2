
// 子物体状态机.
public class UESubObjFSM : UEObjFSM
{
    public UESubObjFSM(UESubObj obj) :
        base(obj)
    {
        // UESubObjState's constructor copies fsm.subObj into mSubObj, so this assignment has to
        // come before any state object is built for this machine, or that state would hold null.
        subObj = obj;

        ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }

    public UESubObj subObj { get; set; }

    // 提取当前状态块功能,这与子类的方法重名,而又不想用new或override,就用这个名字吧...
    // 需要子类可以被安全转换(比如子物体的Stand状态可以转为基类State状态)
    public UESubObjStateStand GetCurStateAs_Stand()
    {
        // Checking idState first means a state of another kind yields null; the as cast also
        // yields null if a state carrying this id is not a UESubObjStateStand.
        if (null != curState && (STATE_ID.STATE_STAND == curState.idState))
        {
            return curState as UESubObjStateStand;
        }
        return null;
    }

    public UESubObjStateMove GetCurStateAs_Move()
    {
        if (null != curState && (STATE_ID.STATE_MOVE == curState.idState))
        {
            return curState as UESubObjStateMove;
        }
        return null;
    }

    public UESubObjStateDead GetCurStateAs_Dead()
    {
        if (null != curState && (STATE_ID.STATE_DEAD == curState.idState))
        {
            return curState as UESubObjStateDead;
        }
        return null;
    }

    /// <summary>
    /// Each id gets at most one instance per machine: on Stand, Move, Stand, the second Stand
    /// request returns the cached object after ResetState instead of a new one.
    /// </summary>
    protected override UEObjState CreateState(STATE_ID state)
    {
        UEObjState stateNew = null;

        //enter will make reset,temporary use createdpool
        cachedStateDic.TryGetValue(state, out stateNew);

        if (null != stateNew)
        {
            stateNew.ResetState();
        }
        else
        {
            switch (state)
            {
                case STATE_ID.STATE_STAND:
                    stateNew = new UESubObjStateStand(this);
                    break;
                case STATE_ID.STATE_MOVE:
                    stateNew = new UESubObjStateMove(this);
                    break;
                case STATE_ID.STATE_DEAD:
                    stateNew = new UESubObjStateDead(this);
                    break;
                default:
                    //pass
                    break;
            }

            // An unhandled id is not cached, so a later request for it gets null back again.
            if (null != stateNew)
            {
                cachedStateDic.Add(state,stateNew);
            }
        }

        return stateNew;
    }

    protected override EVENT_RET DispatchEvent(EVENT_ID evt)
    {
        // A null current state, or one not derived from UESubObjState, answers NORESPONSE; an
        // event outside stand, move and dead answers EVENTINVALID instead.
        UESubObjState subObjState = curState as UESubObjState;
        if (null == subObjState)
        {
            return EVENT_RET.NORESPONSE;
        }

        EVENT_RET ret = EVENT_RET.NORESPONSE;
        switch (evt)
        {
            case EVENT_ID.EVENT_STAND:
                ret = subObjState.OnEvent_Stand();
                break;
            case EVENT_ID.EVENT_MOVE:
                ret = subObjState.OnEvent_Move();
                break;
            case EVENT_ID.EVENT_DEAD:
                ret = subObjState.OnEvent_Dead();
                break;
            default:
                ret = EVENT_RET.EVENTINVALID;
                break;
        }
        return ret;
    }
}

public class UESubObjState : UEObjState
{
    protected UESubObjFSM mSubObjFSM;
    /// <summary>
    /// Captured once in the constructor; because CreateState caches states, a later change to the
    /// machine's subObj is not seen by existing states.
    /// </summary>
    protected UESubObj mSubObj;

    public UESubObjState(UESubObjFSM fsm) :
        base(fsm)
    {
        mSubObjFSM = fsm;
        mSubObj = fsm.subObj;
    }

    public override EVENT_RET OnEvent_Move()
    {
        // Asking to move while already in the move state is refused with STATEINVALID; from any
        // other state it switches to move.
        if (idState == STATE_ID.STATE_MOVE)
        {
            return EVENT_RET.STATEINVALID;
        }
        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_MOVE);
    }
}
