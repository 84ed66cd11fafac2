/*
 * Drives the league altar sacrifice panel: it requests altar data on init, receives it through
 * RefreshInfo, and shows one DlgLeagueSacrificeCell per altar. The handlers share mSelectIndex,
 * mAltarInfos and mRefreshTime. The selection decides which award is shown, the state of the
 * sacrifice and help buttons, and the index sent with sacrifice and help requests. A one-second
 * counter calls RefreshTime to update the reset countdown and to re-request data once the interval
 * has passed. CompleteAltar updates a single altar's local state after a sacrifice finishes.
 */
using UnityEngine;

public class DlgLeagueSacrifice : DlgPanel
{
    public UILabel ResetTimeLabel;
    public DlgButton HelpBtn;
    public DlgButton SacrificeBtn;
    public DlgTabView AltarView; 
    public DlgInventoryItem SacrificeAward;
    public DlgButton SacrificeAwardBtn;
    public DlgInventoryItem FinalAward;
    public DlgButton FinalBtn;

    /// <summary>
    /// Holds the last altar data from RefreshInfo; a status of 0 marks an altar still open for
    /// sacrifice, and CompleteAltar writes new statuses into this array in place.
    /// </summary>
    private UEGSS2CSacrifiteData.AltarData[] mAltarInfos;
    /// <summary>
    /// Time the altars were last reset, compared against server time; 0 means no countdown is
    /// running.
    /// </summary>
    private long mRefreshTime;
    private UECounter mCount;
    /// <summary>
    /// -1 means nothing is chosen yet, which lets the first RefreshInfo pick a default.
    /// </summary>
    private int mSelectIndex = -1;

