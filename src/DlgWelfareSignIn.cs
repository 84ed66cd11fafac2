/*
 * Shows the monthly sign-in calendar. It is a scroll grid padded with blank cells up to the
 * weekday of the server month's first day, followed by one award cell per day. Its buttons sign in
 * today, pay to sign in a missed day, or open the accumulated sign-in rewards. OnInit builds the
 * grid and scrolls to today. OnInitActivity refreshes the grid and labels whenever the activity is
 * set. Tick keeps the patch button, the cost colour and the red point current. A day of the month
 * maps to award index day - 1, and to its grid cell by adding mEmptyCount.
 */
using System;
using UnityEngine;

public class DlgWelfareSignIn : DlgWelfareBase
{
    public DlgScrollView SignInScrollView;
    public UILabel MonthTitle;
    public UILabel SignInTotalDay;
    public DlgButton AddUpBtn;
    public UILabel AddUpCost;
    public DlgButton PatchBtn;
    public DlgButton SignInBtn;

    #region Util
    /// <summary>
    /// Number of blank leading cells, equal to the weekday of the month's first day with Sunday as
    /// 0.
    /// </summary>
    int mEmptyCount = 0;

    #endregion

    public override void OnInit()
    {
        base.OnInit();
        if (AddUpBtn != null)
        {
            AddUpBtn.SetOnClickCallback(AddUpBtnOnClick);
        }

        if (PatchBtn != null)
        {
            PatchBtn.SetOnClickCallback(PatchBtnOnClick);
        }

        if (SignInBtn != null)
        {
            SignInBtn.SetOnClickCallback(SignInBtnOnClick);
        }

        // DayOfWeek counts Sunday as 0, so a month starting on a Wednesday gives 3 blanks, and a
        // 30-day month then gets 33 cells.
        mEmptyCount = (int)UETimeUtil.GetServFirstDayInMonth(true).DayOfWeek;
        if (SignInScrollView != null)
        {
            SignInScrollView.Init(mEmptyCount + UETimeUtil.GetServDaysInMonth(true), OnCreateSignInCell);
            SignInScrollView.UpdateView();

            // Grid index of today's cell: on day 10 with 3 blanks it is 10 - 1 + 3 = 12.
            int scrollToIndex = UETimeUtil.GetServDay(true) - 1 + mEmptyCount;
            DlgWelfareSignInCell cell = SignInScrollView.GetCell(scrollToIndex) as DlgWelfareSignInCell;
            if (cell != null)
            {
                cell.ShowSignInCell();
            }
        }
    }

