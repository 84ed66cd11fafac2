/*
 * Drives one root row of the folding ranking list and the boards its sub-entries open.
 * DlgRanksMain.OnCreateScrollCell calls Init with the root's name and sub list, and picking the
 * root calls CreateCell, which builds SubScrollView with one DlgRanksMainGridCell per sub-entry.
 * OnSelectCell maps the picked sub-entry to a board, hides the other boards through DlgRanksMain,
 * opens or reuses the board and Inits it with a fixed number; new boards are registered through
 * AddSubUI under the slot GetIndex gives, except the flower board, which goes in slot 6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgRanksMainCell : DlgFoldingScrollCell
{
    public DlgGridView SubScrollView;

    public UILabel NameLabel;

    private int mFirstCreate;

    /// <summary>
    /// Sub-entries for this root, or null when it has none or after OnDestroy.
    /// </summary>
    private List<UIDataRank> mDataList = new List<UIDataRank>();

    /// <summary>
    /// Last sub-entry position picked; used with the board's IsShow to skip reloading a board
    /// already showing that entry.
    /// </summary>
    private int mPreSelectedIndex = -1;

    private int mParentIndex = -1;

    public DlgRanksMainCell()
    {
    }

    /// <summary>
    /// Rebuilds the inner grid on every call: no sub list gives zero cells and UpdateView(-1),
    /// otherwise one cell per sub-entry and UpdateView(0).
    /// </summary>
    public void CreateCell(int index)
    {
        this.mParentIndex = index;
        if (this.SubScrollView != null)
        {
            if (this.mDataList == null)
            {
                this.SubScrollView.Init(0, new DlgGridViewBase.DelegateCellEvent(this.OnCreatCell), new DlgGridViewBase.DelegateCellEvent(this.OnSelectCell));
                this.SubScrollView.UpdateView(-1);
            }
            else
            {
                this.SubScrollView.Init(this.mDataList.Count, new DlgGridViewBase.DelegateCellEvent(this.OnCreatCell), new DlgGridViewBase.DelegateCellEvent(this.OnSelectCell));
                this.SubScrollView.UpdateView(0);
            }
        }
    }

    /// <summary>
    /// Keeps subDataList as given, null included, and shows data.name; data must be non-null
    /// whenever NameLabel is assigned.
    /// </summary>
    public void Init(int index, UIDataRank data, List<UIDataRank> subDataList)
    {
        this.mDataList = subDataList;
        if (this.NameLabel != null)
        {
            this.NameLabel.text = data.name;
        }
    }

    /// <summary>
    /// Grid callback: passes the sub-entry at index to its grid cell; a null list leaves the cell
    /// untouched.
    /// </summary>
    public void OnCreatCell(DlgGridCell cell, int index)
    {
        DlgRanksMainGridCell componentInChildren = cell.GetComponentInChildren<DlgRanksMainGridCell>();
        if (componentInChildren != null && this.mDataList != null)
        {
            componentInChildren.Init(index, this.mDataList[index]);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the list makes OnSelectCell return early if it fires after destruction.
        this.mDataList = null;
    }

    /// <summary>
    /// The index is the entry's position inside this root's list; with the entry's fromIndex it
    /// picks both the board and the number passed to its Init.
    /// </summary>
    public void OnSelectCell(DlgGridCell cell, int index)
    {
        if (this.mDataList == null)
        {
            return;
        }
        // Without the open DlgRanksMain nothing can be hidden or registered, so the pick is
        // ignored.
        DlgRanksMain dialog = UEGlobal.GetUIMan().GetDialog<DlgRanksMain>();
        if (dialog == null)
        {
            return;
        }
        UIDataRank item = this.mDataList[index];
        // Hides every board except the one in the slot GetIndex returns for this entry.
        dialog.HideAllSubUI(dialog.GetIndex(item.fromIndex, index));
        // Entries 0–2 of root 0 share one fight-point board, told apart by Init: position 0 gives
        // 2, 1 gives 3 and 2 gives 4.
        if (item.fromIndex == 0 && index <= 2)
        {
            DlgRankPlayerFightPoint dialog1 = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerFightPoint>();
            if (dialog1 == null)
            {
                DlgRankPlayerFightPoint dlgRankPlayerFightPoint = UEGlobal.GetUIMan().OpenDialog<DlgRankPlayerFightPoint>(false);
                dialog.AddSubUI(0, dlgRankPlayerFightPoint);
                if (index == 2)
                {
                    dlgRankPlayerFightPoint.Init(4);
                }
                else if (index == 1)
                {
                    dlgRankPlayerFightPoint.Init(3);
                }
                else if (index == 0)
                {
                    dlgRankPlayerFightPoint.Init(2);
                }
            }
            else
            {
                // Same entry picked while its board is visible: leave it; otherwise Show and Init
                // again, which also brings back a board hidden when another root was picked.
                if (dialog1.IsShow() && this.mPreSelectedIndex == index)
                {
                    return;
                }
                dialog1.Show();
                if (index == 2)
                {
                    dialog1.Init(4);
                }
                else if (index == 1)
                {
                    dialog1.Init(3);
                }
                else if (index == 0)
                {
                    dialog1.Init(2);
                }
            }
        }
        else if (item.fromIndex == 0 && index == 3)
        {
            // Positions 3, 4 and 5 of root 0 open the mount, wing and servant boards with Init 5,
            // 6 and 7, in slots 9, 10 and 11.
            DlgRankMountFightPoint dlgRankMountFightPoint = UEGlobal.GetUIMan().GetDialog<DlgRankMountFightPoint>();
            if (dlgRankMountFightPoint == null)
            {
                DlgRankMountFightPoint dialog2 = UEGlobal.GetUIMan().OpenDialog<DlgRankMountFightPoint>(false);
                dialog.AddSubUI(9, dialog2);
                dialog2.Init(5);
            }
            else
            {
                if (dlgRankMountFightPoint.IsShow() && this.mPreSelectedIndex == index)
                {
                    return;
                }
                dlgRankMountFightPoint.Show();
                dlgRankMountFightPoint.Init(5);
            }
        }
        else if (item.fromIndex == 0 && index == 4)
        {
            DlgRankWingFightPoint dlgRankWingFightPoint = UEGlobal.GetUIMan().GetDialog<DlgRankWingFightPoint>();
            if (dlgRankWingFightPoint == null)
            {
                DlgRankWingFightPoint dialog3 = UEGlobal.GetUIMan().OpenDialog<DlgRankWingFightPoint>(false);
                dialog.AddSubUI(10, dialog3);
                dialog3.Init(6);
            }
            else
            {
                if (dlgRankWingFightPoint.IsShow() && this.mPreSelectedIndex == index)
                {
                    return;
                }
                dlgRankWingFightPoint.Show();
                dlgRankWingFightPoint.Init(6);
            }
        }
        else if (item.fromIndex == 0 && index == 5)
        {
            DlgRankServentFightPoint dialog4 = UEGlobal.GetUIMan().GetDialog<DlgRankServentFightPoint>();
            if (dialog4 == null)
            {
                DlgRankServentFightPoint dlgRankServentFightPoint = UEGlobal.GetUIMan().OpenDialog<DlgRankServentFightPoint>(false);
                dialog.AddSubUI(11, dlgRankServentFightPoint);
                dlgRankServentFightPoint.Init(7);
            }
            else
            {
                if (dialog4.IsShow() && this.mPreSelectedIndex == index)
                {
                    return;
                }
                dialog4.Show();
                dialog4.Init(7);
            }
        }
        else if (item.fromIndex == 1)
        {
            // Under root 1, position 0 opens the player-level board with Init(1) in slot 1; every
            // other position uses the occupation-level board in slot 12.
            if (index != 0)
            {
                DlgRankOccupationLevel dialog5 = UEGlobal.GetUIMan().GetDialog<DlgRankOccupationLevel>();
                if (dialog5 == null)
                {
                    DlgRankOccupationLevel dlgRankOccupationLevel = UEGlobal.GetUIMan().OpenDialog<DlgRankOccupationLevel>(false);
                    dialog.AddSubUI(12, dlgRankOccupationLevel);
                    // Init values per position: 1 gives 8, 2 gives 10, 3 gives 9 and 4 gives 11; a
                    // position beyond 4 opens or shows the board without an Init call.
                    if (index == 1)
                    {
                        dlgRankOccupationLevel.Init(8);
                    }
                    else if (index == 2)
                    {
                        dlgRankOccupationLevel.Init(10);
                    }
                    else if (index == 3)
                    {
                        dlgRankOccupationLevel.Init(9);
                    }
                    else if (index == 4)
                    {
                        dlgRankOccupationLevel.Init(11);
                    }
                }
                else
                {
                    if (dialog5.IsShow() && this.mPreSelectedIndex == index)
                    {
                        return;
                    }
                    dialog5.Show();
                    if (index == 1)
                    {
                        dialog5.Init(8);
                    }
                    else if (index == 2)
                    {
                        dialog5.Init(10);
                    }
                    else if (index == 3)
                    {
                        dialog5.Init(9);
                    }
                    else if (index == 4)
                    {
                        dialog5.Init(11);
                    }
                }
            }
            else
            {
                DlgRankPlayerlevel dlgRankPlayerlevel = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerlevel>();
                if (dlgRankPlayerlevel == null)
                {
                    DlgRankPlayerlevel dialog6 = UEGlobal.GetUIMan().OpenDialog<DlgRankPlayerlevel>(false);
                    dialog.AddSubUI(1, dialog6);
                    dialog6.Init(1);
                }
                else
                {
                    if (dlgRankPlayerlevel.IsShow() && this.mPreSelectedIndex == index)
                    {
                        return;
                    }
                    dlgRankPlayerlevel.Show();
                    dlgRankPlayerlevel.Init(1);
                }
            }
        }
        else if (item.fromIndex == 6)
        {
            // The flower root's entries pick the Init value: position 0 gives 13, position 1 gives
            // 6013, and any other position leaves 0.
            int num = 0;
            if (index == 0)
            {
                num = 13;
            }
            else if (index == 1)
            {
                num = 6013;
            }
            DlgRankFlower dialog7 = UEGlobal.GetUIMan().GetDialog<DlgRankFlower>();
            if (dialog7 != null)
            {
                if (dialog7.IsShow() && this.mPreSelectedIndex == index)
                {
                    return;
                }
                dialog7.Show();
                dialog7.Init(num);
            }
            else
            {
                DlgRankFlower dlgRankFlower = UEGlobal.GetUIMan().OpenDialog<DlgRankFlower>(false);
                dialog.AddSubUI(6, dlgRankFlower);
                dlgRankFlower.Init(num);
            }
        }
        // Recorded only on paths that reach the end; entries from roots other than 0, 1 and 6 open
        // nothing and still update it.
        this.mPreSelectedIndex = index;
    }

    /// <summary>
    /// For the cell at position 0, the second OnSelected call clears IsFolding; the counter keeps
    /// rising afterwards, so later calls leave it alone. A root with no sub list turns
    /// _enableFolding off when selected, before the base handler runs.
    /// </summary>
    public override void OnSelected(bool isSelected)
    {
        if (this.mIndex == 0)
        {
            this.mFirstCreate += 1;
            if (this.mFirstCreate == 2)
            {
                base.IsFolding = false;
            }
        }
        if (this.mDataList == null && isSelected)
        {
            this._enableFolding = false;
        }
        base.OnSelected(isSelected);
    }
}
