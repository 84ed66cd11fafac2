/*
 * Shows the offline arena daily awards: the player's current rank, its rank band and rewards, and
 * a scrolling list with one row per PVPLADDER_CONFIG tier. Init must run first, because it loads
 * the config that OnCreateScrollCell reads when the scroll view builds its rows.
 */
using System;
using UnityEngine;

public class DlgArenaAwardInfo : DlgPanel
{
    public UILabel _curRank;
    public UILabel _curRankRange;
    public UILabel _diamondCount;
    public UILabel _moneyCount;
    public DlgScrollView _scrollView;
    public DlgButton _ruleBtn;
    public DlgButton JusticeBtn;     //赛币按钮点击

    /// <summary>
    /// Ladder config set in Init. OnCreateScrollCell returns early while it is null.
    /// </summary>
    private PVPLADDER_CONFIG _pvpConf;
    public void Init(int curRank)
    {
        _pvpConf = UEDataUtil.GetPVPLadderConfig();
        if (null == _pvpConf)
            return;

        if (null != _scrollView)
        {
            _scrollView.Init(_pvpConf.dataArray.Length, OnCreateScrollCell, null);
            _scrollView.UpdateView(-1);
        }
        
        // A negative index means the rank falls in no tier. In that case the panel shows the
        // new-player and out-of-range texts with zero rewards.
        int nCurIndex = _pvpConf.GetCurIndex(curRank);
        if(nCurIndex >= 0)
        {
            if (null != _curRank)
            {
                _curRank.text = curRank.ToString();
            }
            // A tier's band starts one after the previous tier's rank_limit, or at 1 for the first
            // tier, and ends at the tier's own rank_limit.
            int minRank = 1;
            if (nCurIndex - 1 >= 0)
                minRank = _pvpConf.dataArray[nCurIndex - 1].rank_limit + 1;
            int maxRank = _pvpConf.dataArray[nCurIndex].rank_limit;
            if (null != _curRankRange)
            {
                _curRankRange.text = String.Format(UEGlobal.GetString("ARENA_OFFLINE_AWARD_CUR_RANGE"), minRank.ToString(), maxRank.ToString());
            }
            if (null != _diamondCount)
            {
                _diamondCount.text = _pvpConf.dataArray[nCurIndex].daily_award_cash.ToString();
            }
            if (null != _moneyCount)
            {
                _moneyCount.text = _pvpConf.dataArray[nCurIndex].daily_award_token.ToString();
            }
        }
        else
        {
            if (null != _curRank)
            {
                _curRank.text = UEGlobal.GetString("ARENA_OFFLINE_AWARD_NEW_PLAYER_LV");
            }
            if (null != _curRankRange)
            {
                _curRankRange.text = UEGlobal.GetString("ARENA_OFFLINE_AWARD_OUT_OF_RANGE");
            }
            if (null != _diamondCount)
            {
                _diamondCount.text = "0";
            }
            if (null != _moneyCount)
            {
                _moneyCount.text = "0";
            }
        }

        _ruleBtn.SetOnClickCallback(OpenArenaAwardDes);
        if(null != JusticeBtn)
        {
            JusticeBtn.SetOnClickCallback(JusticeBtnClickHandler);
        }
    }

    private void OpenArenaAwardDes()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgArenaAwardDesc>(false);
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (null == _pvpConf)
            return;
        DlgArenaAwardCell cell = item.GetComponent<DlgArenaAwardCell>();
        if (null != cell)
        {
            int minRank = 1;
            if (index - 1 >= 0)
                minRank = _pvpConf.dataArray[index - 1].rank_limit + 1;
            int maxRank = _pvpConf.dataArray[index].rank_limit;
            string range = string.Empty;
            // Example with rank_limit values 1, 10 and 50: row 0 covers 1 to 1 and uses the
            // single-rank format RANGE2. Row 1 covers 2 to 10 and row 2 covers 11 to 50, and both
            // use RANGE1.
            if (minRank == maxRank)
            {
                range = String.Format(UEGlobal.GetString("ARENA_OFFLINE_AWARD_CELL_RANGE2"), minRank.ToString());
            }
            else
            {
                range = String.Format(UEGlobal.GetString("ARENA_OFFLINE_AWARD_CELL_RANGE1"), minRank.ToString(), maxRank.ToString());
            }
            // daily_award_cash goes to the diamond label and daily_award_token to the money label,
            // the same mapping as in the header.
            cell.Init(range, _pvpConf.dataArray[index].daily_award_cash, _pvpConf.dataArray[index].daily_award_token, index);
        }
    }

    //赛币按钮监听
    private void JusticeBtnClickHandler()
    {
        UIUtility.ShowIvtrItemHover(1890, DlgEquipHover.From.Other);
    }
}
