/*
 * Base for welfare dialogs that show one award of a list at a time, with the shown award's index
 * kept in mCurSelectIndex. OnInitActivity picks the starting index and calls UpdateCurAward, which
 * subclasses override to add their own visuals. Tick refreshes the countdown label.
 */
using System;
using UnityEngine;

public class DlgWelfareSingleOper : DlgWelfareBase
{
    public DlgWelfareBatchAwardCellBase BatchAwardCell;
    public UILabel LeftTimeLabel;

    protected int mCurSelectIndex;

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

        if (mActivity != null)
        {
            // Starts on the current award if it is still unfinished, else on the first unclaimed
            // one, else on the next award if one exists; otherwise the index keeps its earlier
            // value.
            var curIAwardIndex = mActivity.GetAwardIndex();
            if (mActivity.GetAwardStateByIndex(curIAwardIndex) == UEWelfare.BatchAwardState.Unfinished)
            {
                mCurSelectIndex = curIAwardIndex;
            }
            else if (mActivity.HasUngetedAward())
            {
                mCurSelectIndex = mActivity.GetFirstUngetedAwardIndex();
            }
            else if (curIAwardIndex + 1 < mActivity.GetAwardCount())
            {
                mCurSelectIndex = curIAwardIndex + 1;
            }
        }
        else
        {
            mCurSelectIndex = 0;
        }

        UpdateCurAward();
    }

    protected virtual void UpdateCurAward()
    {
        if (mActivity == null)
        {
            return;
        }

        // An index out of range leaves the cell showing its previous award.
        if (BatchAwardCell != null 
            && mActivity.GetAwards() != null
            && mCurSelectIndex >= 0 
            && mCurSelectIndex < mActivity.GetAwards().Count)
        {
            BatchAwardCell.Index = mCurSelectIndex;
            BatchAwardCell.Init(mActivity.GetAwards()[mCurSelectIndex]);
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (LeftTimeLabel != null && mActivity != null)
        {
            int leftTime = -1;
            // In the delay phase the first award counts down the delay. Otherwise the count is
            // (index - award index) days minus the seconds passed today, so index 2 with award
            // index 1 shows the rest of today.
            if (mCurSelectIndex == 0 && mActivity.GetState() == UEWelfareActivity.ActivityState.Delay)
            {
                leftTime = mActivity.GetDelayLeftSeconds();
            }
            else
            {
                leftTime = (mCurSelectIndex - mActivity.GetAwardIndex()) * UETimeUtil.GetOneDayTotalSeconds()
                    - UETimeUtil.GetTodayPassSeconds();
            }
            
            // A zero or negative time shows an empty label.
            if (leftTime > 0)
            {
                LeftTimeLabel.text = UIUtility.TimeToString(leftTime);
            }
            else
            {
                LeftTimeLabel.text = string.Empty;
            }
        }
    }
}
