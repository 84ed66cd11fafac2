/*
 * Lists the child tasks of the predefined league activity in a scroll view, one
 * DlgLeagueActivityCell per task id. RefreshActivity fetches the activity, stores its task id list
 * and initializes the view with that count; OnCreateCell then passes each cell the activity and
 * the id at its index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgLeagueActivity : DlgChild
{
    /// <summary>
    /// Number of leading cells that get the time-limited red point in DlgLeagueActivityCell.
    /// </summary>
    public const int SHOW_LEAGUE_ACTIVITY_NUM = 2;

    public DlgScrollView ActivityView;
    private List<uint> mChildTasks;
	private UEActivity mActivity;

    public override void OnInit()
    {
        base.OnInit();
        RefreshActivity();
    }

    public void RefreshActivity()
    {
        if (ActivityView != null)
        {
            if (UEGlobal.GetActivityMan() != null)
            {
                mActivity = UEGlobal.GetActivityMan().GetActivity((int)UEActivityMan.PredefinedActivityType.PAT_LEAGUE);
            }

            // If the activity is not found, the view keeps its earlier content; when the activity
            // manager is missing, mActivity keeps its previous value.
            if (mActivity == null)
            {
                return;
            }
            mChildTasks = mActivity.GetRelateChildTasks();
            ActivityView.Init(mChildTasks.Count, OnCreateCell, OnSelectCell);
            ActivityView.UpdateView();
        }
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        // Cells of other types are left untouched.
        DlgLeagueActivityCell c = cell as DlgLeagueActivityCell;
        if (c != null)
        {
            c.Init(mActivity, mChildTasks[index]); 
        }
    }

    private void OnSelectCell(DlgGridCell cell, int index)
    {

    }

    public UEActivity GetActivity()
    {
        return mActivity;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mChildTasks = null;
    }
}
