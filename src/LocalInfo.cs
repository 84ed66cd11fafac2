/*
 * Tracks device-side status shown during play: an averaged network ping, battery level, network
 * type and a cached clock string, plus a repeating high-latency notice. Ping samples pile up
 * through AddPing until Update, which runs only in the session game state, averages them and then
 * ticks UEMinPingHint. The hint object reads that fresh average back through its parent reference,
 * so the averaging has to come first. Ping must stay above 250 long enough to fill a 10,000-unit
 * counter before the first notice, and repeats are spaced by a 60,000-unit counter, both fed with
 * the tick's deltime.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public struct UEPingInfo
{
    public float BeginTime; //帧起始时间点  以秒为单位
    public float EndTime;   //帧结束时间点

    /// <summary>
    /// Converts the frame span from seconds to milliseconds and clamps negatives to 0; Begin 1.20
    /// and End 1.35 gives 150.
    /// </summary>
    public float GetPing()
    {
        float ping = (EndTime - BeginTime) * 1000;

        if (ping < 0)
        {
            ping = 0;
        }

        return ping;
    }
};

public class UEMinPingHint
{
    public const int MIN_PING_COUNT = 10;

    private UELocalInfo mParent;
    private UECounter mHintCounter;
    private UECounter mCountCounter;
    /// <summary>
    /// Moves from NONE to FIRST_HINT on the first notice and nothing here sets it back, so every
    /// later notice also depends on the repeat counter.
    /// </summary>
    private PING_HINT_STATE mState;
    private PING_COUNT_STATE mCountState;

    public UEMinPingHint(UELocalInfo info)
    {
        this.mParent = info;
        this.mCountState = PING_COUNT_STATE.NO_HINTING;
        this.mState = PING_HINT_STATE.NONE;
        this.mCountCounter = new UECounter();
        this.mCountCounter.period = 10 * 1000;
        this.mHintCounter = new UECounter();
        this.mHintCounter.period = 60 * 1000;
    }

    public bool CanHint { get; set; }

    public void Tick(uint deltime)
    {
        // At or under 250 the streak ends and the count counter is reset, so a fresh run of high
        // ping must fill it again.
        if (mParent.Ping <= 250)
        {
            ReleaseCountState();
            return;
        }

        SetCountState(deltime);

        SetHintState(deltime);
    }

    private void ReleaseCountState()
    {
        this.mCountState = PING_COUNT_STATE.NO_HINTING;
        this.mCountCounter.Reset(false);
    }

    private void SetCountState(uint time)
    {
        if (this.mCountCounter.IncCounter(time))
            this.mCountState = PING_COUNT_STATE.HINTING;
        else
            this.mCountState = PING_COUNT_STATE.COUNTING;
    }

    private void SetHintState(uint time)
    {
        // Only ticks where the count counter has reported full get past here, so the repeat
        // counter advances only during those ticks.
        if (this.mCountState != PING_COUNT_STATE.HINTING)
            return;

        if (this.mState == PING_HINT_STATE.NONE)
        {
            this.mState = PING_HINT_STATE.FIRST_HINT;
            HintMessage();
        }
        else
        {
            if (this.mHintCounter.IncCounter(time))
            {
                HintMessage();
            }
        }
    }

    private void HintMessage()
    {
        // Resetting both counters means the next notice needs the count counter to fill again and,
        // after the first notice, the repeat counter as well.
        this.mCountCounter.Reset(false);
        this.mHintCounter.Reset(false);
        UEGlobal.ShowNotify(UEGlobal.GetString("PING_HINT_TEXT"), DlgTipMan.MessageType.ERROR);
    }

    private void OnClickMessageBox(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {

    }
};

public class UELocalInfo
{
    public const int MIN_PING_COUNT = 10;//PING值统计范围(取最小的十个)
    public const float PERIOD = 5.0f;//5秒报告一次Ping值

    private float mCounter;
    private float mPing;

    private UEMinPingHint mHint;
    private UEFPSInfo mFPS;

    private List<float> mPingLst = new List<float>();

    private float mPower = 1.0f; // 1 ~ 0

    private DateTime mLocalDateTime = new DateTime();
    private string mLocalDateTimeStr = string.Empty;
    private bool mCanCalocPing = true;

    public UELocalInfo()
    {
        mHint = new UEMinPingHint(this);
        mFPS = new UEFPSInfo();
        mCanCalocPing = true;
    }

    public bool Dirty { get; set; }

    internal float Ping
    {
        get
        {
            return this.mPing;
        }
    }

    public string GetWIFIText()
    {
        string s = string.Empty;

        if (this.IsWIFI())
        {
            s = "LOCAL_WIFI_TEXT";
        }
        else
        {
            s = "LOCAL_3GS_TEXT";
        }

        return UEGlobal.GetString(s);
    }

    public bool IsWIFI()
    {
        // Only LAN reachability counts as Wi-Fi; carrier data and no connection both get the
        // mobile text key.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }

        return false;
    }

    public void SetCalocPingState(bool can)
    {
        mCanCalocPing = can;
    }

    public void AddPing(float ping)
    {
        mPingLst.Add(ping);
    }

    public void SetPower(string level)
    {
        // If the text does not parse, TryParse writes 0, which GetPowerPercent then reports as
        // LOW.
        float.TryParse(level, out mPower);
    }

    public POWER_STATE GetPowerPercent(ref float power)
    {
        power = this.mPower;
        POWER_STATE state = POWER_STATE.GOOD;

        // 0.7 and up is GOOD, 0.3 up to below 0.7 is MIDDLE, anything lower is LOW; 0.5 gives
        // MIDDLE.
        if (mPower >= 0.7f)
        {
            state = POWER_STATE.GOOD;
        }
        else if (mPower >= 0.3f)
        {
            state = POWER_STATE.MIDDLE;
        }
        else
        {
            state = POWER_STATE.LOW;
        }

        return state;
    }

    public PING_STATE GetPingPercent(ref float ping)
    {
        // Maps the averaged ping to a bar fraction in 50-step bands; 180 falls in the third band,
        // giving 0.6 and MIDDLE. The 250 edge matches the notice threshold in UEMinPingHint.
        if (mPing <= 100)
        {
            ping = 1.0f;
            return PING_STATE.GOOD;
        }
        else if (mPing <= 150)
        {
            ping = 0.8f;
            return PING_STATE.MIDDLE_GOOD;
        }
        else if (mPing <= 200)
        {
            ping = 0.6f;
            return PING_STATE.MIDDLE;
        }
        else if (mPing <= 250)
        {
            ping = 0.4f;
            return PING_STATE.MIDDLE_LOWER;
        }
        else
        {
            ping = 0.2f;
            return PING_STATE.LOW;
        }
    }

    protected void GeneralPing()
    {
        int count = mPingLst.Count;
        // With fewer than five samples the previous average and the pending samples are both kept.
        // Samples 100, 120, 140, 160, 180 give 700 / 5 = 140.
        if (count < 5)
        {
            return;
        }

        mPing = 0;
        for (int i = 0; i < count; ++i)
        {
            mPing += mPingLst[i];
        }

        mPingLst.Clear();
        mPing /= count;
        this.Dirty = true;
    }

    public string GetLocalTimeStr()
    {
        // Rebuilds the text only when the minute or hour changes, so calls within the same minute
        // reuse the cached string.
        if (mLocalDateTime.Minute != DateTime.Now.Minute
         || mLocalDateTime.Hour != DateTime.Now.Hour)
        {
            mLocalDateTime = DateTime.Now;
            mLocalDateTimeStr = mLocalDateTime.ToString("HH:mm");
        }

        return mLocalDateTimeStr;
    }

    public void Update(uint deltime)
    {
        // Outside the session game state nothing is averaged, so samples added meanwhile stay
        // queued until play resumes.
        if (UEGlobal.IsSessionGameState() == false)
        {
            return;
        }

        GeneralPing();
        this.mHint.Tick(deltime);
        if (mCanCalocPing)
        {
            this.mFPS.Tick(deltime);
        }       
    }

    private void SendPingMsg()
    {
        if (!mCanCalocPing)
        {
            return;
        }
    }
};
