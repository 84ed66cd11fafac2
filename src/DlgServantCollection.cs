/*
 * Lists every servant the host owns in a scroll view, with a drop-down of five sort tabs that
 * re-sort the host's list and refresh the cells. Selecting a servant opens DlgServantInfo over the
 * list, hides the list and the sort controls, and shows a back button. The back button reverses
 * this and refreshes the cell content. Sorting state lives in the host's CurSortType, and tab
 * indexes are mapped to and from it by OnSelectTabSort and GetCurSortTabIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgServantCollection : DlgPanel {

    public DlgScrollView AllItemsView;
    public DlgGridView SortView;
    public DlgButton BackBtn;
    public DlgButton SortBtn;
    public UILabel SortLabel;
    /// <summary>
    /// Display names of the five sort tabs, indexed by tab position; filled in OnInit.
    /// </summary>
    string[] mTabNames = null;


    public override void OnInit()
    {
        base.OnInit();
        if (BackBtn != null)
        {
            BackBtn.SetOnClickCallback(BackBtnOnClick);
            BackBtn.Show(false);
        }
        if(SortBtn != null)
        {
            SortBtn.SetOnClickCallback(SortBtnOnClick);
        }
        UEHostServant servantMan = UEGlobal.GetHostServant();
        if(servantMan == null)
        {
            return;
        }
        if(AllItemsView != null)
        {
            AllItemsView.Init(servantMan.LstServantItem.Count, OnCreateItemCell, OnSelectItemCell);
        }

        // Tab 0 reads key TAB0, and tab i reads TAB(i+1), so the keys used are TAB0, TAB2, TAB3,
        // TAB4 and TAB5. This matches the sort-type mapping in OnSelectTabSort.
        mTabNames = new string[5];
        for(int i = 0; i < mTabNames.Length; i++)
        {
            if(i == 0)
            {
                mTabNames[i] = UEGlobal.GetString("SERVANT_COLLECT_SORT_TAB" + i);
            }
            else
            {
                mTabNames[i] = UEGlobal.GetString("SERVANT_COLLECT_SORT_TAB" + (i + 1));
            }
        }
        if(SortView !=  null)
        {
            SortView.Init(mTabNames.Length, OnCreateTabSort, OnSelectTabSort);
            SortView.UpdateView();
            SortView.SelectCell(GetCurSortTabIndex());
            SortView.Hide();
        }
        // Re-sorts by the stored sort type and does a full rebuild rather than a content-only
        // update.
        UpdateView(true, false);
    }

    void OnCreateTabSort(DlgGridCell cell, int index)
    {
        if(cell == null)
        {
            return;
        }
        UILabel Name = cell.GetCellComponent<UILabel>(0);
        if(Name != null)
        {
            Name.text = mTabNames[index];
        }
        UISprite curTabImg = cell.GetCellComponent<UISprite>(1);
        if(curTabImg != null)
        { 
        }
    }

    void OnSelectTabSort(DlgGridCell cell, int index)
    {
        UEHostServant servantMan = UEGlobal.GetHostServant();
        if (servantMan == null)
        {
            return;
        }
        // Tab 0 maps to SORT_BY_DEFAULT and tab i to sort type i+1, so tab 2 sorts with type 3.
        // GetCurSortTabIndex inverts this.
        if(index == 0)
        {
            servantMan.SortItemList(UEServantDef.SORT_TYPE.SORT_BY_DEFAULT);
        }
        else
        {
            servantMan.SortItemList((UEServantDef.SORT_TYPE)(index + 1));
        }
        UpdateView(false, false);
        if(SortView != null)
        {
            SortView.Hide();
        }
    }

    /// <summary>
    /// needResort re-applies the current sort before drawing. updateContentOnly chooses
    /// UpdateViewOnly instead of a full UpdateView. The sort label then shows the tab matching
    /// CurSortType, or an empty string if the index is out of range.
    /// </summary>
    public void UpdateView(bool needResort = false, bool updateContentOnly = true)
    {
        UEHostServant servantMan = UEGlobal.GetHostServant();
        if (servantMan == null)
        {
            return;
        }

        if (needResort)
        {
            servantMan.SortItemList(servantMan.CurSortType);
        }

        if (AllItemsView != null)
        {
            if (!updateContentOnly)
            {
                AllItemsView.UpdateView();
            }
            else
            {
                AllItemsView.UpdateViewOnly();
            }
        }

        if(SortLabel != null)
        {
            int curIndex = GetCurSortTabIndex();
            SortLabel.text = (curIndex >= 0 && curIndex < mTabNames.Length) ? mTabNames[curIndex] : string.Empty;
        }
        
    }

    /// <summary>
    /// Sort types 0 and 1 both map to tab 0, and higher types map to type minus 1: type 4 gives tab
    /// 3. With no host, tab 0 is returned.
    /// </summary>
    int GetCurSortTabIndex()
    {
        if (UEGlobal.GetHostServant() == null || (int)(UEGlobal.GetHostServant().CurSortType) <= 1)
        {
            return 0;
        }
        return (int)(UEGlobal.GetHostServant().CurSortType) - 1;
    }

    void OnCreateItemCell(DlgGridCell cell, int index)
    {
        UEHostServant servantMan = UEGlobal.GetHostServant();
        if (servantMan == null)
        {
            return;
        }
        DlgServantCollectionCell servantCell = cell as DlgServantCollectionCell;
        if (servantCell != null)
        {
            // The cell index reads straight into the host's current sorted list, so the cells
            // follow whatever order the last sort left.
            servantCell.Init(servantMan.LstServantItem[index]);
            // Hides the summon marker and grays servants that are not activated.
            servantCell.ShowActive();
        }
    }

    void OnSelectItemCell(DlgGridCell cell, int index)
    {
        DlgServantCollectionCell servantCell = cell as DlgServantCollectionCell;
        if (servantCell != null && servantCell.Item != null && servantCell.Item.BaseConf != null)
        {
            // The list, sort button and sort menu are hidden only when the info dialog actually
            // opens.
            DlgServantInfo servantInfoDlg = UEGlobal.GetUIMan().OpenDialog<DlgServantInfo>();
            if (servantInfoDlg != null)
            {
                servantInfoDlg.UpdateView(servantCell.Item.BaseConf.id);
                if (AllItemsView != null)
                {
                    AllItemsView.Hide();
                }

                if(SortBtn != null)
                {
                    SortBtn.Hide();
                }

                if(BackBtn != null)
                {
                    BackBtn.Show(true);
                }

                if(SortView != null)
                {
                    SortView.Hide();
                }
            }
        }
    }

    void BackBtnOnClick()
    {
        if (AllItemsView != null)
        {
            AllItemsView.Show();
            SortBtn.Show();
        }
        UEGlobal.GetUIMan().CloseDialog<DlgServantInfo>();
        if (BackBtn != null)
        {
            BackBtn.Show(false);
        }
        // Refreshes only the cell content, picking up any changes made while the info dialog was
        // open.
        UpdateView(false, true);
    }

    void SortBtnOnClick()
    {
        if (SortView != null)
        {
            SortView.ToggleShow();
        }

        // The tween plays only when the toggle has just made the menu visible.
        if (SortView.IsShow())
        {
            UEUITools.PlayTween(SortView.gameObject, 1, true);
        }
    }

    /// <summary>
    /// Linear search over the cells the scroll view currently holds; returns null when no held cell
    /// has that servant id.
    /// </summary>
    public override DlgCellBase GetCellByID(uint id)
    {
        if (AllItemsView != null)
        {
            List<DlgGridCell> CellList = AllItemsView.GetCellList();
            for (int i = 0; i < CellList.Count; i++)
            {
                if (CellList[i] != null)
                {
                    DlgServantCollectionCell cell = CellList[i] as DlgServantCollectionCell;
                    if (cell != null && cell.Item != null && cell.Item.GetID() == id)
                    {
                        return cell;
                    }
                }
            }
        }
        return null;
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        if (string.IsNullOrEmpty(str))
        {
            return;
        }

        // If parsing fails, id stays 0, and the lookup searches for a servant with id 0.
        uint id = 0;
        uint.TryParse(str, out id);

        DlgServantCollectionCell cell = GetCellByID(id) as DlgServantCollectionCell;
        // Simulates a click on the matching cell.
        if (cell != null)
            cell.OnClickCell();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mTabNames = null;
    }
}
