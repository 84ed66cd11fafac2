/*
 * Lists the accumulated sign-in rewards. It takes the activity of the open sign-in dialog, reads
 * the accumulation activity's ID from that activity's Param2, and initialises the multi-award list
 * with it. Each cell is labelled with the count it needs.
 */
using UnityEngine;

public class DlgWelfareSignInAccumulate : DlgWelfareMultiAward
{
    UEWelfareActivity mSignInActivity;

    public override void OnInit()
    {
        base.OnInit();

        var dlg = UEGlobal.GetUIMan().GetDialog<DlgWelfareSignIn>();
        if (dlg != null)
        {
            mSignInActivity = dlg.GetActivity();
        }

        // A Param2 of 0 or less means there is no linked activity, and the list stays
        // uninitialised.
        if (UEGlobal.GetWelfareMan() != null && mSignInActivity != null && mSignInActivity.GetParam2() > 0)
        {
            InitActivity(UEGlobal.GetWelfareMan().GetActivityByID(mSignInActivity.GetParam2()));
        }
    }

    protected override void OnCreateWelfareCell(DlgGridCell cell, int index)
    {
        base.OnCreateWelfareCell(cell, index);
        DlgWelfareBatchAwardCell welfareCell = cell as DlgWelfareBatchAwardCell;
        if (welfareCell != null)
        {
            UILabel threshold = welfareCell.GetCellComponent<UILabel>(0);
            if (threshold != null && welfareCell.GetBatchAward() != null)
            {
                var dlgSignIn = UEGlobal.GetUIMan().GetDialog<DlgWelfareSignIn>();
                if (dlgSignIn != null)
                {
                    // The first label of the cell shows the sign-in count the award needs.
                    threshold.text = welfareCell.GetBatchAward().GetCondNeedValue().ToString();
                }
            }
        }
    }
}