    public override void OnInit()
    {
        base.OnInit();

        if (UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Sacrifice, false);
        }

        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpClickHandler);
        }
        if (SacrificeBtn != null)
        {
            SacrificeBtn.SetOnClickCallback(SacrificeClickHandler);
        }
        if (SacrificeAwardBtn != null)
        {
            SacrificeAwardBtn.SetOnClickCallback(SacrificeAwardClickHandler);
        }
        if (FinalBtn != null)
        {
            FinalBtn.SetOnClickCallback(AllAwardClickHandler);
        }

        UEC2SCmd.GetSacrificeData();
        mCount = new UECounter();
        // One second in milliseconds, so RefreshTime runs about once a second.
        mCount.period = UICommon.MSEC_PER_SEC;

        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if(config != null)
        {
            // The final award comes from a fixed task id in the special config, not from the
            // selected altar.
            UEIvtrItem item = UEGlobal.GetSacrificeMan() == null ? null : UEGlobal.GetSacrificeMan().GetSacrificeAward((uint)config.extra_altar_award_task_id);
            if(FinalAward != null)
            {
                FinalAward.SetItem(item, -1);
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if(AltarView != null)
        {
            // Each cell re-reads how many sacrifice items the player owns, so the counts match the
            // pack at the moment the panel is shown.
            for(int index = 0; index < AltarView.GetCellCount(); index++)
            {
                DlgGridCell cell = AltarView.GetCell(index);
                if(cell != null)
                {
                    DlgLeagueSacrificeCell theCell = cell.GetComponent<DlgLeagueSacrificeCell>();
                    if(theCell != null)
                    {
                        theCell.RefreshHaveNum();
                    }
                }
            }
        }
    }

    public void RefreshInfo(UEGSS2CSacrifiteData.AltarData[] infos, long refreshTime)
    {
        if(infos == null)
        {
            return;
        }

        mRefreshTime = refreshTime;
        RefreshTime();

        mAltarInfos = infos;

        // A default is chosen only when nothing is selected, so later refreshes keep the user's
        // choice. The first altar with status 0 wins, else the last altar: statuses [1, 1, 0, 0]
        // select 2, and [1, 1, 1] also select 2. An empty array leaves the index at -1, which
        // RefreshBtn and SacrificeClickHandler ignore.
        if (mSelectIndex == -1)
        {
            for (int index = 0; index < mAltarInfos.Length; index++)
            {
                if (mAltarInfos[index].status == 0)
                {
                    mSelectIndex = index;
                    break;
                }
            }

            if (mSelectIndex == -1)
            {
                mSelectIndex = mAltarInfos.Length - 1;
            }
        }

        if (AltarView != null)
        {
            AltarView.Init(mAltarInfos.Length, AltarCellCreate, AltarCellSelect);
            AltarView.UpdateView(mSelectIndex);
        }

    }

    public void RefreshTime()
    {
        if(mRefreshTime == 0)
        {
            return;
        }

        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if(config != null)
        {
            // Elapsed time since mRefreshTime on the server clock. With an interval of 3600 and
            // 3000 elapsed, the label shows the remaining 600. At 3600 or more, fresh data is
            // requested and mRefreshTime is zeroed, so later ticks do nothing until RefreshInfo
            // supplies a new time.
            int nowTime = UEGlobal.GetGame().GetServGMTTime() - (int)mRefreshTime;

            int refreshPeriod = config.sacrifice_refresh_interval;

            if (nowTime < refreshPeriod)
            {
                if (ResetTimeLabel != null)
                {
                    ResetTimeLabel.text = UIUtility.TimeToString(refreshPeriod - nowTime);
                }
            }
            else
            {
                UEC2SCmd.GetSacrificeData();
                mRefreshTime = 0;
            }
        }
    }

    private void AltarCellCreate(DlgGridCell cell, int index)
    {
        DlgLeagueSacrificeCell theCell = cell.GetComponent<DlgLeagueSacrificeCell>();
        if(theCell != null)
        {
            theCell.Init(mAltarInfos[index]);
        }
    }

    private void AltarCellSelect(DlgGridCell cell, int index)
    {
        UESacrificeMan sacrificeMan = UEGlobal.GetSacrificeMan();
        if (sacrificeMan == null)
        {
            return;
        }
        
        // The selection changes only when the altar config exists, so an index without a config
        // leaves the award and the buttons as they were.
        ALTAR_CONFIG altarConfig = sacrificeMan.GetAltarConfigByIndex(index);
        if (altarConfig == null)
        {
            return;
        }

        mSelectIndex = index;

        UEIvtrItem item = sacrificeMan.GetSacrificeAward((uint)altarConfig.AwardTaskId);
        if (SacrificeAward != null)
        {
            SacrificeAward.SetItem(item, -1);
        }

        RefreshBtn();
    }

    private void RefreshBtn()
    {
        if (mAltarInfos == null
            || mSelectIndex < 0
            || mSelectIndex >= mAltarInfos.Length)
        {
            return;
        }

        // True when the altar is no longer open (status not 0); in that case both buttons are
        // disabled and grayed, otherwise both are enabled.
        bool isEnable = mAltarInfos[mSelectIndex].status != 0;

        if (SacrificeBtn != null)
        {
            SacrificeBtn.SetEnable(!isEnable, isEnable);
            SacrificeBtn.SetGray(isEnable);
        }
        if(HelpBtn != null)
        {
            HelpBtn.SetEnable(!isEnable, true);
            HelpBtn.SetGray(isEnable);
        }
    }

    private void HelpClickHandler()
    {
        if (UEGlobal.IsLimited(LIMIT_BIT.LIMIT_OPERATE_ACTION))
        {
            UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip(LIMIT_BIT.LIMIT_OPERATE_ACTION), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if(coolTimeMan != null)
        {
            UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(UEHostCoolTime.COOL_TIME_TYPE.SACRIFIC_HELP);
            // The remaining cooldown is kept in milliseconds and converted to seconds for the tip.
            if(coolTime != null && coolTime.CurTime > 0)
            {
                int time = coolTime.CurTime / UICommon.MSEC_PER_SEC;
                string timeStr = UIUtility.TimeToString(time);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("SACRIFICE_HELP_CD"), timeStr), DlgTipMan.MessageType.ERROR);
                return;
            }
        }

        UEC2SCmd.ReleaseSacrificeHelpInfo(mSelectIndex);
    }

    private void SacrificeClickHandler()
    {
        if (UEGlobal.GetDataMan() == null)
        {
            return;
        }
        if (mAltarInfos == null)
        {
            return;
        }

        if(mSelectIndex < 0 
            || mSelectIndex >= mAltarInfos.Length)
        {
            return;
        }

        // Only an open altar (status 0) can be sacrificed; any other status returns without a tip.
        if(mAltarInfos[mSelectIndex].status != 0)
        {
            return;
        }

        if (UEGlobal.IsLimited(LIMIT_BIT.LIMIT_OPERATE_ACTION))
        {
            UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip(LIMIT_BIT.LIMIT_OPERATE_ACTION), DlgTipMan.MessageType.ERROR);
            return;
        }

        DATA_TYPE type;
        SACRIFICE_CONFIG config = UEGlobal.GetDataMan().GetData((uint)mAltarInfos[mSelectIndex].sacrificeCfgId, ID_SPACE.ID_SPACE_CONFIG, out type) as SACRIFICE_CONFIG;
        // The item check runs only when the config resolves; owning fewer than ItemCount of the
        // required item stops the request with a tip.
        if (config != null)
        {

            int itemNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)config.info.ItemId, true);
            if (itemNum < config.info.ItemCount)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_ERRO_NOTENOUGH_ITEM"), DlgTipMan.MessageType.ERROR);
                return;
            }
        }

        UEC2SCmd.Sacrifice(mSelectIndex);
    }

    protected override void Tick()
    {
        base.Tick();
        if(mCount == null)
        {
            return;
        }

        uint dt = (uint)(Time.deltaTime * UICommon.MSEC_PER_SEC);
        if(mCount.IncCounter(dt))
        {
            // Only the countdown is ticked here; the altar data itself changes through RefreshInfo
            // and CompleteAltar.
            RefreshTime();
        }
    }

    public void CompleteAltar(int index, long helper, UESacrificeMan.SacrificeState status)
    {
        // Out-of-range indices, and calls made before any data arrived, are ignored.
        if(AltarView == null || mAltarInfos == null || (index < 0 || index >= mAltarInfos.Length))
        {
            return;
        }

        mAltarInfos[index].helper = helper;
        mAltarInfos[index].status = (byte)status;

        RefreshBtn();

        // Every cell refreshes its owned item count, while only the cell at index plays
        // CompleteSacrifice with the helper and the new status.
        for(int i = 0; i < AltarView.GetCellCount(); i++)
        {
            DlgGridCell cell = AltarView.GetCell(i);
            if(cell != null)
            {
                DlgLeagueSacrificeCell theCell = cell.GetComponent<DlgLeagueSacrificeCell>();
                if(theCell != null)
                {
                    theCell.RefreshHaveNum();
                    if(i == index)
                    {
                        theCell.CompleteSacrifice(helper, status);
                    }
                }
            }
        }
    }

    private void SacrificeAwardClickHandler()
    {
        if(SacrificeAward != null)
        {
            UIUtility.ShowIvtrItemHover(SacrificeAward.IvtrItem, DlgEquipHover.From.Other);
        }
    }

    private void AllAwardClickHandler()
    {
        if(FinalAward != null)
        {
            UIUtility.ShowIvtrItemHover(FinalAward.IvtrItem, DlgEquipHover.From.Other);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mAltarInfos = null;
    }
}
