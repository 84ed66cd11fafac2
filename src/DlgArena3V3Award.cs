/*
 * Shows the arena's money and cash award tables in two grid views. OnInit reads ARENA_CONFIG once
 * and keeps it in mConfig for the cell callbacks. Each grid row shows one award entry through
 * DlgArena3V3AwardItem, in reverse table order, with alternating backgrounds.
 */
using UnityEngine;


/// <summary>
/// 竞技场3V3奖励界面
/// </summary>
public class DlgArena3V3Award : DlgPanel
{
    //魔晶奖励框
    public DlgGridView MoneyGridView;
    //元宝奖励框
    public DlgGridView CashGridView;

    private ARENA_CONFIG mConfig;

    public override void OnInit()
    {
        base.OnInit();

        mConfig = UEDataUtil.GetArenaConfig();
        // Without a config nothing is set up, and the cell callbacks are never given a count.
        if (mConfig == null)
        {
            return;
        }

        if (MoneyGridView != null)
        {
            MoneyGridView.Init(mConfig.moneyAwards.Length, MoneyCellCreate);
            MoneyGridView.UpdateView();
        }

        if (CashGridView != null)
        {
            CashGridView.Init(mConfig.cashAwards.Length, CashCellCreate);
            CashGridView.UpdateView();
        }
    }

    //魔晶条目创建
    void MoneyCellCreate(DlgGridCell cell, int index)
    {
        DlgArena3V3AwardItem awardItem = cell.GetComponent<DlgArena3V3AwardItem>();
        if (awardItem != null)
        {
            // Rows run in reverse, so row 0 shows the last entry. With 6 entries, row 0 maps to
            // entry 5 and row 5 to entry 0. The entry index is also passed as the win count shown
            // on the row.
            int awardIndex = mConfig.moneyAwards.Length - index - 1;
            awardItem.SetInfo(mConfig.moneyAwards[awardIndex], awardIndex);
            if (awardItem.Bg1 != null && awardItem.Bg2 != null)
            {
                // Background striping follows the displayed row, not the award index, so stripes
                // alternate top to bottom.
                if (index % 2 == 0)
                {
                    awardItem.Bg1.SetActive(true);
                    awardItem.Bg2.SetActive(false);
                }
                else
                {
                    awardItem.Bg1.SetActive(false);
                    awardItem.Bg2.SetActive(true);
                }
            }
        }
    }

    //元宝条目创建
    void CashCellCreate(DlgGridCell cell, int index)
    {
        DlgArena3V3AwardItem awardItem = cell.GetComponent<DlgArena3V3AwardItem>();
        if (awardItem != null)
        {
            // Same reverse mapping and striping as the money grid, applied to the cash table.
            int awardIndex = mConfig.cashAwards.Length - index - 1;
            awardItem.SetInfo(mConfig.cashAwards[awardIndex], awardIndex);
            if (awardItem.Bg1 != null && awardItem.Bg2 != null)
            {
                if (index % 2 == 0)
                {
                    awardItem.Bg1.SetActive(true);
                    awardItem.Bg2.SetActive(false);
                }
                else
                {
                    awardItem.Bg1.SetActive(false);
                    awardItem.Bg2.SetActive(true);
                }
            }
        }
    }
}
