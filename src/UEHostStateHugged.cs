using System;
using BelraVex;

public class UEHostStateHugged : UEHostState
{
    public UEHostStateHugged(UEHostFSM fsm) : base(fsm)
    {
        this.idState = STATE_ID.STATE_HUGGED;
    }

    public override bool Tick(UInt32 deltime)
    {
        // Base tick runs only for its null-player check.
        if (!base.Tick(deltime)) { return false; }

        return true;
    }

    #region 状态事件
    /// <summary>
    /// Host hugged state absorbs repeated hugged events and leaves for stand only when a stand
    /// event arrives.
    /// </summary>
    public override EVENT_RET OnEvent_Hugged()
    {
        return EVENT_RET.PROCESSED;
    }

    override public EVENT_RET OnEvent_Stand()
    {
        return ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
    }
    #endregion
}
