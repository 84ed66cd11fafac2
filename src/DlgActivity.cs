/*
 * Shows the daily activities in a scroll view and opens the matching dialog on a tap. OnInit sets
 * up an empty view with both callbacks. Each OnShow runs RefreshActivity, which fetches the list
 * from UEActivityMan again, keeps it in mActivitys and sizes the view to it. Both callbacks index
 * that list, and RefreshBountyTask refills the cells from it without fetching a new one, so it
 * only acts after RefreshActivity has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活跃界面：日常. The daily tab of DlgActivityMain: one cell per activity of UEActivityMan (cell
/// components: 0 the name label, 1 the description label), greyed below its open level; selecting
/// one opens the dialog of its open type.
/// </summary>
public class DlgActivity : DlgPanel
{
    public DlgScrollView ScrollView;
    /// <summary>
    /// Button that UERedPointTimeLimtiActivity marks.
    /// </summary>
    public DlgButton HangupBtn;

    /// <summary>
    /// The list from the last refresh: cell i shows mActivitys[i]. It is null until the first
    /// refresh.
    /// </summary>
    private List<UEActivity> mActivitys;

    public override void OnInit()
    {
        base.OnInit();

        if (ScrollView != null)
        {
            // Zero cells here, because the data is not fetched until OnShow; the view starts empty
            // but already holds its callbacks.
            ScrollView.Init(0, OnCreateScrollCell, OnSelectCell);
            ScrollView.UpdateView(-1);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        RefreshActivity();
    }

    public void RefreshActivity()
    {
        UEActivityMan activityMan = UEGlobal.GetActivityMan();
        if (activityMan == null || ScrollView == null)
        {
            return;
        }

        mActivitys = activityMan.GetActivitys();
        // A null list gives an empty view.
        int count = mActivitys != null ? mActivitys.Count : 0;
        ScrollView.Init(count, OnCreateScrollCell, OnSelectCell);
        ScrollView.UpdateView(-1);
    }

    /// <summary>
    /// A bounty task changed: the cells are filled again in place.
    /// </summary>
    public void RefreshBountyTask()
    {
        if (ScrollView != null && mActivitys != null)
        {
            ScrollView.UpdateViewOnly(-1);
        }
    }

    private void OnCreateScrollCell(DlgGridCell cell, int index)
    {
        // An index outside the current list leaves the cell untouched.
        if (cell == null || mActivitys == null || index < 0 || index >= mActivitys.Count)
        {
            return;
        }

        UEActivity activity = mActivitys[index];
        UILabel nameLabel = cell.GetCellComponent<UILabel>(0);
        if (nameLabel != null)
        {
            nameLabel.text = activity.GetActivityName();
        }
        UILabel desLabel = cell.GetCellComponent<UILabel>(1);
        if (desLabel != null)
        {
            desLabel.text = activity.GetMainTaskDes();
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // Without a host player no cell is greyed. For example, level 20 against open level 25
        // greys the cell, and level 25 does not.
        cell.SetGray(hostPlayer != null && hostPlayer.Level < activity.GetOpenLevel());
    }

    private void OnSelectCell(DlgGridCell cell, int index)
    {
        if (mActivitys == null || index < 0 || index >= mActivitys.Count)
        {
            return;
        }

        UEActivity activity = mActivitys[index];
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // This is the same test as the greying, so selecting a greyed cell does nothing. Open
        // types missing from the switch also do nothing.
        if (hostPlayer != null && hostPlayer.Level < activity.GetOpenLevel())
        {
            return;
        }

        // Open types as UEActivityMan.OpenLinkDialog: 0 bounty, 1 info, 2 time-limited, 3 league.
        switch (activity.GetOpenType())
        {
            case 0:
                UEGlobal.GetUIMan().OpenDialog<DlgBountyTask>(false);
                break;
            case 1:
                DlgActivityInfo infoDlg = UEGlobal.GetUIMan().OpenDialog<DlgActivityInfo>(false);
                if (infoDlg != null)
                {
                    infoDlg.SetCurTaskData(activity);
                }
                break;
            case 2:
                DlgActivityTimeLimit timeLimitDlg = UEGlobal.GetUIMan().OpenDialog<DlgActivityTimeLimit>(false);
                if (timeLimitDlg != null)
                {
                    timeLimitDlg.SetCurTaskData(activity);
                }
                break;
            case 3:
                UEGlobal.GetUIMan().OpenDialog<DlgLeagueMain>(false);
                break;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // With the list cleared, RefreshBountyTask and both cell callbacks return early after
        // destruction.
        mActivitys = null;
    }
}
