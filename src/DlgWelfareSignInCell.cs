/*
 * One day cell of the sign-in calendar: it shows the date and a today marker, and scrolls itself
 * into view when asked or when its award becomes taken.
 */
using System;
using UnityEngine;

public class DlgWelfareSignInCell : DlgWelfareBatchAwardCellSingle
{
    public UILabel DateLabel;
    public GameObject TodayMarkObj;

    protected override void OnInitAward()
    {
        base.OnInitAward();
        if(DateLabel != null)
        {
            DlgWelfareSignIn dlgSignIn = UEGlobal.GetUIMan().GetDialog<DlgWelfareSignIn>();
            if(dlgSignIn != null)
            {
                // Converts the grid index to the day of the month: index 12 with 3 blanks gives 12
                // + 1 - 3 = 10.
                var day = this.Index + 1 - dlgSignIn.GetEmptyCount();
                DateLabel.text = string.Format(UEGlobal.GetString("STRING_DATE_MONTH_DAY"), UETimeUtil.GetServMonth(true), day);
            }
        }
    }

    protected override void OnStateChanged(UEWelfare.BatchAwardState newState)
    {
        base.OnStateChanged(newState);

        if (newState == UEWelfare.BatchAwardState.Geted)
        {
            ShowSignInCell();
        }
    }

    public void ShowSignInCell()
    {
        // Scrolls only when the cell lies outside the visible area.
        if (!IsInView())
        {
            var scrollView = ParentView as DlgScrollView;
            if (scrollView != null)
            {
                scrollView.ScrollToCell(Index, true);
            }
        }
    }

    public void ShowTodayMark(bool isShow)
    {
        if(TodayMarkObj != null)
        {
            TodayMarkObj.SetActive(isShow);
        }
    }
}
