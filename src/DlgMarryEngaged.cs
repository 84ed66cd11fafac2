/*
 * Runs the engagement proposal dialog for two roles: the sender proposes to a target player, and
 * the recipient agrees to or refuses an incoming request tied to an rpc handle. SetInfo picks the
 * role and resets state, and RefreshUI shows or hides nodes from mIsSender, mHaveSend and
 * mSuccess. SendSuccess moves the sender to a waiting countdown, and EngageSuccess shows the
 * success view and stops the countdown. While mShowProgress is set, Tick drains the progress bar
 * against the configured engage timeout and closes the dialog when it runs out.
 */
using UnityEngine;

public class DlgMarryEngaged : DlgPanel
{
    public UILabel NameLabel;
    public UISprite ProgressSp;
    public UILabel ProgressLabel;
    public GameObject SenderNode;
    public GameObject SenderWaitNode;
    public DlgButton SenderEngagedBtn;
    public GameObject RecipientNode;
    public DlgButton RecRefuseBtn;
    public DlgButton RecAgreeBtn;
    public DlgButton ItemHoverBtn;
    public GameObject SuccessNode;
    public GameObject EffectNode;
    public string EffectPath = "Effect&UI&Prefabs&UI_DingHun";

    private bool mIsSender;
    private long mPlayerId;
    private int mRpc;
    private bool mSuccess = false;
    private bool mHaveSend = false;
    private bool mShowProgress = false;
    /// <summary>
    /// Countdown length taken from the marry config; Tick compares it with mTickTime, which grows
    /// by Time.deltaTime each tick.
    /// </summary>
    private int mTimeOut = 0;
    private float mTickTime = 0.0f;
    /// <summary>
    /// Server time when the current countdown started; OnShow uses it to recompute elapsed time.
    /// </summary>
    private int mBeginTime = 0;

    public override void OnInit()
    {
        base.OnInit();
        if (SenderEngagedBtn != null)
        {
            SenderEngagedBtn.SetOnClickCallback(OnEngagedClick);
        }
        if (RecRefuseBtn != null)
        {
            RecRefuseBtn.SetOnClickCallback(OnRefuseClick);
        }
        if (RecAgreeBtn != null)
        {
            RecAgreeBtn.SetOnClickCallback(OnAgreeClick);
        }
        if (ItemHoverBtn != null)
        {
            ItemHoverBtn.SetOnClickCallback(OnHoverClick);
        }
        // With no config, mTimeOut stays 0, so the first Tick with progress shown closes the
        // dialog.
        MARRIED_CONFIG conf = UEDataUtil.GetMarryConfig();
        if (conf != null)
        {
            mTimeOut = conf.engage_timeout;
        }
        mSuccess = false;
        mHaveSend = false;
        mShowProgress = false;
    }

    public override void OnShow()
    {
        base.OnShow();
        // Resyncs elapsed time from the server clock, so the countdown counts server time since it
        // began and not only the frames that ticked.
        if (mShowProgress)
        {
            mTickTime = UEGlobal.GetGame().GetServGMTTime() - mBeginTime;
        }
    }

    public void SetInfo(bool isSender, long playerId, int hRpc = 0)
    {
        mIsSender = isSender;
        mPlayerId = playerId;
        mRpc = hRpc;
        mHaveSend = false;
        mSuccess = false; 
        // The recipient's countdown starts at once; the sender's starts only when SendSuccess is
        // called.
        mShowProgress = (isSender == false) ? true : false;
        mTickTime = 0.0f;
        mBeginTime = UEGlobal.GetGame().GetServGMTTime();
        RefreshUI();
    }

    /// <summary>
    /// Called once the proposal has gone out: fills the bar, shows the wait node, hides the propose
    /// button and restarts the countdown from the current server time.
    /// </summary>
    public void SendSuccess()
    {
        mHaveSend = true;
        if (ProgressLabel != null)
        {
            ProgressLabel.gameObject.SetActive(true);
            ProgressLabel.text = "100%";
        }
        if (ProgressSp != null)
        {
            ProgressSp.gameObject.SetActive(true);
            ProgressSp.fillAmount = 1.0f;
        }
        if (SenderWaitNode != null)
        {
            SenderWaitNode.SetActive(true);
        }
        if (SenderEngagedBtn != null)
        {
            SenderEngagedBtn.Show(false);
        }
        mBeginTime = UEGlobal.GetGame().GetServGMTTime();
        mShowProgress = true;
        mTickTime = 0.0f;
        UEUITools.PlayTween(this, 1, true, null, false);
    }

    /// <summary>
    /// The name label switches to the spouse because RefreshUI reads mPlayerId. mShowProgress is
    /// cleared afterwards, so Tick stops counting and cannot close the success view on timeout.
    /// </summary>
    public void EngageSuccess(long spouseId)
    {
        mPlayerId = spouseId;
        mSuccess = true;
        RefreshUI();
        if (EffectNode != null)
        {
            UEGlobal.AddUIEffect(EffectPath, EffectNode.transform, null, null);
        }
        UEUITools.PlayTween(this, 2, true, null, false);
        mShowProgress = false;
    }