    void AddUpBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgWelfareSignInAccumulate>();
    }

    void PatchBtnOnClick()
    {
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (mActivity != null && hostTreasure != null)
        {
            long tmpInt = 0;
            // Cash is checked before asking. The activity and the cost ride along in the message
            // box, so the confirm callback can use them.
            if (hostTreasure.CheckCash(GetAddUpCostCash(), ref tmpInt, false, true))
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                                string.Format(UEGlobal.GetString("WELFARE_PATCH_SIGN_IN_SURE"), GetAddUpCostCash()), null,
                                SureCallBack, mActivity, GetAddUpCostCash(), null, false, false);
            }
        }
    }

    /// <summary>
    /// Runs on the message box answer and proceeds only on OK. It checks cash again against the
    /// cost it was given, then requests the first unclaimed award index.
    /// </summary>
    void SureCallBack(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
            UEWelfareActivity welfareActivity = info1 as UEWelfareActivity;
            // The cost was passed in as an int, so this unboxing cast matches it.
            int neededCash = (int)info2;
            if (welfareActivity != null && hostTreasure != null)
            {
                long tmpInt = 0;
                if (hostTreasure.CheckCash(neededCash, ref tmpInt, false, true))
                {
                    UEC2SCmd.CmdAcceptActivityAward(welfareActivity.GetID(), new int[] { welfareActivity.GetFirstUngetedAwardIndex() });
                }
            }
        }
    }

    void SignInBtnOnClick()
    {
        if (mActivity != null)
        {
            // Today's award index is the server day minus one, so day 1 claims index 0.
            UEC2SCmd.CmdAcceptActivityAward(mActivity.GetID(), new int[] { UETimeUtil.GetServDay(true) - 1 });
        }
    }

    protected override void OnInitActivity()
    {
        base.OnInitActivity();

        if (UEGlobal.GetWelfareMan() == null)
        {
            return;
        }

        if (SignInScrollView != null)
        {
            SignInScrollView.UpdateViewOnly();
        }

        if (MonthTitle != null)
        {
            MonthTitle.text = UEGlobal.GetString("WELFARE_SIGN_IN_MONTH_" + UETimeUtil.GetServMonth(true));
        }

        if (AddUpCost != null)
        {
            AddUpCost.text = GetAddUpCostCash().ToString();
        }

        if (SignInBtn != null && UEGlobal.GetWelfareMan() != null)
        {
            // The sign-in button is enabled and shows a red point only while signing in today is
            // allowed.
            var isEnable = UEGlobal.GetWelfareMan().CanSignInToday();
            SignInBtn.SetEnable(isEnable, true);
            SignInBtn.ShowRedPoint(isEnable, DlgButton.RedPointType.Yellow);
        }

        if (SignInTotalDay != null)
        {
            SignInTotalDay.text = string.Format(UEGlobal.GetString("WELFARE_TOTAL_SIGN_IN"), GetSignInTotolCount());
        }
    }

    void OnCreateSignInCell(DlgGridCell cell, int index)
    {
        if (mActivity == null)
        {
            return;
        }

        DlgWelfareSignInCell signInCell = cell as DlgWelfareSignInCell;
        if (signInCell != null)
        {
            if (index < mEmptyCount)
            {
                signInCell.Init(null);
                if (signInCell.AwardCell != null)
                {
                    signInCell.AwardCell.Hide();
                }
            }
            else
            {
                if (signInCell.AwardCell != null)
                {
                    signInCell.AwardCell.Show();
                }
                
                // Offset from today: 0 marks today's cell. With 3 blanks on day 10, index 12 gives
                // 10 - 1 - 9 = 0, and index 11 gives 1.
                int day = UETimeUtil.GetServDay(true) - 1 - (index - mEmptyCount);
                signInCell.ShowTodayMark((day == 0));

                // A day cell past the end of the award list gets no award.
                if (mActivity.GetAwards() != null && index - mEmptyCount < mActivity.GetAwards().Count)
                {
                    signInCell.Init(mActivity.GetAwards()[index - mEmptyCount]);
                }
            }
        }
    }

    int GetAddUpCostCash()
    {
        if (mActivity != null)
        {
            return mActivity.GetParam1();
        }

        return 0;
    }

    protected override void Tick()
    {
        base.Tick();

        if (UEGlobal.GetWelfareMan() == null)
        {
            return;
        }

        if (PatchBtn != null && UEGlobal.GetHostTreasure() != null && mActivity != null)
        {
            // Patching is allowed only while the first unclaimed award is a day before today; on
            // day 10 that means index 0 to 8.
            PatchBtn.SetEnable(mActivity.GetFirstUngetedAwardIndex() >= 0
                                && mActivity.GetFirstUngetedAwardIndex() < UETimeUtil.GetServDay(true) - 1, true);
        }

        if (AddUpCost != null && UEGlobal.GetHostTreasure() != null)
        {
            long tmp = 0;
            // The cost label turns red when the host can't afford it.
            UIUtility.SetLabelRed(AddUpCost, !UEGlobal.GetHostTreasure().CheckCash(GetAddUpCostCash(), ref tmp, true, false));
        }

        if (AddUpBtn != null)
        {
            var accSignInMan = UEGlobal.GetWelfareMan().GetAccSignInActivity();
            if (accSignInMan != null)
            {
                AddUpBtn.ShowRedPoint(accSignInMan.HasUngetedAward(), DlgButton.RedPointType.Yellow);
            }
        }
    }

    public int GetSignInTotolCount()
    {
        if(mActivity != null)
        {
            // The total is the number of days whose award has already been taken.
            return mActivity.GetAwardCountByState(UEWelfare.BatchAwardState.Geted);
        }

        return 0;
    }

    public int GetEmptyCount()
    {
        return mEmptyCount;
    }
}
