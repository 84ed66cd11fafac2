/*
 * Host controlled state: each tick returns to stand once neither of two player states is held, and
 * repeated controlled events are absorbed.
 */
using System;
using BelraVex;
using UEPlayerDef;

/// 主角客户端逻辑自身-状态-受控
public class UEHostStateControlled : UEHostState
{
    public UEHostStateControlled(UEHostFSM fsm) : base(fsm)
    {
        this.idState = STATE_ID.STATE_CONTROLLED;
    }

    public override bool Tick(UInt32 deltime)
    {
        ///当主角的受控状态解除时终止状态
        if (!mHostPlayer.DoHaveState(268435456ul) && !mHostPlayer.DoHaveState(2147483648ul))
        {
            ChangeToStand(EVENT_ID.EVENT_STAND);
        }

        return true;
    }

    #region 状态事件
    /// <summary>
    /// Already controlled, so a repeated event is consumed.
    /// </summary>
    override public EVENT_RET OnEvent_Controlled()
    {
        return EVENT_RET.PROCESSED;
    }
    #endregion
}
