/*
 * Watches the engine frame rate each tick and, once it has stayed at or below MIN_FPS for long
 * enough, shows an error notice, sets the general setting level to 0 and saves it. Tick first
 * requires a run of consecutive low-frame ticks, then passes elapsed time to SetHintState and
 * SetCountState. Those two share mState to decide whether the notice may fire again.
 */
using UnityEngine;
using BelraVex;
using LANRAREL;

public class UEFPSInfo
{
    public const int MIN_FPS = 14;
    /// <summary>
    /// Consecutive low-FPS ticks needed before time starts counting; any tick above MIN_FPS resets
    /// this run.
    /// </summary>
    const int HINT_MIN_FPS_COUNT = 10;

    UECounter mCountCounter = null;
    UECounter mLoopCounter = null;
    FPS_HINT_STATE mState = FPS_HINT_STATE.HINT_ONCE;
    int mHintMinCount = 0;
    public UEFPSInfo()
    {
        mCountCounter = new UECounter();
        mCountCounter.period = 20000;
        mLoopCounter = new UECounter();
        mLoopCounter.period = 180000;
    }

    public void Tick(uint deltime)
    {
        if (BelraVexRoot.RealTime == null)
            return;
        // An FPS of exactly 14 still counts as low; only values strictly above MIN_FPS clear the
        // accumulated low-frame time.
        if (BelraVexRoot.RealTime.FPS > MIN_FPS)
        {
            mCountCounter.Reset();
            mHintMinCount = 0;
            return;
        }
        mHintMinCount++;
        if (mHintMinCount < HINT_MIN_FPS_COUNT)
            return;
        // Elapsed time comes from RealTime.DeltaTime scaled by 1000 to match the counter periods,
        // so a DeltaTime of 0.05 gives 50.
        uint delTime = (uint)(BelraVexRoot.RealTime.DeltaTime * 1000);
        SetHintState(delTime);
        SetCountState(delTime);
    }

    void SetHintState(uint deltime)
    {
        if (mState != FPS_HINT_STATE.HINT_LOOP_FINISHED)
        {
            mLoopCounter.Reset();
            return;
        }
        if (mLoopCounter.IncCounter(deltime))
        {
            mState = FPS_HINT_STATE.HINT_LOOP;
            mLoopCounter.Reset();
        }
    }

    void SetCountState(uint deltime)
    {
        // After a notice fires the state is a finished one, so no further notice fires until
        // SetHintState moves it back to HINT_LOOP.
        if (mState == FPS_HINT_STATE.HINT_ONCE_FINISHED || mState == FPS_HINT_STATE.HINT_LOOP_FINISHED)
            return;
        if (mCountCounter.IncCounter(deltime))
        {
            if (mState == FPS_HINT_STATE.HINT_ONCE)
                mState = FPS_HINT_STATE.HINT_ONCE_FINISHED;
            if (mState == FPS_HINT_STATE.HINT_LOOP)
                mState = FPS_HINT_STATE.HINT_LOOP_FINISHED;
            mCountCounter.Reset();
            UEGlobal.ShowNotify(UEGlobal.GetString("FPS_HINT_TEXT"), DlgTipMan.MessageType.ERROR);
            mHintMinCount = 0;
            SetMinSettingLv();
        }
    }

    void OnClickMessageBox(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            SetMinSettingLv();
        }
    }

    void SetMinSettingLv()
    {
        UEGlobal.GetConfig().SetGeneralSettingLvl(0);
        UEGlobal.GetConfig().SaveSystemSetting();
    }

}
