/*
 * Builds the battlefield reward tables for the winning and losing sides when the panel
 * initialises. It reads the current battlefield config from the battle manager, looks up its
 * experience fix config and picks a level factor. It then turns each award tier into a rank range
 * with a scaled item count and experience. Each list feeds its own grid view, whose cell callback
 * passes the matching entry to a DlgBattleAwardCell.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgBattleAward : DlgPanel
{
    /// <summary>
    /// One reward tier: its 1-based tier number, the inclusive rank range it covers, and the
    /// experience, item count and item template ID it awards.
    /// </summary>
    public struct AWARD_INFO
    {
        public int AwardRank;
        public int MinRank;
        public int MaxRank;
        public int Exp;
        public int ItemNum;
        public uint ItemId;
    }
    
    public DlgGridView WinGridView;

    public DlgGridView FailGirdView;

    List<AWARD_INFO> WinAwards = new List<AWARD_INFO>();
    
    List<AWARD_INFO> FailAwards = new List<AWARD_INFO>();    

    BATTLE_FIELD_CONFIG mFieldConfig;

    TASK_FIX_CONFIG mFixConfig;

    public override void OnInit()
    {
        base.OnInit();

       
        UEBattleMan auc = UEGlobal.GetBattleMan();
        if ( auc == null )
            return;
        mFieldConfig = auc.GetBattleFieldConfig();
        if (mFieldConfig == null)
            return;

        DATA_TYPE type;
        // The fix config is looked up by the field config's exp_fix_config ID. A missing entry, or
        // one of another type, gives null and stops initialisation.
        mFixConfig = UEGlobal.GetDataMan().GetData((uint)mFieldConfig.exp_fix_config, ID_SPACE.ID_SPACE_CONFIG, out type) as TASK_FIX_CONFIG;
        if (mFieldConfig == null || mFixConfig == null)
            return;
        // The factor stays 0 when the player level is outside the table, which makes every
        // computed experience 0. Level 1 reads task_factor[0].
        float factor = 0f;
        int lvl = UEGlobal.GetHostPlayerLevel();
        if (lvl > 0 && lvl <= mFixConfig.task_factor.Length)
            factor = mFixConfig.task_factor[lvl - 1];

        WinAwards.Clear();
        // Ranges chain from the previous threshold. With thresholds 3, 10 and 50, the tiers cover
        // ranks 1-3, 4-10 and 11-50.
        int lastMaxRank = 0;
        for (int i = 0; i < mFieldConfig.award_infos.Length; i++)
        {
            AWARD_INFO info = new AWARD_INFO();
            info.AwardRank = i + 1;
            info.MaxRank = mFieldConfig.award_infos[i].threshold;
            info.MinRank = lastMaxRank + 1;
            // The item count scales per tier, but experience uses only base_exp, so every tier
            // gets the same experience. The int casts truncate: 5 * 1.5 = 7.5 gives 7.
            info.ItemNum = (int)(mFieldConfig.award_infos[i].award_item_num * mFieldConfig.win_item_coef);
            info.Exp = (int)(mFieldConfig.base_exp * mFieldConfig.win_exp_coef * factor);
            info.ItemId = (uint)mFieldConfig.award_item_tid;
            WinAwards.Add(info);

            lastMaxRank = mFieldConfig.award_infos[i].threshold;
        }


        FailAwards.Clear();
        lastMaxRank = 0;
        // Same walk as the win list, using the lose coefficients.
        for (int i = 0; i < mFieldConfig.award_infos.Length; i++)
        {
            AWARD_INFO info = new AWARD_INFO();
            info.AwardRank = i + 1;
            info.MaxRank = mFieldConfig.award_infos[i].threshold;
            info.MinRank = lastMaxRank + 1;
            info.ItemNum = (int)(mFieldConfig.award_infos[i].award_item_num * mFieldConfig.lose_item_coef);
            info.Exp = (int)(mFieldConfig.base_exp * mFieldConfig.lose_exp_coef * factor);
            info.ItemId = (uint)mFieldConfig.award_item_tid;
            FailAwards.Add(info);
            lastMaxRank = mFieldConfig.award_infos[i].threshold;
        }


        if (WinGridView != null)
        {
            WinGridView.Init(WinAwards.Count, WinCellCreate);            
            WinGridView.UpdateView();
        }

        if (FailGirdView != null)
        {
            FailGirdView.Init(FailAwards.Count, FailCellCreate);            
            FailGirdView.UpdateView();
        }
    }

    void WinCellCreate(DlgGridCell cell, int index)
    {
        DlgBattleAwardCell awardCell = cell.GetComponent<DlgBattleAwardCell>();
        if (awardCell != null)
        {
            awardCell.SetInfo(WinAwards[index]);
        }

    }

    void FailCellCreate(DlgGridCell cell, int index)
    {
        DlgBattleAwardCell awardCell = cell.GetComponent<DlgBattleAwardCell>();
        if (awardCell != null)
        {
            awardCell.SetInfo(FailAwards[index]);
        }
    }

    

    protected override void OnDestroy()
    {
        base.OnDestroy();
        WinAwards.Clear();
        WinAwards = null;
        FailAwards.Clear();
        FailAwards = null;
    }
}
