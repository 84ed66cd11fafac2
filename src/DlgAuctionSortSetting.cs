/*
 * Edits the auction search's sort settings in a dialog. OnShow copies the manager's current
 * condition into four working fields and the checkboxes. The checkbox handlers change only those
 * fields and boxes, and OkHandler writes them to the manager's CurSortConditon and runs
 * AuctionSearch. The three priority boxes act as one choice, and each attribute's low-to-high and
 * high-to-low boxes form a pair in which only the chosen direction is ticked. Cancel closes
 * without writing anything back, so edits made since OnShow are dropped.
 */
using UnityEngine;

public class DlgAuctionSortSetting : DlgPanel
{
    // 价格优先
    public DlgCheckBox PricePriorCheck = null;
    // 价格低到高
    public DlgCheckBox PriceL2HCheck = null;
    // 价格高到低
    public DlgCheckBox PriceH2LCheck = null;
    // 品质优先
    public DlgCheckBox QualityPriorCheck = null;
    // 品质低到高
    public DlgCheckBox QualityL2HCheck = null;
    // 品质高到低
    public DlgCheckBox QualityH2LCheck = null;
    // 等级优先
    public DlgCheckBox UseLevelPriorCheck = null;
    // 等级低到高
    public DlgCheckBox UseLevelL2HCheck = null;
    // 等级高到低
    public DlgCheckBox UseLevelH2LCheck = null;

    // 取消
    public DlgButton CancelBtn = null;
    // 确认
    public DlgButton OkBtn = null;

    /// <summary>
    /// Working copies of the sort condition. They reach the manager only in OkHandler.
    /// </summary>
    private UEAuctionMan.PRIOR_TYPE mPriorType;
    private UEAuctionMan.SORT_TYPE mPriceSort;
    private UEAuctionMan.SORT_TYPE mQualitySort;
    private UEAuctionMan.SORT_TYPE mUseLevelSort;

