/*
 * Drives the auction browsing dialog: a list of item categories, a page of listings, sort and
 * search entry points, paging by buttons or slider, and a mail button. Searches go through the
 * shared auction manager, which holds the sort condition, the current page and the page count.
 * Results come back through SetAuctionInfo, which rebuilds the grid and the paging controls. Tick
 * re-runs the search every ten seconds after the last result, and once more after a short settle
 * delay when a slider drag ends. Selecting a listing starts its purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using LANRAREL.Rpcdata;
using System;

public class DlgAuctionFilter : DlgPanel
{
    public DlgScrollView TypeView;
    public DlgGridView AuctionView;

    public DlgButton SortBtn;
    public DlgButton DetailSearchBtn;

    public UILabel PageLabel;

    public DlgButton PageUpBtn;
    public DlgButton PageDownBtn;

    public DlgButton MailBtn;

    //排序条件标签
    public UILabel SortLabel;

    public GameObject AscFlag;

    public GameObject DescFlag;

    public GameObject NoAuctionFlag;

    public UISlider _pageSlider;
    /// <summary>
    /// Set when a slider drag ends; Tick clears it after issuing the delayed search.
    /// </summary>
    bool isSliderOnceChangeFinish;

    private List<UIDataAuctionType> typeList;
    private List<AuctionDetail> mCurAuctionInfos;
    private UEAuctionMan mAuctionMan;

    /// <summary>
    /// Auto-refresh interval in milliseconds, measured from PreRefreshTime.
    /// </summary>
    private float RefreshSpan = 10 * 1000;
    /// <summary>
    /// Settle delay in milliseconds between the end of a slider drag and the search it triggers.
    /// </summary>
    public int FRESH_DELTA_TIME = 500;
    private float PreRefreshTime;

    private UECounter mCntFreshInfo;

    public override void OnInit()
    {
        base.OnInit();
        // The settle counter is created here, so Tick's slider branch does nothing before OnInit.
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.period = (uint)FRESH_DELTA_TIME;
        mCntFreshInfo.Reset();
        // Requests the mail list, which CheckAuctionMail later scans for auction mail to decide
        // whether the mail button is lit.
        if (UEGlobal.GetMailMan() != null)
        {
            UEGlobal.GetMailMan().RequestMailList();
        }
        
        mAuctionMan = UEGlobal.GetAuctionMan();
        typeList = UIDataUtil.GetLstAuctionType();
        if (typeList != null && TypeView != null)
        {
            TypeView.Init(typeList.Count, TypeCellCreate, TypeCellSelect);
            TypeView.UpdateView(0);
        }
        
        if (SortBtn != null)
        {
            SortBtn.SetOnClickCallback(SortClickHandler);
        }

        if (DetailSearchBtn != null)
        {
            DetailSearchBtn.SetOnClickCallback(DetailSearchClickHandler);
        }

        if (PageUpBtn != null)
        {
            PageUpBtn.SetOnClickCallback(PageUpClickHandler);
        }

        if (PageDownBtn != null)
        {
            PageDownBtn.SetOnClickCallback(PageDownClickHandler);
        }

        if (MailBtn != null)
        {
            MailBtn.SetOnClickCallback(MailClickHandler);
        }

        if (AuctionView != null)
        {
            // The listing grid starts empty; it is rebuilt with real cells each time
            // SetAuctionInfo delivers results.
            AuctionView.Init(0, AuctionCellCreate, AuctionCellSelect);
            AuctionView.UpdateView(-1);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        CheckAuctionMail();

        if (mAuctionMan != null)
        {
            string strSortLabel = string.Empty;
            UEAuctionMan.SORT_TYPE sort = UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW;
            // The label and arrow follow whichever field is the primary sort. An unknown type
            // leaves the label empty and the default HIGHT_TO_LOW, which shows the descending
            // flag.
            switch (mAuctionMan.CurSortConditon.PriorType)
            {
                case UEAuctionMan.PRIOR_TYPE.PRICE:
                    strSortLabel = UEGlobal.GetString("AUCTION_PRIOR_PRICE");
                    sort = mAuctionMan.CurSortConditon.Price_sort;
                    break;
                case UEAuctionMan.PRIOR_TYPE.QUALITY:
                    strSortLabel = UEGlobal.GetString("AUCTION_PRIOR_QUALITY");
                    sort = mAuctionMan.CurSortConditon.Quality_sort;
                    break;
                case UEAuctionMan.PRIOR_TYPE.USE_LEVEL:
                    strSortLabel = UEGlobal.GetString("AUCTION_PRIOR_USE_LEVEL");
                    sort = mAuctionMan.CurSortConditon.Use_level_sort;
                    break;
            }

            if (SortLabel != null)
            {
                SortLabel.text = strSortLabel;
            }

            if (AscFlag != null)
            {
                AscFlag.SetActive(sort == UEAuctionMan.SORT_TYPE.LOW_TO_HIGHT);
            }

            if (DescFlag != null)
            {
                DescFlag.SetActive(sort == UEAuctionMan.SORT_TYPE.HIGHT_TO_LOW);
            }
        }
    }

    void UpdateSlider()
    {
        // The slider is only repositioned while the pointer is not over its thumb, so a page
        // update arriving mid-drag does not move it out from under the user.
        if (UICamera.hoveredObject == null || UICamera.hoveredObject != _pageSlider.thumb.gameObject || mAuctionMan == null)
        {
            // Clearing onChange first means assigning value below fires no change listeners; the
            // page is only applied from onDragFinished.
            _pageSlider.onChange.Clear();
            // Maps the page to 0..1; e.g. page 2 of 5 pages gives 2/4 = 0.5. The divisor is
            // TotalPage - 1, so a single page is shown at 0.
            _pageSlider.value = mAuctionMan.TotalPage > 1 ? (float)mAuctionMan.CurPage / (mAuctionMan.TotalPage -1) : 0f;
            _pageSlider.onDragFinished = SliderValueChange;
        }
    }

    void SliderValueChange()
    {
        isSliderOnceChangeFinish = true;
        if (mAuctionMan == null)
        {
            return;
        }
        // Reverses UpdateSlider's mapping and rounds to the nearest page; e.g. value 0.6 with 5
        // pages gives 0.6 * 4 = 2.4, which is page 2. The search itself is deferred to Tick.
        mAuctionMan.CurPage = (uint)Math.Round(_pageSlider.value * (mAuctionMan.TotalPage - 1));
    }

    private void TypeCellCreate(DlgGridCell cell, int index)
    {
        DlgAuctionType all = cell.GetComponent<DlgAuctionType>();
        if (all != null)
        {
            all.InitInfo(typeList[index]);
        }
    }

    private void TypeCellSelect(DlgGridCell cell, int index)
    {
        DlgAuctionType all = cell.GetComponent<DlgAuctionType>();
        if (all != null)
        {
            all.Select();
        }
    }

    public void SetAuctionInfo(List<AuctionDetail> auctionIds)
    {
        if (mAuctionMan == null || auctionIds == null)
        {
            return;
        }

        // Restarts the ten-second auto-refresh window from the moment results arrive.
        PreRefreshTime = UETimeUtil.GetMilliSecond();

        mCurAuctionInfos = auctionIds;
        if (NoAuctionFlag != null)
        {
            NoAuctionFlag.SetActive(auctionIds.Count == 0);
        }
        
        if (AuctionView != null && mCurAuctionInfos != null)
        {
            // Rebuilding with the new count makes AuctionCellCreate index into the new list.
            AuctionView.Init(mCurAuctionInfos.Count, AuctionCellCreate, AuctionCellSelect);
            AuctionView.UpdateView(-1);
        }

        if (PageUpBtn != null)
        {
            // Page up is disabled on the first page, where CurPage is 0.
            if (mAuctionMan.CurPage == 0)
            {
                PageUpBtn.SetEnable(false, true);
            }
            else
            {
                PageUpBtn.SetEnable(true, true);
            }
        }

        if (PageDownBtn != null)
        {
            // Page down is disabled on the last page, e.g. CurPage 2 with TotalPage 3, and also
            // when there are no pages at all.
            if (mAuctionMan.CurPage >= mAuctionMan.TotalPage - 1 || mAuctionMan.TotalPage == 0)
            {
                PageDownBtn.SetEnable(false, true);
            }
            else
            {
                PageDownBtn.SetEnable(true, true);
            }
        }
        if (PageLabel != null)
        {
            if (mAuctionMan.TotalPage == 0)
            {
                PageLabel.text = "0/0";
            }
            else
            {
                // CurPage is zero-based, so the label shows it plus one; e.g. CurPage 0 of 3 reads
                // 1/3.
                PageLabel.text = (mAuctionMan.CurPage + 1).ToString() + "/" + mAuctionMan.TotalPage.ToString();
            }
        }
        UpdateSlider();
    }

    private void AuctionCellCreate(DlgGridCell cell, int index)
    {
        DlgAuctionFilterCell all = cell.GetComponent<DlgAuctionFilterCell>();
        if (all != null)
        {
            all.SetAuctionInfo(mCurAuctionInfos[index]);
        }
    }

    private void AuctionCellSelect(DlgGridCell cell, int index)
    {
        DlgAuctionFilterCell all = cell.GetComponent<DlgAuctionFilterCell>();
        if (all != null)
        {
            // Selecting a listing cell opens its purchase confirmation rather than only
            // highlighting it.
            all.Buy();
        }
    }

    private void SortClickHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgAuctionSortSetting>();
    }

    private void DetailSearchClickHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgAuctionSearch>();
    }

    private void PageUpClickHandler()
    {
        if (mAuctionMan != null)
        {
            // The buttons only change the page within 0..TotalPage-1 and search at once, unlike
            // the slider, which waits for Tick.
            if (mAuctionMan.CurPage > 0)
            {
                mAuctionMan.CurPage--;
                mAuctionMan.AuctionSearch();
            }
        }
    }

    private void PageDownClickHandler()
    {
        if (mAuctionMan != null)
        {
            if (mAuctionMan.CurPage < mAuctionMan.TotalPage - 1)
            {
                mAuctionMan.CurPage++;
                mAuctionMan.AuctionSearch();
            }
        }
    }

    /// <summary>
    /// Lights the mail button unconditionally, unlike CheckAuctionMail, which only does so when
    /// auction mail is present.
    /// </summary>
    public void BuyOk()
    {
        MailBtn.SetEnable(true, true);
        MailBtn.ShowSurroundEffect(true);
        MailBtn.SetGray(false);
    }

    private void MailClickHandler()
    {
        // Opens the chat window on its mail view and closes the friend view.
        UEGlobal.GetUIMan().OpenDialog<DlgChatMain>();        
        UEGlobal.GetUIMan().OpenDialog<DlgChatMail>();  
        UEGlobal.GetUIMan().CloseDialog<DlgChatFriend>();
    }

    protected override void Tick()
    {
        base.Tick();
        // Time since the last result or auto-refresh; once it exceeds RefreshSpan a new search is
        // sent and the window restarts.
        float tmPass = UETimeUtil.GetMilliSecond() - PreRefreshTime;
        if (tmPass > RefreshSpan)
        {
            PreRefreshTime = UETimeUtil.GetMilliSecond();
            UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
            if (auctionMan!=null)
	        {
		        auctionMan.AuctionSearch();
	        }                        
        }

        // Slider debounce: after a drag ends, frame time accumulates, and once the counter passes
        // FRESH_DELTA_TIME one search runs for the page chosen in SliderValueChange.
        if (isSliderOnceChangeFinish)
        {
            if (mCntFreshInfo != null)
            {
                int deltaTime = (int)(Time.deltaTime * 1000f);
                mCntFreshInfo.IncCounter((uint)deltaTime);
                if (mCntFreshInfo.counter > FRESH_DELTA_TIME)
                {
                    isSliderOnceChangeFinish = false;
                    mAuctionMan.AuctionSearch();
                    mCntFreshInfo.Reset();
                }                
            }
        }
    }

    public void CheckAuctionMail()
    {
        // The mail button is enabled, glowing and not grayed only if at least one mail header has
        // the auction sender type.
        bool isHave = false;
        UEMailMan mailMan = UEGlobal.GetMailMan();
        if (mailMan != null)
        {
            List<UEMailMan.MailInfo> mailList = mailMan.GetMailList();
            for (int i = 0; i < mailList.Count; i++)
            {
                if (mailList[i].header != null && mailList[i].header.sender_type == (int)UEMailMan.MAIL_SENDER_TYPE.AUCTION)
                {
                    isHave = true;
                    break;
                }
            }
        }

        if (MailBtn != null)
        {
            MailBtn.SetEnable(isHave, true);
            MailBtn.ShowSurroundEffect(isHave);
            MailBtn.SetGray(!isHave);
        }        
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        typeList = null;
        mCurAuctionInfos = null;
    }

}
