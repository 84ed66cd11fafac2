/*
 * Loads the adventure list once on init and shows it in a folding scroll view under two rank tabs,
 * Normal and Gold. Picking a tab stores the rank in curRank and rebuilds the list, focusing the
 * first entry whose task for that rank is not complete. Each cell gets its entry, the rank and a
 * callback that passes a task id to UEC2SCmd.UEGSC2STaskNotify. RefreshTaskCell redraws the
 * existing cells after a task change, and FocusOnTask switches tab and scrolls to the entry that
 * owns a task id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgAdventureLevel : DlgPanel
{
    public enum AdventureStarRank
    {
        Normal,
        Gold
    }

    public DlgFoldingScrollView _scrollView;
    public DlgSimpleTabView _tabView;

    public DlgButton HelpBtn;

    private AdventureStarRank curRank = AdventureStarRank.Normal;
    private List<UIDataAdventure> _adventureData = new List<UIDataAdventure>();

    public override void OnInit()
    {
        base.OnInit();
        _adventureData = UIDataUtil.GetLstAdventure();

        _tabView.Init(SelectCellBack);
        _tabView.UpdateView((int)AdventureStarRank.Normal);

        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        }
    }

    /// <summary>
    /// 冒险榜tab页
    /// </summary>
    private void SelectCellBack(DlgGridCell cell, int index)
    {
        // The tab index maps straight onto the enum, so tab 0 must be Normal and tab 1 Gold.
        curRank = (AdventureStarRank)index;
        RefreshUI(true);
    }

    /// <summary>
    /// 冒险榜tab页
    /// </summary>
    public AdventureStarRank GetCurRank()
    {
        return curRank;
    }

    /// <summary>
    /// 刷新冒险界面
    /// </summary>
    private void RefreshUI(bool isInit = false)
    {
        if (_adventureData == null)
            return;

        // The scroll view is rebuilt with one cell per entry, and OnCreateScrollCell fills each
        // cell; no select callback is set.
        _scrollView.Init(_adventureData.Count, OnCreateScrollCell, null);

        // Stays -1 when not initialising or when every entry's task is complete. Example: with
        // Normal rank, entries 0 and 1 complete and entry 2 not, the loop stops at i = 2 and 2 is
        // passed to UpdateView.
        int focusIndex = -1;
        if (isInit)
        {
            UEHostTask taskMan = UEGlobal.GetHostTaskMan();
            if (taskMan != null && _adventureData != null)
            {
                for (int i = 0; i < _adventureData.Count; i++)
                {
                    // Normal rank checks an entry's simple_id and Gold checks its hard_id.
                    uint taskID = (uint)(curRank == AdventureStarRank.Normal ? _adventureData[i].simple_id : _adventureData[i].hard_id);
                    if (!taskMan.IsTaskComplete(taskID, 1))
                    {
                        focusIndex = i;
                        break;
                    }
                }
            }
        }

        _scrollView.UpdateView(focusIndex);
    }

    /// <summary>
    /// 局部刷新
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (_adventureData == null)
            return;

        DlgAdventureCell cell = item.GetComponent<DlgAdventureCell>();
        if (cell != null)
        {
            // The rank is passed so the cell can show the task for the current tab, and
            // UpdateAdventure becomes the cell's callback.
            cell.Init(index, _adventureData[index], UpdateAdventure, curRank);
        }
    }

    private void UpdateAdventure(uint taskID)
    {
        UEC2SCmd.UEGSC2STaskNotify(1, taskID);
    }

    /// <summary>
    /// 更新冒险任务状态
    /// </summary>
    /// <param name="taskID"></param>
    /// <param name="getAward"></param>
    public void RefreshTaskCell(uint taskID, bool getAward = false)
    {
        if (_adventureData == null)
            return;

        for (int i = 0; i < _adventureData.Count; i++)
        {
            DlgGridCell cell = _scrollView.GetCell(i);

            if (cell == null)
            {
                continue;
            }

            var adventureCell = cell as DlgAdventureCell;
            if (adventureCell == null)
            {
                continue;
            }

            // Every cell the scroll view returns re-reads its data, not only the one for taskID.
            // The finish tween plays only when getAward is true and the entry's simple_id or
            // hard_id equals taskID.
            adventureCell.RefreshData();

            if (_adventureData[i].simple_id == taskID || _adventureData[i].hard_id == taskID)
            {
                if (getAward)
                {
                    adventureCell.PlayFinishTween(taskID);
                }
            }
        }
    }

    /// <summary>
    /// 根据任务号打开
    /// </summary>
    /// <param name="taskID"></param>
    public void FocusOnTask(uint taskID)
    {
        if (_adventureData == null)
            return;

        // Within each entry simple_id is checked before hard_id, and the first match wins.
        // Example: a taskID equal to entry 3's hard_id selects the Gold tab and scrolls to index
        // 3; an id that matches nothing does nothing.
        for (int i = 0; i < _adventureData.Count; i++)
        {
            if (_adventureData[i].simple_id == taskID)
            {
                if (_tabView != null)
                {
                    _tabView.SelectCell((int)AdventureStarRank.Normal, true);
                }
                if (_scrollView != null)
                {
                    _scrollView.UpdateView(i);
                }
                return;
            }
            if (_adventureData[i].hard_id == taskID)
            {
                if (_tabView != null)
                {
                    _tabView.SelectCell((int)AdventureStarRank.Gold, true);
                }

                if (_scrollView != null)
                {
                    _scrollView.UpdateView(i);
                }
                return;
            }
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // The string is a tab index. A non-numeric string makes int.Parse throw, and an index
        // outside the tab count is ignored. Example: "1" selects the Gold tab.
        int index = int.Parse(str);
        if (index >= 0 && index < _tabView.GetCellCount())
        {
            _tabView.SelectCell(index, true);
            _tabView.UpdateView(index);
        }
    }

    private void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgAdventureHelp>(false);
    }

    public DlgGridCell GetTab(AdventureStarRank tab)
    {
        if (_tabView != null)
        {
            return _tabView.GetCell((int)tab);
        }

        return null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the list makes the null guards in the refresh and focus methods return early
        // after destruction.
        _adventureData = null;
    }
}