    public override void OnInit()
    {
        base.OnInit();

        // Each handler ignores its isCheck argument and applies the clicked option to the whole
        // group, ticking and unticking the boxes itself.
        if (PricePriorCheck != null)
        {
            PricePriorCheck.SetOnCheckCallback(PricePriorCheckHandler);
        }
        if (QualityPriorCheck != null)
        {
            QualityPriorCheck.SetOnCheckCallback(QualityPriorCheckHandler);
        }
        if (UseLevelPriorCheck != null)
        {
            UseLevelPriorCheck.SetOnCheckCallback(UseLevelPriorCheckHandler);
        }
        if (PriceL2HCheck != null)
        {
            PriceL2HCheck.SetOnCheckCallback(PriceL2HHandler);
        }
        if (PriceH2LCheck != null)
        {
            PriceH2LCheck.SetOnCheckCallback(PriceH2LHandler);
        }
        if (QualityL2HCheck != null)
        {
            QualityL2HCheck.SetOnCheckCallback(QualityL2HHandler);
        }
        if (QualityH2LCheck != null)
        {
            QualityH2LCheck.SetOnCheckCallback(QualityH2LHandler);
        }
        if (UseLevelL2HCheck != null)
        {
            UseLevelL2HCheck.SetOnCheckCallback(UseLevelL2HHandler);
        }
        if (UseLevelH2LCheck != null)
        {
            UseLevelH2LCheck.SetOnCheckCallback(UseLevelH2LHandler);
        }
        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelHandler);
        }
        if (OkBtn != null)
        {
            OkBtn.SetOnClickCallback(OkHandler);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        // If there is no auction manager, the boxes and working fields are left as they were.
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man != null)
        {
            // 根据人工的设置，更新UI
            SetPriorCheck(man.CurSortConditon.PriorType);
            // SetSort is reused here to load each stored direction into both its box pair and its
            // working field.
            SetSort(UEAuctionMan.PRIOR_TYPE.PRICE, man.CurSortConditon.Price_sort, PriceL2HCheck, PriceH2LCheck);
            SetSort(UEAuctionMan.PRIOR_TYPE.QUALITY, man.CurSortConditon.Quality_sort, QualityL2HCheck, QualityH2LCheck);
            SetSort(UEAuctionMan.PRIOR_TYPE.USE_LEVEL, man.CurSortConditon.Use_level_sort, UseLevelL2HCheck, UseLevelH2LCheck);
        }
    }

    private void PricePriorCheckHandler(bool isCheck)
    {
        SetPriorCheck(UEAuctionMan.PRIOR_TYPE.PRICE);
    }

    private void QualityPriorCheckHandler(bool isCheck)
    {
        SetPriorCheck(UEAuctionMan.PRIOR_TYPE.QUALITY);
    }

    private void UseLevelPriorCheckHandler(bool isCheck)
    {
        SetPriorCheck(UEAuctionMan.PRIOR_TYPE.USE_LEVEL);
    }

    private void PriceL2HHandler(bool isCheck)
    {
        // Choosing low-to-high for price also unticks the price high-to-low box.
        SetSort(UEAuctionMan.PRIOR_TYPE.PRICE, UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT, PriceL2HCheck, PriceH2LCheck);
    }

    private void PriceH2LHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.PRICE, UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW, PriceL2HCheck, PriceH2LCheck);
    }

    private void QualityL2HHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.QUALITY, UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT, QualityL2HCheck, QualityH2LCheck);
    }

    private void QualityH2LHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.QUALITY, UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW, QualityL2HCheck, QualityH2LCheck);
    }

    private void UseLevelL2HHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.USE_LEVEL, UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT, UseLevelL2HCheck, UseLevelH2LCheck);
    }

    private void UseLevelH2LHandler(bool isCheck)
    {
        SetSort(UEAuctionMan.PRIOR_TYPE.USE_LEVEL, UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW, UseLevelL2HCheck, UseLevelH2LCheck);
    }

    /// <summary>
    /// Clears all three priority boxes before ticking the chosen one, so at most one stays ticked.
    /// A value outside the three cases is still stored but leaves every box unticked.
    /// </summary>
    private void SetPriorCheck(UEAuctionMan.PRIOR_TYPE priorType)
    {
        mPriorType = priorType;
        if (PricePriorCheck != null)
        {
            PricePriorCheck.SetChecked(false, false);
        }
        if (QualityPriorCheck != null)
        {
            QualityPriorCheck.SetChecked(false, false);
        }
        if (UseLevelPriorCheck != null)
        {
            UseLevelPriorCheck.SetChecked(false, false);
        }

        switch (priorType)
        {
            case UEAuctionMan.PRIOR_TYPE.PRICE:
                if (PricePriorCheck != null)
                {
                    PricePriorCheck.SetChecked(true, false);
                }
                break;
            case UEAuctionMan.PRIOR_TYPE.QUALITY:
                if (QualityPriorCheck != null)
                {
                    QualityPriorCheck.SetChecked(true, false);
                }
                break;
            case UEAuctionMan.PRIOR_TYPE.USE_LEVEL:
                if (UseLevelPriorCheck != null)
                {
                    UseLevelPriorCheck.SetChecked(true, false);
                }
                break;
        }
    }

    /// <summary>
    /// Ticks each box of the pair by comparing it with sortType, then stores the direction in the
    /// working field that matches type.
    /// </summary>
    private void SetSort(UEAuctionMan.PRIOR_TYPE type, UEAuctionMan.SORT_TYPE sortType, DlgCheckBox l2hCheck, DlgCheckBox h2lCheck)
    {
        if (l2hCheck != null)
        {
            l2hCheck.SetChecked(sortType == UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT, false);
        }
        if (h2lCheck != null)
        {
            h2lCheck.SetChecked(sortType == UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW, false);
        }

        UEAuctionMan man = UEGlobal.GetAuctionMan();
        // The working field changes only when the auction manager exists; the boxes are updated
        // either way.
        if (man != null)
        {
            switch (type)
            {
                case UEAuctionMan.PRIOR_TYPE.PRICE:
                    mPriceSort = sortType;
                    break;
                case UEAuctionMan.PRIOR_TYPE.QUALITY:
                    mQualitySort = sortType;
                    break;
                case UEAuctionMan.PRIOR_TYPE.USE_LEVEL:
                    mUseLevelSort = sortType;
                    break;
            }
        }
    }

    private void CancelHandler()
    {
        Close();
    }

    private void OkHandler()
    {
        // 发送确认消息，刷新
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man != null)
        {
            // All four values are copied before searching, so the search runs with the full edited
            // condition.
            man.CurSortConditon.PriorType = mPriorType;
            man.CurSortConditon.Price_sort = mPriceSort;
            man.CurSortConditon.Quality_sort = mQualitySort;
            man.CurSortConditon.Use_level_sort = mUseLevelSort;

            man.AuctionSearch();
        }

        // The dialog closes whether or not a manager was found.
        Close();
    }
}
