/*
 * Host casting state: ticks do nothing and trace events are ignored; a skill interrupt stops the
 * skill through the base handler, then returns to stand.
 */
using System;
using UEPlayerDef;
using UnityEngine;
using BelraVex;

/// 主角状态-施法
public class UEHostStateEnchant : UEHostState
{
    public UEHostStateEnchant(UEHostFSM fsm) : base(fsm)
    {
        this.idState = STATE_ID.STATE_ENCHANT;
    }

    public override bool Tick(UInt32 deltime)
    {
        return true;
    }

    public override EVENT_RET OnEvent_InterruptSkill()
    {
        base.OnEvent_InterruptSkill();

        ChangeToStand(EVENT_ID.EVENT_STAND);
        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_Trace()
    {
        return EVENT_RET.NORESPONSE;
    }
}
