/*
 * Random exchange store panel, plus the cell type for its refresh-state grid. On init it clears
 * the store's new red point and wires the refresh button, which asks the player to confirm the
 * cash cost and then sends a refresh command for the current store id. Refresh pulls the cost and
 * item id list from the exchange random manager and either updates the existing grid or rebuilds
 * it. Each state cell reads its own remaining seconds every Tick and switches between its
 * available, waiting and countdown displays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgExchangeRandom : DlgPanel
{
    public DlgScrollView ExchangeView;

    public DlgButton RefreshBtn;
    public UILabel RefreshCostLabel;
    public DlgSimpleGridView RefreshStateView;


    private List<int> mCurItemIds = new List<int>();


    public override void OnInit()
    {
        base.OnInit();

        if(UEGlobal.GetRedPointMan()!=null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.RandomShop, false);
        }
        
        if(RefreshBtn!=null)
        {
            RefreshBtn.SetOnClickCallback(RefreshBtnOnClick);
        }
    }

    private void RefreshBtnOnClick()
    {
        if (UEGlobal.GetExchangeRandomMan() != null)
        {
            long costCash = 0;
            // The confirmation box appears only when CheckCash returns true for the manager's
            // refresh cost.
            if (UEGlobal.GetHostTreasure().CheckCash(UEGlobal.GetExchangeRandomMan().GetRefreshCostCash(), ref costCash, true, true))
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                    string.Format(UEGlobal.GetString("EXCHANGE_RANDOM_REFRESH_COST_CASH"),UEGlobal.GetExchangeRandomMan().GetRefreshCostCash()),
                    string.Empty,
                    CallbackBuy, null);
            }
        }
    }

    /// <summary>
    /// Only the OK button sends the refresh request; any other button leaves the store unchanged.
    /// </summary>
    private void CallbackBuy(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.RefreshRandomStore(UEGlobal.GetExchangeRandomMan().GetRandomStroeID());
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        Refresh(false);
    }


    /// <summary>
    /// With updateOnly set and an unchanged item count, the existing cells are only updated.
    /// Otherwise, including every OnShow call, the grid is rebuilt with one cell per item id. The
    /// state grid is re-initialised either way.
    /// </summary>
    public void Refresh(bool updateOnly)
    {
        if (UEGlobal.GetExchangeRandomMan() != null)
        {
            if (RefreshCostLabel != null)
            {
                RefreshCostLabel.text = UEGlobal.GetExchangeRandomMan().GetRefreshCostCash().ToString();
            }

            // Replaces the list with the manager's; a null result skips the item grid but still
            // updates the cost label and the state grid.
            mCurItemIds = UEGlobal.GetExchangeRandomMan().GetRandomStoreItems();

            if(ExchangeView!=null && mCurItemIds!=null)
            {
                if(updateOnly && mCurItemIds.Count==ExchangeView.GetCellCount())
                {
                    ExchangeView.UpdateViewOnly();
                }
                else
                {
                    ExchangeView.Init(mCurItemIds.Count, ExchangeViewCreate);
                    ExchangeView.UpdateView(0);
                }
            }

            if(RefreshStateView!=null)
            {
                RefreshStateView.Init();
                RefreshStateView.UpdateView(-1);
            }
        }
    }

    private void ExchangeViewCreate(DlgGridCell cell, int index)
    {
        DlgExchangeRandomItem exChangeCell = cell.GetComponent<DlgExchangeRandomItem>();
        if (exChangeCell != null)
        {
            int i = index;
            DATA_TYPE dtype;
            ITEM_EXCHANGE_CONFIG itemConf = UEGlobal.GetDataMan().GetData((uint)mCurItemIds[i], ID_SPACE.ID_SPACE_CONFIG, out dtype) as ITEM_EXCHANGE_CONFIG;
            if (itemConf != null)
            {
                // No shop type config is passed here, unlike in DlgExchange.
                exChangeCell.SetData(null, itemConf);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mCurItemIds = null;
    }
}

/// <summary>
/// One slot of the refresh-state grid, looked up in the manager by the cell's Index.
/// </summary>
public class DlgExchangeRandomRefreshStateCell:DlgGridCell
{
    public GameObject HaveObj;
    public GameObject haventObj;
    public GameObject LeftTimeObj;
    public UILabel LeftTimeLabel;

    private UECounter mCount;

    public override void OnInit()
    {
        base.OnInit();

        mCount = new UECounter();
        // Milliseconds per countdown label update.
        mCount.period = 1000;
    }

    protected override void Tick()
    {
        base.Tick();
        if(UEGlobal.GetExchangeRandomMan()!=null)
        {
            int leftSecond = UEGlobal.GetExchangeRandomMan().GetLeftSecond(Index);
            // A negative remaining time marks the slot as available; any other value is a wait.
            bool isHave = leftSecond < 0;
            if(HaveObj!=null)
            {
                HaveObj.SetActive(isHave);
            }
            if(haventObj!=null)
            {
                haventObj.SetActive(!isHave);
            }
            if(!isHave)
            {
                // Waits longer than the refresh interval hide the countdown; shorter ones show it.
                if(leftSecond>UEGlobal.GetExchangeRandomMan().GetRefreshInternal())
                {
                    if(LeftTimeObj!=null)
                    {
                        LeftTimeObj.SetActive(false);
                    }
                    if(LeftTimeLabel!=null)
                    {
                        LeftTimeLabel.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (LeftTimeObj != null)
                    {
                        LeftTimeObj.SetActive(true);
                    }
                    if (LeftTimeLabel != null)
                    {
                        LeftTimeLabel.gameObject.SetActive(true);
                    }

                    // Frame time is cast to whole milliseconds, so 16.7 ms counts as 16. The label
                    // is rewritten only on frames where IncCounter returns true against the 1000
                    // ms period.
                    if(mCount != null && mCount.IncCounter((uint)(Time.deltaTime*1000)))
                    {
                        RefreshTime();
                    }
                }
            }
        }
    }

    private void RefreshTime()
    {
        if(LeftTimeLabel!=null)
        {
            int leftSecond = UEGlobal.GetExchangeRandomMan().GetLeftSecond(Index);
            LeftTimeLabel.text = UIUtility.TimeToString(leftSecond);
        }
    }
}
