/*
 * Runs a countdown dialog for a marriage request. SetInfo records whether the host is the sender,
 * the request handle and the server start time, then shows the sender or receiver root with the
 * full timeout from the marriage config. Tick lowers the remaining count each time the counter
 * fires, and at zero closes the dialog with a timeout notice. Confirm and cancel send the reply
 * with the stored handle and close the dialog.
 */
using UnityEngine;

public class DlgMarriageOpenReady : DlgPanel
{
    public GameObject ReadyRoot;

    public GameObject UnReadyRoot;

    public DlgButton CancelBtn;

    public DlgButton ComfirmBtn;

    public UILabel TimeLabel;

    bool mIsSender;

    int mHRpc;

    int mTimeOut;

    int mBeginTime;

    int mCurTime;

    UECounter mCounter;

    bool mIsBegin = false;
    public override void OnInit()
    {
        base.OnInit();

        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(OnCancelClick);
        }

        if (ComfirmBtn != null)
        {
            ComfirmBtn.SetOnClickCallback(OnComfirmClick);
        }


        MARRIED_CONFIG marryConfig = UEDataUtil.GetMarryConfig();
        if (marryConfig != null)
        {
            // Full countdown length, read once at init; it stays 0 when no config is found.
            mTimeOut = marryConfig.marry_timeout;
        }

        mCounter = new UECounter();
        mCounter.period = 1000;

        mIsBegin = false;
    }

    public override void OnShow()
    {
        base.OnShow();

        if (mIsBegin)
        {
            int cur = UEGlobal.GetGame().GetServGMTTime();
            // Reopening recomputes the remainder from server time: a timeout of 30 started at 1000
            // and shown again at 1012 gives 18, clamped to 0 if already past.
            mCurTime = mTimeOut - (cur - mBeginTime);
            if (mCurTime < 0)
            {
                mCurTime = 0;
            }

        }

    }

    public void SetInfo(bool isSender, int hRpc = 0)
    {
        mIsBegin = true;
        mIsSender = isSender;
        mHRpc = hRpc;
        mCurTime = mTimeOut;
        mBeginTime = UEGlobal.GetGame().GetServGMTTime();
        Refresh();
    }

    public void Refresh()
    {
        if (ReadyRoot != null)
        {
            ReadyRoot.SetActive(mIsSender);
        }

        if (UnReadyRoot != null)
        {
            UnReadyRoot.SetActive(!mIsSender);
        }

        if (TimeLabel != null)
        {
            TimeLabel.text = mCurTime.ToString();
        }
    }

    protected override void Tick()
    {
        base.Tick();

        uint delta = (uint)(Time.deltaTime * 1000);
        if (mCounter != null && mCounter.IncCounter(delta))
        {
            mCounter.Reset(false);
            // One is subtracted each time the 1000 ms counter fires; reaching 0 or below ends the
            // countdown, closes the dialog and shows the timeout notice.
            mCurTime--;
            if (TimeLabel != null)
            {
                TimeLabel.text = mCurTime.ToString();
            }

            if (mCurTime <= 0)
            {
                mIsBegin = false;

                Close();
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_TIME_OUT"), DlgTipMan.MessageType.ERROR);
            }
        }

    }

    void OnCancelClick()
    {
        // Cancel replies with 1 and confirm with 0, both carrying the handle passed to SetInfo.
        UEC2SDlv.MarryRqset(1, mHRpc);
        Close();
    }

    void OnComfirmClick()
    {
        UEC2SDlv.MarryRqset(0, mHRpc);
        Close();
    }
}