    /// <summary>
    /// Applies the state flags to the nodes. Success hides both role nodes and the progress display
    /// and returns early.
    /// </summary>
    private void RefreshUI()
    {
        if (NameLabel != null)
        {
            NameLabel.text = UEGlobal.GetPlayerName(mPlayerId, false);
        }
        if (SuccessNode != null)
        {
            SuccessNode.SetActive(mSuccess);
        }
        if (mSuccess)
        {
            if (SenderNode != null)
            {
                SenderNode.SetActive(false);
            }
            if (RecipientNode != null)
            {
                RecipientNode.SetActive(false);
            }
            if (ProgressSp != null)
            {
                ProgressSp.gameObject.SetActive(false);
            }
            if (ProgressLabel != null)
            {
                ProgressLabel.gameObject.SetActive(false);
            }
            return;
        }

        if (SenderNode != null)
        {
            SenderNode.SetActive(mIsSender);
        }
        if (RecipientNode != null)
        {
            RecipientNode.SetActive(!mIsSender);
        }

        // Only a sender who has not proposed yet sees the propose button. The else branch covers
        // the recipient and a sender after SendSuccess, and both get the progress bar and wait
        // node.
        if (mIsSender && !mHaveSend)
        {
            if (ProgressLabel != null)
            {
                ProgressLabel.gameObject.SetActive(false);
            }
            if (ProgressSp != null)
            {
                ProgressSp.gameObject.SetActive(false);
            }
            if (SenderWaitNode != null)
            {
                SenderWaitNode.SetActive(false);
            }
            if (SenderEngagedBtn != null)
            {
                SenderEngagedBtn.Show(true);
            }
        }
        else
        {
            if (ProgressLabel != null)
            {
                ProgressLabel.gameObject.SetActive(true);
            }
            if (ProgressSp != null)
            {
                ProgressSp.gameObject.SetActive(true);
            }
            if (SenderWaitNode != null)
            {
                SenderWaitNode.SetActive(true);
            }
            if (SenderEngagedBtn != null)
            {
                SenderEngagedBtn.Show(false);
            }

        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (mShowProgress)
        {
            mTickTime += UnityEngine.Time.deltaTime;
            // On timeout only the recipient gets an error notice; the sender's dialog closes
            // silently. Neither path sends a reply.
            if (mTickTime > mTimeOut)
            {
                if (!mIsSender)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("ENGAGE_ERRO_TIMEOUT_RECIVER"), DlgTipMan.MessageType.ERROR, false);
                }
                Close();
                return;
            }

            // Example: mTimeOut 30 and mTickTime 12 give fill 0.6 and label "60%". The int cast
            // truncates, so 0.599 shows "59%".
            float fillAmount = 1.0f - mTickTime / mTimeOut;
            if (ProgressSp != null)
            {
                ProgressSp.fillAmount = fillAmount;
            }
            if (ProgressLabel != null)
            {
                ProgressLabel.text = (int)(fillAmount * 100.0f) + "%";
            }
        }
    }

    /// <summary>
    /// Does nothing if the marry manager refuses marry operations.
    /// </summary>
    private void OnEngagedClick()
    {
		UEHostMarry hostMarry = UEGlobal.GetHostMerry();
		if (hostMarry != null && false == hostMarry.CanDoMarryOp(true))
		{
			return;
		}

        UEHostMarry host = UEGlobal.GetHostMerry();
        // mHaveSend, which only SendSuccess sets, blocks further proposals once one is confirmed.
        if (!mHaveSend && host != null && host.CanEngaged(mPlayerId, true))
        {
            UEC2SCmd.Engaged(mPlayerId);
            UEGlobal.ShowNotify(UEGlobal.GetString("ENGAGE_SEND"), DlgTipMan.MessageType.ERROR, false);
        }
    }

    private void OnRefuseClick()
    {
		UEHostMarry hostMarry = UEGlobal.GetHostMerry();
		if (hostMarry != null && false == hostMarry.CanDoMarryOp(true))
		{
			return;
		}

        // Answers the request identified by mRpc with "no"; the agree handler below sends "yes"
        // the same way. Both close the dialog straight away.
        UEC2SDlv.EngagedRqst((int)DLG_YESNO_STATE.DYS_NO, mRpc);
        Close();
    }

    private void OnAgreeClick()
    {
		UEHostMarry hostMarry = UEGlobal.GetHostMerry();
		if (hostMarry != null && false == hostMarry.CanDoMarryOp(true))
		{
			return;
		}

        UEC2SDlv.EngagedRqst((int)DLG_YESNO_STATE.DYS_YES, mRpc);
        Close();
    }

    /// <summary>
    /// Shows the hover for the item id configured as engage_item_id; nothing happens without a
    /// marry config.
    /// </summary>
    private void OnHoverClick()
    {
        MARRIED_CONFIG conf = UEDataUtil.GetMarryConfig();
        if (conf != null)
        {
            UIUtility.ShowIvtrItemHover((uint)conf.engage_item_id, DlgEquipHover.From.Other);
        }
    }
}
