/*
 * Base state for the host player's client-side state machine, built on UEObjState. The constructor
 * caches the FSM and the player it holds, and derived states read them through mHostFSM and
 * mHostPlayer. The event handlers declared here answer NORESPONSE, so a subclass responds only to
 * what it overrides. Skill interruption and death both stop any running skill visual first.
 */
using System;
using UnityEngine;
using BelraVex;

/// 主角客户端逻辑自身状态描述
public class UEHostState : UEObjState
{
    ///参数只能传递UEHostFSM类型，为方便直接在类内定义
    protected UEHostFSM mHostFSM = null;
    protected UEHostPlayer mHostPlayer = null;

    public UEHostState(UEHostFSM fsm) : base(fsm) 
    {
        mHostFSM = fsm;
        // Read once at construction, so if the FSM has no player yet this stays null and Tick
        // returns false.
        mHostPlayer = mHostFSM.HostPlayer;
    }

    #region 状态事件
    /// <summary>
    /// Default for the host-only events below: NORESPONSE reports that this state ignored the
    /// event.
    /// </summary>
    virtual public EVENT_RET OnEvent_Cancel() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_Jump() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_AutoMove() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_Mine() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_Use() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_TouchDown() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_Trace() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_ServMove() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_Loot() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_Service() { return EVENT_RET.NORESPONSE; }
    virtual public EVENT_RET OnEvent_ResetHostPos() { return EVENT_RET.NORESPONSE; }

    public override EVENT_RET OnEvent_InterruptSkill()
    {
        if (null != mHostFSM.SkillVisual)
        {
            // Stops the skill visual, if there is one, before the event counts as processed, so no
            // skill display outlives the interrupt.
            mHostFSM.SkillVisual.StopSkill(true);
        }
        return EVENT_RET.PROCESSED; 
    }

    public override EVENT_RET OnEvent_Dead()
    {
        if (null != mHostFSM.SkillVisual)
        {
            mHostFSM.SkillVisual.StopSkill(true);
        }
        return base.OnEvent_Dead(); 
    }
    #endregion

    #region 虚函数
    public override void OnModelLoaded()
    {
        base.OnModelLoaded();

        // Replays the stand pose once the model exists, passing whether the player was born in
        // sight.
        mHostPlayer.PlayStandAction(mHostPlayer.BornInSight);
    }

    public override bool Tick(UInt32 deltime)
    {
        // Without a player the tick fails, and derived Ticks that check base.Tick return early
        // too.
        if (null == mHostPlayer)
        {
            return false;
        }

        return base.Tick(deltime);
    }
    #endregion
}
