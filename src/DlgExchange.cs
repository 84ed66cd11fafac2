/*
 * Exchange shop panel with a list of shop types from UIDataUtil.GetLstExchange and a paged grid of
 * the selected shop's items. Selecting a type loads that shop's config and keeps the item ids that
 * are positive, have an item config and pass the host player's profession mask. It then shows them
 * twenty per page. The money label is rewritten on every Tick, and OperateCall or SelectShop pick
 * a type by shop tid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgExchange : DlgPanel
{
    public DlgScrollView TypeView;
    public DlgScrollView ExchangeView;
    public UILabel LabelMoney;
    public DlgButton AddMoneyBtn;

    public DlgButton PrePageBtn;
    public DlgButton NextPageBtn;
    public UILabel PageLabel;

    /// <summary>
    /// Type and item cells collected as the views create them, so Refresh can update each one.
    /// </summary>
    private List<DlgExchangeType> mTypeList = new List<DlgExchangeType>();
    private List<DlgExchangeItem> mItemList = new List<DlgExchangeItem>();
    private List<UIDataExchange> mConfig;
    private UIDataExchange mCurSelectConf;
    private int mTotalPage;
    private int mCurPage;
    /// <summary>
    /// Filtered item ids of the selected shop across all pages; page cells index into this list.
    /// </summary>
    private List<int> mCurItemIds = new List<int>();
    private int mPageItems = 20;

    public override void OnInit()
    {
        base.OnInit();

        mConfig = UIDataUtil.GetLstExchange();
        if (TypeView != null && mConfig != null)
        {
            TypeView.Init(mConfig.Count, TypeViewCreate, TypeViewSelect);
            TypeView.UpdateView(0);
        }

        if (AddMoneyBtn != null)
        {
            AddMoneyBtn.SetOnClickCallback(MoneyAddOnClick);
        }
        if (PrePageBtn != null)
        {
            PrePageBtn.SetOnClickCallback(PrePageClick);
        }
        if (NextPageBtn != null)
        {
            NextPageBtn.SetOnClickCallback(NextPageClick);
        }

        DisplayMoney();
    }

    public override void OnShow()
    {
        base.OnShow();
        Refresh();
    }

    private void TypeViewCreate(DlgGridCell cell, int index)
    {
        DlgExchangeType typeCell = cell.GetComponent<DlgExchangeType>();
        if (typeCell != null)
        {
            typeCell.SetConfig(mConfig[index]);
            mTypeList.Add(typeCell);
        }
    }

    /// <summary>
    /// Rebuilds the item id list for the chosen type. If the shop config cannot be loaded, the
    /// lists are cleared but the page counters and the grid keep their previous state.
    /// </summary>
    private void TypeViewSelect(DlgGridCell cell, int index)
    {
        mCurSelectConf = mConfig[index];
        mItemList.Clear();
        mCurItemIds.Clear();
        DATA_TYPE dtype;
        
        EXCHANGE_STORE_CONFIG shopConf = UEGlobal.GetDataMan().GetData((uint)mConfig[index].shop_tid, ID_SPACE.ID_SPACE_CONFIG, out dtype) as EXCHANGE_STORE_CONFIG;
        if (shopConf != null)
        {
            for (int i = 0; i < shopConf.store_items.Length; i++)
            {
                if (shopConf.store_items[i].item_id > 0)
                {
                    ITEM_EXCHANGE_CONFIG itemConf = UEGlobal.GetDataMan().GetData((uint)shopConf.store_items[i].item_id, ID_SPACE.ID_SPACE_CONFIG, out dtype) as ITEM_EXCHANGE_CONFIG;
                    if (itemConf != null)
                    {
                        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().IsMeetProfMask(itemConf.prof_mask))
                        {
                            mCurItemIds.Add(shopConf.store_items[i].item_id);
                        }
                    }
                }
                
            }
            // Page count rounds up: 45 items give 2 full pages plus 1 for the remainder, so 3; 40
            // give 2; none give 0, which UpdateExchangeView shows as 0/0.
            mTotalPage = mCurItemIds.Count % mPageItems == 0 ? mCurItemIds.Count / mPageItems : mCurItemIds.Count / mPageItems + 1;
            mCurPage = 1;
            UpdateExchangeView();
        }
    }
    private void UpdateExchangeView()
    {
        if (mTotalPage == 0)
        {
            if (PageLabel != null)
            {
                PageLabel.text = "0/0";
            }
            if (ExchangeView != null)
            {
                ExchangeView.Clear();
            }
            return;
        }
        // Items left from the start of the current page, capped at one page; with 45 items, page 3
        // gets 45 - 40 = 5 cells.
        int length = mCurItemIds.Count - (mCurPage - 1) * mPageItems;
        if (length > mPageItems)
        {
            length = mPageItems;
        }
        if (ExchangeView != null)
        {
            ExchangeView.Init(length, ExChangeViewCreate);
            ExchangeView.UpdateView(0);
        }
        if (PageLabel != null)
        {
            PageLabel.text = mCurPage + "/" + mTotalPage;
        }
        
    }

    private void ExChangeViewCreate(DlgGridCell cell, int index)
    {
        DlgExchangeItem exChangeCell = cell.GetComponent<DlgExchangeItem>();
        if (exChangeCell != null)
        {
            // Converts the cell's on-page index to a position in mCurItemIds, e.g. page 3, cell 4
            // is entry 44.
            int i = (mCurPage - 1) * mPageItems + index;
            DATA_TYPE dtype;
            ITEM_EXCHANGE_CONFIG itemConf = UEGlobal.GetDataMan().GetData((uint)mCurItemIds[i], ID_SPACE.ID_SPACE_CONFIG, out dtype) as ITEM_EXCHANGE_CONFIG;
            if (itemConf != null)
            {
                exChangeCell.SetData(mCurSelectConf, itemConf);
            }

            mItemList.Add(exChangeCell);
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < mTypeList.Count; i++)
        {
            mTypeList[i].Refresh();
        }
        for (int i = 0; i < mItemList.Count; i++)
        {
            mItemList[i].Refresh();
        }
    }
    override protected void Tick()
    {
        base.Tick();
        DisplayMoney();
    }
    public void DisplayMoney()
    {
        if (LabelMoney != null && UEGlobal.GetHostTreasure() != null)
        {
            LabelMoney.text = UEGlobal.GetHostTreasure().GetMoneyStr();
        }
    }

    private void MoneyAddOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
    }

    /// <summary>
    /// Paging is bounded by 1 and mTotalPage; clicks at either end do nothing.
    /// </summary>
    private void PrePageClick()
    {
        if (mCurPage > 1)
        {
            mCurPage--;
            UpdateExchangeView();
        }
    }

    private void NextPageClick()
    {
        if (mTotalPage > mCurPage)
        {
            mCurPage++;
            UpdateExchangeView();
        }
        
    }

    /// <summary>
    /// Text that does not parse leaves shopTid at 0. Unlike SelectShop, this selects every matching
    /// type rather than stopping at the first, and it does not skip null entries.
    /// </summary>
    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        if (string.IsNullOrEmpty(str) || mConfig == null || TypeView == null)
        {
            return;
        }
        int shopTid = 0;
        int.TryParse(str, out shopTid);
        for (int i = 0; i < mConfig.Count; i++)
        {
            if (mConfig[i].shop_tid == shopTid)
            {
                TypeView.SelectCell(i, true);
            }
        }
    }

    public void SelectShop(int shopTid)
    {
        if (TypeView != null && mConfig != null)
        {
            for (int i = 0; i < mConfig.Count; i++)
            {
                if (mConfig[i] != null && mConfig[i].shop_tid == shopTid)
                {
                    TypeView.SelectCell(i, true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Methods that use these lists must not run after destroy, since they are null from here on.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mConfig = null;
        mTypeList = null;
        mItemList = null;
        mCurItemIds = null;
    }
}
