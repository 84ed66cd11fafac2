/*
 * Shows the host's activated servants in a scroll view next to a three-cell experience stone grid.
 * The servant list is a snapshot taken in OnInit, and every later lookup by servant id searches
 * that snapshot or the view's current cells. The servant open in DlgServantInfo, if any, is
 * selected first. Results of adding experience are shown by scrolling to the servant's cell and
 * playing an effect there.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgServantExpStone : DlgPanel {

    public DlgScrollView ServantView;
    public GameObject NoServantObj;
    public DlgGridView StoneView;

    /// <summary>
    /// Snapshot of the activated servants at OnInit; the servant cells index into it.
    /// </summary>
    public List<UEHostServant.ServantItem> mServantItems = null;
    public override void OnInit()
    {
        base.OnInit();

        if(UEGlobal.GetHostServant() == null)
        {
            return;
        }
        mServantItems = UEGlobal.GetHostServant().GetActivedServants();
        if (ServantView != null && mServantItems != null)
        {
            ServantView.Init(mServantItems.Count, OnCreateItemCell, OnSelectItemCell);
            ServantView.UpdateView();
            SelectDefaultItem();
        }

        if(NoServantObj != null)
        {
            // Shown only for an empty list, not when no list was returned.
            NoServantObj.SetActive(mServantItems != null && !(mServantItems.Count > 0));
        }

        if(StoneView != null)
        {
            // Cell index 0 to 2 is cast directly to ExpStoneType.
            StoneView.Init(3, OnCreateStoneCell);
        }

        UpdateStone();
    }

    void OnCreateStoneCell(DlgGridCell cell, int index)
    {
        DlgServantStoneItemCell stoneItemCell = cell as DlgServantStoneItemCell;
        if(stoneItemCell != null)
        {
            stoneItemCell.Init((UEServantDef.ExpStoneType)index);
        }
    }

    void OnCreateItemCell(DlgGridCell cell, int index)
    {
        DlgServantExpStoneCell servantCell = cell as DlgServantExpStoneCell;
        if(servantCell != null)
        {
            servantCell.Init(mServantItems[index]);
        }
    }

    void OnSelectItemCell(DlgGridCell cell, int index)
    {
    }

    public void UpdateView()
    {
        UpdateStone();
    }

    void UpdateStone()
    {
        if(StoneView != null)
        {
            StoneView.UpdateView();
        }
    }

    /// <summary>
    /// Does nothing if the servant is not in the snapshot or the view has no cell at that index.
    /// The view scrolls only when the cell is off screen.
    /// </summary>
    public void ShowAddExpResult(uint servantID, bool isLevelUp)
    {
        int index = -1;
        for(int i = 0; i < mServantItems.Count; i++)
        {
            if(mServantItems[i].GetID() == servantID)
            {
                index = i;
                break;
            }
        }

        if(index >= 0 && ServantView !=  null)
        {
            DlgServantExpStoneCell cell = ServantView.GetCell(index) as DlgServantExpStoneCell;
            if(cell != null && cell.Item != null)
            {
                if (!cell.IsInView())
                {
                    ServantView.ScrollToCell(index);
                }
                cell.PlayEffect(isLevelUp);
            }

        }
    }

    void SelectDefaultItem()
    {
        DlgServantInfo servantInfoDlg = UEGlobal.GetUIMan().GetDialog<DlgServantInfo>();

        // Defaults to the first servant when no info dialog is open or its servant is not in the
        // list.
        int index = 0;
        if (servantInfoDlg != null && servantInfoDlg.Item != null )
        {
            for (int i = 0; i < mServantItems.Count; i++)
            {
                if (mServantItems[i].GetID() == servantInfoDlg.Item.GetID())
                {
                    index = i;
                    break;
                }
            }
        }

        if(ServantView != null)
        {
            ServantView.SelectAndScrollToCell(index, false, true);
        }
    }

    /// <summary>
    /// Only the first cell whose item id matches is refreshed, and only among the cells the view
    /// currently holds.
    /// </summary>
    public void UpdateItemExp(uint id)
    {
        if(ServantView != null)
        {
            List<DlgGridCell> CellList = ServantView.GetCellList();
            if(CellList.Count > 0)
            {
                for(int i = 0; i < CellList.Count; i++)
                {
                    DlgServantExpStoneCell cell = CellList[i] as DlgServantExpStoneCell;

                    if(cell != null && cell.Item.GetID() == id)
                    {
                        cell.UpdateItemContent();
                        break;
                    }
                }
            }
        }
    }

    public void UpdateItem(UEHostServant.ServantItem item)
    {
        if(ServantView != null)
        {
            List<DlgGridCell> CellList = ServantView.GetCellList();
            if (CellList.Count > 0)
            {
                for (int i = 0; i < CellList.Count; i++)
                {
                    DlgServantExpStoneCell cell = CellList[i] as DlgServantExpStoneCell;

                    if (cell != null && cell.Item.GetID() == item.GetID())
                    {
                        // Re-initialises the cell with the new item object instead of only
                        // redrawing its content.
                        cell.Init(item);
                        break;
                    }
                }
            }
        }
    }
}
