/*
 * Host death state: the death event and model load both play the die action, entering stops other
 * actions, and leaving stops the death layer.
 */
using System;
using BelraVex;

/// 主角客户端逻辑自身-状态-死亡
public class UEHostStateDead : UEHostState
{
    public UEHostStateDead(UEHostFSM fsm) : base(fsm)
    {
        this.idState = STATE_ID.STATE_DEAD;
    }

    public override bool Tick(UInt32 deltime)
    {
        if (!base.Tick(deltime)) { return false; }

        return true;
    }

    #region 状态事件
    public override EVENT_RET OnEvent_Dead()
    {
        PlayDeadAction(mHostPlayer.DieInSight);
        return EVENT_RET.PROCESSED;
    }
    #endregion

    #region 虚函数
    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        base.BeforeLeaveState(nextState, evt);

        // Runs after the base leave hook, so the death animation layer stops whatever state comes
        // next.
        mHostPlayer.StopLayerAction(BelraVex.UEACTIONLAYER.DEATH_LAYER);
    }

    public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {
        // Does not call the base hook; it only stops the actions StopActionExceptDeath covers.
        mHostPlayer.StopActionExceptDeath();
    }

    public override void OnModelLoaded()
    {
        base.OnModelLoaded();

        PlayDeadAction(mHostPlayer.DieInSight);
    }
   #endregion

    private void PlayDeadAction(bool dieInSight = false)
    {
        // Dying in sight passes 0.0 as the action's time argument, otherwise 0.99, with 1.0 as the
        // last argument.
        var time = dieInSight ? 0.0f : 0.99f;
        mHostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_DIE, false, false, time, 1.0f);
    }
}
