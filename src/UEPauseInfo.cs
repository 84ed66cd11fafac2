/*
 * Closes the network session when a pause lasts five minutes. BeginPause records a millisecond
 * start time and starts a background thread that loops until Release resets the state or the limit
 * passes. On timeout the state moves to PAUSE_TIMER_OVER, and CloseSession closes the session if
 * its link is still KEEPING.
 */
using System;
using System.Threading;
using UnityEngine;

public class UEPauseInfo
{
    /// <summary>
    /// This is 300 seconds; elapsed time is measured in milliseconds, so the check multiplies it by
    /// 1000 to get 300000.
    /// </summary>
    private const float MIN_NONE_FOUCS_REDUCE_TIME = 60 * 5; // 这个单位是秒
    private Thread mPauseTimerThread = null ;
    private UInt32 mBeginTime;
    private PAUSE_COUNT_STATE mState;

    public UEPauseInfo()
    {
        mState = PAUSE_COUNT_STATE.PAUSE_INIT;
    }

    public void BeginPause()
    {
        mBeginTime = UETimeUtil.GetMilliSecond();
        mState = PAUSE_COUNT_STATE.BEGIN_PAUSE_TIMER;

        if (null != mPauseTimerThread && (mPauseTimerThread.ThreadState == ThreadState.Running ))
            mPauseTimerThread.Abort();
       
        mPauseTimerThread = new Thread(CalocPauseTimeProc);
        mPauseTimerThread.Start();    // 调用线程方法
    }

    private void CalocPauseTimeProc()
    {
        while (true)
        {
            if(mState == PAUSE_COUNT_STATE.PAUSE_INIT ||
                mState == PAUSE_COUNT_STATE.PAUSE_FINISHED )
                return;

            mState = PAUSE_COUNT_STATE.PAUSE_TIMING;
            UInt32 currentTime = UETimeUtil.GetMilliSecond();
            // Unsigned subtraction still gives the right elapsed time if the millisecond counter
            // wraps between the two reads.
            if ((currentTime - mBeginTime) >= MIN_NONE_FOUCS_REDUCE_TIME * 1000)
            {
                mState = PAUSE_COUNT_STATE.PAUSE_TIMER_OVER;
                CloseSession();
                break;
            }
        }
    }

    public void Release()
    {
        // Resetting the state first makes a running loop return at its next check.
        mState = PAUSE_COUNT_STATE.PAUSE_INIT;

        if (null != mPauseTimerThread )
        {
            if (mPauseTimerThread.ThreadState == ThreadState.Running)
                mPauseTimerThread.Abort();

            mPauseTimerThread = null;
        }
    }

    private void CloseSession()
    {
        if (mState != PAUSE_COUNT_STATE.PAUSE_TIMER_OVER)
            return;

        mState = PAUSE_COUNT_STATE.PAUSE_FINISHED;

        // 关闭session
        UESession session = UEGlobal.GetSession();
        if (session != null && session.NetManager.linkState == LANRAREL.GLinkClient.LinkState.KEEPING)
            session.Close();
        
    }
}
