/*
 * Shows the single award of an activity in one cell. The cell is initialised when the dialog
 * initialises and is bound to the activity's single award each time the activity is set.
 */
using UnityEngine;


public class DlgWelfareSingleAward : DlgWelfareBase
{
    public DlgWelfareBatchAwardCell BatchAwardCell;
    UEWelfare.BatchAward mBatchAward;

    public override void OnInit()
    {
        base.OnInit();

        if (BatchAwardCell != null)
        {
            BatchAwardCell.OnInit();
        }
    }

    protected override void OnInitActivity()
    {
        base.OnInitActivity();

        if (UEGlobal.GetWelfareMan() == null || mActivity == null || mActivity.GetAwards() == null)
        {
            return;
        }

        mBatchAward = mActivity.GetSingleAward();

        if (BatchAwardCell != null)
        {
            BatchAwardCell.Init(mBatchAward);
        }
    }
}
