/*
 * Shows the host player's fatigue, a fatigue-level indicator and the vital the next clear costs,
 * and lets the player clear fatigue or switch automatic clearing on or off. OnInit wires both
 * controls and sets the checkbox from the game config. OnShow and a counter advanced in Tick both
 * call UpdateData, which redraws from the host player and treasure. A clear request runs from
 * OnBtnClearFatigue to DoClearFatigue, passing through a confirm box and ClearFatigueCallback at
 * low fatigue levels; DoClearFatigue checks vital before sending the server command and then
 * closes the panel.
 */
using UnityEngine;
public class DlgFatigueClear : DlgPanel {
    public UILabel LabFatigueValue;
    public GameObject[] FatigueLevel;
    public UILabel LabVitalCost;
    public DlgButton BtnClear;
    public DlgCheckBox AutoFatigueClearBox;
    /// <summary>
    /// Drives the periodic refresh in Tick. OnInit sets its period to 1000, and Tick compares it
    /// against the RealTickTime added each frame.
    /// </summary>
    UECounter mUpdateCnt = new UECounter();
    public override void OnInit()
    {
        base.OnInit();
        mUpdateCnt.period = 1000;
        mUpdateCnt.Reset(false);
        if (BtnClear != null)
        {
            BtnClear.SetOnClickCallback(OnBtnClearFatigue);
        }
        if (AutoFatigueClearBox != null)
        {
            AutoFatigueClearBox.SetOnClickCallback(OnBtnAutoClearFatigue);
        }
        if (null != AutoFatigueClearBox)
        {
            // The checkbox starts out showing the stored autoFatigueClear setting.
            AutoFatigueClearBox.SetChecked(UEGlobal.GetConfig().GameSet.autoFatigueClear, true);
        }
    }
    public override void OnShow()
    {
        base.OnShow();
        // Resetting the counter and refreshing at once shows current values when the panel opens,
        // without waiting for the first tick period.
        mUpdateCnt.Reset(true);
        UpdateData();
    }
    public void OnBtnAutoClearFatigue()
    {
        if (null != AutoFatigueClearBox)
        {
            // When VIP info is missing the level counts as 0, so the level check below refuses the
            // toggle.
            int curVipLevel = null != UEGlobal.GetVipInfo() ? UEGlobal.GetVipInfo().VipLevel : 0;
            // Below VIP level 6 the click is refused. isClickSetCheck is turned off and the stored
            // setting is applied again, so the box keeps showing the saved value; then an error
            // notice is shown.
            if (6 > curVipLevel)
            {
                AutoFatigueClearBox.isClickSetCheck = false;
                AutoFatigueClearBox.SetChecked(UEGlobal.GetConfig().GameSet.autoFatigueClear, true);

                UEGlobal.ShowNotify(UEGlobal.GetString("VIP_LEVEL_SIX_LIMIT"), DlgTipMan.MessageType.ERROR);
                return;
            }
            AutoFatigueClearBox.isClickSetCheck = true;
            // Flips the saved flag in the game config.
            UEGlobal.GetConfig().GameSet.autoFatigueClear = !UEGlobal.GetConfig().GameSet.autoFatigueClear;
            AutoFatigueClearBox.SetChecked(!UEGlobal.GetConfig().GameSet.autoFatigueClear, true);
        }
    }
    public void OnBtnClearFatigue()
    {
        VIP_CONFIG vipConf = UEDataUtil.GetVipConfig();
        FATIGUE_CONFIG fatigueConf = UEDataUtil.GetFatigueConfig();

        if (vipConf == null || fatigueConf == null)
        {
            return;
        }
        UEHostPlayer HostPlayer = UEGlobal.GetHostPlayer();

        if (HostPlayer == null)
        {
            return;
        }
        // The VIP level selects the level_conf row whose max_fatigue_clear_times caps the clears.
        // Missing VIP info uses row 0.
        int curVipLevel = null != UEGlobal.GetVipInfo() ? UEGlobal.GetVipInfo().VipLevel : 0;
        // The checks run in a fixed order. For example, with 3 clears used and a cap of 3, the
        // no-times notice shows even when fatigue is high.
        if (HostPlayer.FatigueClearTimes >= vipConf.level_conf[curVipLevel].max_fatigue_clear_times)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CLEAR_FATIGUE_NO_TIMES"), DlgTipMan.MessageType.ERROR);
        }
        else if (HostPlayer.Fatigue <= 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CLEAR_FATIGUE_NO_NEED"), DlgTipMan.MessageType.ERROR);
        }
        else if (UEPlayerUtil.GetFatigueLevel(HostPlayer.Fatigue) < 2)
        {
            int fatigueValue = fatigueConf.level_data[1].fatigue_value;
            string strMsg = string.Format(UEGlobal.GetString("CLEAR_FATIGUE_CHECK"), fatigueValue);
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, strMsg, "", ClearFatigueCallback);
        }
        else
        {
            DoClearFatigue();
        }
    }
    void ClearFatigueCallback(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Only OK continues to the clear. Any other button leaves the panel open with nothing
        // sent.
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            DoClearFatigue();
        }
    }
    void DoClearFatigue()
    {
        FATIGUE_CONFIG fatigueConf = UEDataUtil.GetFatigueConfig();
        UEHostPlayer HostPlayer = UEGlobal.GetHostPlayer();

        if (HostPlayer == null || fatigueConf == null)
        {
            return;
        }
        // The cost is the table entry at the number of clears already used: entry 0 after no
        // clears, entry 1 after one clear.
        int vitalCost = fatigueConf.clear_times_cost_vital[HostPlayer.FatigueClearTimes];
        UEHostTreasure HostTreasure = UEGlobal.GetHostTreasure();

        if (HostTreasure == null)
        {
            return;
        }
        if (HostTreasure.CurVital < vitalCost)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CLEAR_FATIGUE_LOW_VITAL"), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            UEC2SCmd.CmdClearFatigue();
        }
        // The panel closes whether the request was sent or refused for low vital. Only the early
        // returns above keep it open.
        Close();
    }
    public void UpdateData()
    {
        UEHostPlayer HostPlayer = UEGlobal.GetHostPlayer();
        UEHostTreasure HostTreasure = UEGlobal.GetHostTreasure();

        if (HostPlayer == null || HostTreasure == null)
        {
            return;
        }
        if (LabFatigueValue != null)
        {
            LabFatigueValue.text = HostPlayer.Fatigue.ToString();
        }
        // Only the FatigueLevel object whose index equals the computed level is active. For
        // example, level 2 shows FatigueLevel[2] and hides the rest; a level outside the array
        // hides them all.
        int fatigueLevel = UEPlayerUtil.GetFatigueLevel(HostPlayer.Fatigue);
        for (int i = 0; i < FatigueLevel.Length; ++i)
        {
            if (FatigueLevel[i] != null)
            {
                FatigueLevel[i].gameObject.SetActive(i == fatigueLevel);
            }
        }
        if (LabVitalCost != null)
        {
            FATIGUE_CONFIG fatigueConf = UEDataUtil.GetFatigueConfig();

            if (fatigueConf != null)
            {
                int vitalCost = fatigueConf.clear_times_cost_vital[HostPlayer.FatigueClearTimes];
                // The text reads "current/cost", for example "120/50". It is green when current
                // vital covers the cost and red otherwise.
                LabVitalCost.text = string.Format("{0}/{1}", HostTreasure.CurVital.ToString(), vitalCost);
                LabVitalCost.color = HostTreasure.CurVital >= vitalCost ? Color.green : Color.red;
            }
        }
    }
    protected override void Tick()
    {
        base.Tick();

        // 每秒定时刷新数据
        mUpdateCnt.IncCounter(UEGlobal.GetGame().RealTickTime);
        if (mUpdateCnt.IsFull())
        {
            // The counter is reset before refreshing, so the next update waits a full period.
            mUpdateCnt.Reset(false);
            UpdateData();
        }
    }
}
