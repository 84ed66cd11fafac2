/*
 * Builds a ranked award table from the chaos war config and shows it in a grid, one cell per tier.
 * OnInit turns each config entry with a non-zero threshold into a CHAOSWAR_AWARD_INFO held in
 * Awards, and the grid's create callback hands Awards[index] to a DlgChaosWarAwardCell. A label
 * shows the manager's remaining count of the main item for today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DlgChaosBattleAward : DlgPanel
{
    public DlgGridView gridView;
    public UILabel itemMainRemainLabel;
    private CHAOS_WAR_CONFIG mChaosWarConfig;
    private List<CHAOSWAR_AWARD_INFO> Awards = new List<CHAOSWAR_AWARD_INFO>();

    public override void OnInit()
    {
        base.OnInit();
        // Clearing first keeps a repeated OnInit from appending a second copy of the tiers.
        Awards.Clear();

        CHAOS_WAR_CONFIG config = UEGlobal.GetChaorsWarMan().GetChaorsWarConfig();
        if (config == null || config.awardInfos == null)
            return;
        // Upper bound of the previous kept tier, and each tier starts one rank after it. Example:
        // thresholds 3, 0, 10 give tier 1 covering ranks 1 to 3, skip the zero entry, and give
        // tier 3 covering ranks 4 to 10.
        int minRank = 0;
        for (int i = 0; i < config.awardInfos.Length; i++)
        {
            if (config.awardInfos[i].threshold != 0)
            {
                CHAOSWAR_AWARD_INFO info = new CHAOSWAR_AWARD_INFO();
                // Uses the config position, so skipped entries leave gaps in AwardRank.
                info.AwardRank = i + 1;
                info.MaxRank = config.awardInfos[i].threshold;
                info.MinRank = minRank + 1;
                info.ItemNum_Main = config.awardInfos[i].award_chaos_war_item_num;
                info.ItemId_Main = (UInt32)config.chaos_war_item_tid;
                info.ItemNum_Secondary = config.awardInfos[i].award_item_num;
                info.ItemId_Secondary = (UInt32)config.awardInfos[i].award_item_tid;
                Awards.Add(info);
                minRank = config.awardInfos[i].threshold;
            }
        }

        if(itemMainRemainLabel != null && UEGlobal.GetChaorsWarMan() != null)
        {
            itemMainRemainLabel.text = UEGlobal.GetChaorsWarMan().todayGetItemRemain.ToString();
        }
        if (gridView != null)
        {
            gridView.Init(Awards.Count, grideViewCreate);
            gridView.UpdateView();
        }
    }

    public void setMainRemainLabel()
    {
        if (itemMainRemainLabel != null && UEGlobal.GetChaorsWarMan() != null)
        {
            itemMainRemainLabel.text = UEGlobal.GetChaorsWarMan().todayGetItemRemain.ToString();
        }
    }

    void grideViewCreate(DlgGridCell cell, int index)
    {
        DlgChaosWarAwardCell awardCell = cell.GetComponent<DlgChaosWarAwardCell>();
        if (awardCell != null)
        {
            awardCell.SetInfo(Awards[index]);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Awards = null;
    }

    public class CHAOSWAR_AWARD_INFO
    {
        public int AwardRank;
        public int MinRank;
        public int MaxRank;
        public int ItemNum_Main;
        public UInt32 ItemId_Main;
        public int ItemNum_Secondary;
        public UInt32 ItemId_Secondary;
    }
}
