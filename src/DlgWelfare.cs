/*
 * Lists the welfare activities that are currently in date in a scroll view, one cell per activity.
 * Callers can select an activity by ID or fetch the first three cells as tabs. The list is fetched
 * once in OnInit and indexed by cell position in OnCreateWelfareCell; OnClose tells each cell to
 * close its referenced panels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using BelraVex;

public class DlgWelfare : DlgPanel
{
    public DlgScrollView WelfareScrollView;

    private List<UEWelfareActivity> mActivitys;

    #region public

    public override void OnInit()
    {
        base.OnInit();

        // Without a welfare manager the list stays null and the scroll view is not initialised.
        if (UEGlobal.GetWelfareMan() == null)
        {
            return;
        }

        mActivitys = UEGlobal.GetWelfareMan().GetNormalActivitysInDate();
        if (mActivitys != null && WelfareScrollView != null)
        {
            WelfareScrollView.Init(mActivitys.Count, OnCreateWelfareCell);
            WelfareScrollView.UpdateView(0);
        }
    }

    private void OnCreateWelfareCell(DlgGridCell cell, int index)
    {
        DlgWelfareCell activityCell = cell as DlgWelfareCell;

        if (activityCell != null)
        {
            activityCell.Init(mActivitys[index]);
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        if (WelfareScrollView != null)
        {
            for (int i = 0; i < WelfareScrollView.GetCellCount(); ++i)
            {
                DlgWelfareCell activityCell = WelfareScrollView.GetCell(i) as DlgWelfareCell;
                if (activityCell != null)
                {
                    activityCell.CloseAllRefPanel();
                }
            }
        }
    }

    /// <summary>
    /// This getter and the two after it return cells 0, 1 and 2 by position, so they depend on the
    /// order GetNormalActivitysInDate returns.
    /// </summary>
    public DlgButton GetSignInTab()
    {
        if (WelfareScrollView != null)
        {
            return WelfareScrollView.GetCell(0);
        }

        return null;
    }

    public DlgButton GetContiLoginTab()
    {
        if (WelfareScrollView != null)
        {
            return WelfareScrollView.GetCell(1);
        }

        return null;
    }

    public DlgButton GetLevelGiftTab()
    {
        if (WelfareScrollView != null)
        {
            return WelfareScrollView.GetCell(2);
        }

        return null;
    }

    /// <summary>
    /// Unknown IDs give index -1 and are ignored.
    /// </summary>
    public void SelectActivity(int activityID)
    {
        int index = GetActivityIndex(activityID);

        if (index >= 0)
        {
            if (WelfareScrollView != null)
            {
                WelfareScrollView.SelectAndScrollToCell(index);
            }
        }
    }

    #endregion

    #region private

    /// <summary>
    /// Linear search that skips null entries; the first match wins, and -1 comes back when there is
    /// no match or the list is null.
    /// </summary>
    private int GetActivityIndex(int activityID)
    {
        if (mActivitys != null)
        {
            for (int i = 0; i < mActivitys.Count; ++i)
            {
                if (mActivitys[i] != null && mActivitys[i].GetID() == activityID)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    #endregion

    #region inherit

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mActivitys = null;
    }

    #endregion
}
