/*
 * Drives the login-waiting dialog, which shows either a plain connecting message or a server queue
 * with position and estimated wait time. OnInit wires the cancel button, loads the logo texture if
 * it is missing and starts in LOGIN_WAIT. Callers then switch state with SetWaitState and feed
 * queue data through Reset and SetCurPosition. In QUEUE state, Tick re-estimates the time left
 * from how fast the position has dropped since Reset. In LOGIN_WAIT it shows a connect or
 * reconnect tip and, when reconnecting, opens the session once the delay set by Reconnect has
 * passed.
 */
using UnityEngine;
using System;


using BelraVex;
using System.Text;


public class DlgWaitingForLogin : DlgPanel
{
    public GameObject QueueNode;
    public GameObject LoginWaitNode;
    public GameObject QueueBackGround;
    public UILabel LabPosition;
    public UILabel LabWaitTime;
    public UILabel LabCommonTip;
    public UILabel LabVIPTip;
    public UILabel LabLoginWaitTip;
    public DlgButton BtnCancelQueue;

    public UITexture LoginLogo;
    public string LOGIN_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_Loading&Theme1";
    //cnt
    private uint mStartCnt;
    /// <summary>
    /// Queue position given to Reset, stored next to the millisecond timestamp taken there; the gap
    /// between it and mPosition is how many places the queue has advanced.
    /// </summary>
    private int mStartPosition;
    private int mPosition = -1;
    /// <summary>
    /// Estimated seconds left; -1 means no estimate yet, so Tick leaves the wait-time label as it
    /// is.
    /// </summary>
    private float mLeftSec = -1;
    /// <summary>
    /// Paces the estimate refresh in QUEUE state; Reset gives it a period of 1000.
    /// </summary>
    private UECounter mCalcCnt = new UECounter();
    private WAIT_STATE mWaitState;
    private bool mIsReconnect;
    /// <summary>
    /// Delay before reopening the session while reconnecting; Reconnect arms it and Tick counts it
    /// up.
    /// </summary>
    private UECounter mCntDeleyOpenSession = new UECounter();

    public enum WAIT_STATE
    {
        LOGIN_WAIT = 0,
        QUEUE = 1
    }

    #region public

    public override void OnInit()
    {
        base.OnInit();

        if (BtnCancelQueue != null)
        {
            BtnCancelQueue.SetOnClickCallback(OnCancelQueue);
        }

        if (null != LoginLogo && null == LoginLogo.mainTexture)
        {
            UEGlobal.GetUIAsset(LOGIN_TEXTURE_PATH, OnTextureLoaded);
        }

        //default
        SetWaitState(WAIT_STATE.LOGIN_WAIT);
        SetVIPWait(false);
    }

    private void OnTextureLoaded(string str, System.Object obj)
    {
        if (obj == null)
        {
            return;
        }

        if (null != LoginLogo)
        {
            LoginLogo.mainTexture = obj as Texture;
        }
    }

    /// <summary>
    /// Starts a new queue measurement: clears the estimate, restarts the refresh counter, records
    /// now and the given position as the baseline, and empties the wait-time label until the first
    /// estimate.
    /// </summary>
    public void Reset(bool vip, int position)
    {
        mPosition = -1;
        mLeftSec = -1;
        mCalcCnt.period = 1000;
        mCalcCnt.Reset(false);
        mStartCnt = UETimeUtil.GetMilliSecond();
        mStartPosition = position;
        SetVIPWait(vip);
        SetCurPosition(position);
        if (LabWaitTime != null)
        {
            LabWaitTime.text = string.Empty;
        }
    }

    /// <summary>
    /// Reads the state from whether QueueNode is active, not from mWaitState; without a QueueNode
    /// it reports LOGIN_WAIT.
    /// </summary>
    public WAIT_STATE GetWaitState()
    {
        if (QueueNode != null)
        {
            if (QueueNode.gameObject.activeSelf) return WAIT_STATE.QUEUE;
        }
        return WAIT_STATE.LOGIN_WAIT;
    }

    public void SetWaitState(WAIT_STATE state)
    {
        if (QueueNode != null)
        {
            QueueNode.SetActive(state == WAIT_STATE.QUEUE);
        }

        if (LoginWaitNode != null)
        {
            LoginWaitNode.SetActive(state == WAIT_STATE.LOGIN_WAIT);
        }

        // Clearing both labels keeps text from the previous state from lingering.
        if (LabPosition != null) LabPosition.text = string.Empty;
        if (LabWaitTime != null) LabWaitTime.text = string.Empty;

        mWaitState = state;
    }

