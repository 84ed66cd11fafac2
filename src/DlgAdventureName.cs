/*
 * Lists the player's titles from the title manager, with one scroll cell per title. The list is
 * sorted first, so each cell index matches the list order. Selecting a cell fills the detail
 * panel. If that title is still marked red, it also calls UEC2SCmd.TitleView with the title's id,
 * clears the flag in the manager and hides the cell's red point. UpdateView re-sorts and rebuilds,
 * and SelectID and OperateCall scroll to a title by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgAdventureName : DlgPanel 
{
    public DlgScrollView _scrollView;
    public List<UETitleInfo> mTitleInfo;

    public override void OnInit()
    {
        base.OnInit();
        UETitleMan.Get().SortTitle();
        mTitleInfo = UETitleMan.Get().titleInfo;

        if (_scrollView != null)
        {
            _scrollView.Init(mTitleInfo.Count, OnCreateScrollCell, OnSelectScrollCell);
            _scrollView.UpdateView(0);
        }

        if (UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Title, false);
        }

    }

    /// <summary>
    ///刷新头衔界面
    /// </summary>
    public void UpdateView()
    {
        if (_scrollView != null)
        {
            UETitleMan.Get().SortTitle();
            mTitleInfo = UETitleMan.Get().titleInfo;
            _scrollView.Init(mTitleInfo.Count, OnCreateScrollCell, OnSelectScrollCell);
            _scrollView.UpdateView(0);
        }
    }

    private void OnCreateScrollCell(DlgGridCell cell, int index)
    {
        var adventureCell = cell as DlgAdventureNameCell;
        if (adventureCell != null)
        {
            adventureCell.Init(mTitleInfo[index]);
        }

        
    }

    private void OnSelectScrollCell(DlgGridCell cell, int index)
    {
        var adventureCell = cell as DlgAdventureNameCell;
        if (adventureCell != null)
        {
            DlgAdventureNameDetail detailPanel = UEGlobal.GetUIMan().GetDialog<DlgAdventureNameDetail>();
            if (detailPanel != null)
            {
                detailPanel.Init(adventureCell.info);
            }
            if (adventureCell.info.isRed == true)
            {
                // The call takes an array, here holding only this title's id.
                int[] titleId = new int[] { adventureCell.info.id };
                UEC2SCmd.TitleView(titleId);
                UETitleMan.Get().getTitleInfo(adventureCell.info.id).isRed = false;
                adventureCell.ShowRedPoint(false, DlgButton.RedPointType.Red);
            }
        }
    }

    public void SelectID(int id)
    {
        // Linear search by id: the first match is selected and scrolled to, and an unknown id does
        // nothing.
        for (int i = 0; i < mTitleInfo.Count; ++ i )
        {
            if (mTitleInfo[i].id == id)
            {
                _scrollView.SelectAndScrollToCell(i, false, true);
                break;
            }
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        
        // The parsed number is a title id, not a list index; a non-numeric string makes int.Parse
        // throw.
        int index = int.Parse(str);

        SelectID(index);
    }
}
