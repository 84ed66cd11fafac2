/*
 * Host session state with a privately set SessionID; its tick and trace handling defer to the base
 * state.
 */
using System;
using BelraVex;

public class UEHostStateSession : UEHostState
{
    public int SessionID
    {
        private set;
        get;
    }

    public UEHostStateSession(UEHostFSM fsm) : base(fsm)
    {
        idState = STATE_ID.STATE_SESSION;
    }

    public override bool Tick(UInt32 deltime)
    {
        return base.Tick(deltime);
    }

    override public EVENT_RET OnEvent_Trace()
    {
        return base.OnEvent_Trace();
    }
}