    public void SetReconnect(bool val)
    {
        mIsReconnect = val;
    }

    /// <summary>
    /// 断线重连
    /// </summary>
    /// <param name="deleycnt">延迟时间</param>
    public void Reconnect(uint deleycnt)
    {
        // A delay of 0 is raised to 1 before it becomes the counter period.
        UEMathUtil.ClampFloor(ref deleycnt, 1u);
        mCntDeleyOpenSession.period = deleycnt;
        mCntDeleyOpenSession.Reset(false);
    }

    public void SetVIPWait(bool vipwait)
    {
        if (LabCommonTip != null)
        {
            LabCommonTip.gameObject.SetActive(!vipwait);
        }
        if (LabVIPTip != null)
        {
            LabVIPTip.gameObject.SetActive(vipwait);
        }
    }

    public void SetCurPosition(int position)
    {
        mPosition = position;
        if (LabPosition != null)
        {
            LabPosition.text = mPosition.ToString();
        }
    }

    public void SetLoginWaitTip(string tip)
    {
        if (LabLoginWaitTip != null)
        {
            LabLoginWaitTip.text = tip;
        }
    }
    #endregion

    #region private

    /// <summary>
    /// Estimates the seconds left as the current position divided by how many places per second the
    /// queue has moved since Reset. Example: start 100, now 80, 10000 ms elapsed gives 20 places, a
    /// rate of 20*1000/10000 = 2 per second, and 80/2 = 40 seconds left.
    /// </summary>
    private void CalcLeftTime()
    {
        if (mPosition == 0)
        {
            mLeftSec = 0;
            return;
        }

        float oldposition = mStartPosition - mPosition;
        // No progress yet, or the position went up: the previous estimate is kept, which also
        // avoids a zero or negative rate.
        if (oldposition <= 0)
        {
            return;
        }

        uint curMillisec = UETimeUtil.GetMilliSecond();
        // Waits at least one second after Reset, which keeps the elapsed time used as divisor at
        // 1000 or more.
        if (curMillisec < mStartCnt + 1000)
        {
            return;
        }

        //sec
        float precision = (oldposition * 1000) / (curMillisec - mStartCnt);
        //left sec
        mLeftSec = mPosition / precision;
    }

    protected override void Tick()
    {
        base.Tick();

        if (mWaitState == WAIT_STATE.QUEUE)//排队
        {
            mCalcCnt.IncCounter(UEGlobal.GetRealTickTime());

            if (mCalcCnt.IsFull())
            {
                mCalcCnt.Reset(false);

                CalcLeftTime();
                if (mLeftSec >= 0 && LabWaitTime != null)
                {
                    LabWaitTime.text = UIUtility.FormatCounterTime((int)mLeftSec, 0);
                }
            }

            bool reconnect = UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT;
            // The queue background is visible only while the client state is RECONNECT, and it is
            // toggled only when that changes.
            if (QueueBackGround != null && QueueBackGround.gameObject.activeSelf != reconnect)
            {
                QueueBackGround.gameObject.SetActive(reconnect);
            }
        }
        else//登陆等待
        {
            if (mIsReconnect)
            {
                UESession conn = UEGlobal.GetSession();
                if (conn != null)
                {
                    if (LabLoginWaitTip != null)
                    {
                        LabLoginWaitTip.text = UEGlobal.GetString("TRY_RECONNECT_SERVER");
                    }
                    // Once full the counter is no longer incremented, so conn.Open runs a single
                    // time per Reconnect call.
                    if (!mCntDeleyOpenSession.IsFull())
                    {
                        mCntDeleyOpenSession.IncCounter(UEGlobal.GetRealTickTime());
                        if (mCntDeleyOpenSession.IsFull())
                        {
                            conn.Open();
                        }
                    }
                }
            }
            else
            {
                if (LabLoginWaitTip != null)
                {
                    LabLoginWaitTip.text = UEGlobal.GetString("TRY_CONNECT_SERVER");
                }
            }
        }
    }

    /// <summary>
    /// Closes the session if there is one, closes this dialog, then logs out back to the login
    /// screen.
    /// </summary>
    void OnCancelQueue()
    {
        UESession conn = UEGlobal.GetSession();
        if (conn != null)
        {
            conn.Close();
        }
        Close();
        UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.BACKLOGIN);
    }

    public override void OnClose()
    {
        base.OnClose();

        // Releases the logo with the same path and callback used to request it in OnInit.
        if (null != LoginLogo)
        {
            LoginLogo.mainTexture = null;
            UEUITools.ReleaseAsset(LOGIN_TEXTURE_PATH, OnTextureLoaded, true);
        }
    }
    #endregion
}
