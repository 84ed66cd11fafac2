/*
 * Lists the equipment that fits one equipment slot in a scroll view, and lets the player pick an
 * item for the hover to show. Init fetches the list for a slot. Selecting a cell maps its list
 * index to a pack index and passes the item to DlgEquipHover.UpdateEquip. SelectEquip maps the
 * other way, highlighting the cell that matches a pack index.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgEquipHoverPack : DlgChild
{
    public DlgScrollView _scrollView;
    /// <summary>
    /// 与equipPack上同类的装备
    /// </summary>
    private List<UEIvtrEquip> mEquips;
    private EQUIPMENT_SLOT mSlot = EQUIPMENT_SLOT.INVALID;

    public DlgEquipHoverPack()
    { }
    /// <summary>
    /// The list and scroll view are rebuilt only when the slot differs from the last one, so
    /// repeated calls with the same slot keep the earlier list.
    /// </summary>
    public void Init(EQUIPMENT_SLOT slot)
    {
        if (mSlot != slot)
        {
            mSlot = slot;

            mEquips = UIUtility.GetEquipsBySlot(slot);
            _scrollView.Init(mEquips.Count, OnScrollCellCreate, OnScrollCellSelect);
            _scrollView.UpdateView();
        }
    }

    private void OnScrollCellCreate(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        item.SetItem(index, DlgInventoryItem.State.Occupied, mEquips[index]);
    }

    private void OnScrollCellSelect(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        DlgEquipHover dlgEquipHover = UEGlobal.GetUIMan().GetDialog<DlgEquipHover>();
        if (dlgEquipHover != null)
        {
            int realIvtrIndex = UIUtility.GetPackIndexByEquipIndex(index, mSlot);
            dlgEquipHover.UpdateEquip(item.IvtrItem as UEIvtrEquip, false, false, realIvtrIndex);
        }
    }

    public void SelectEquip(int index)
    {
        // A negative result means the pack index has no entry in this slot's list, and the call
        // does nothing. A cell that is already selected is not selected again.
        int realIndex = UIUtility.GetEquipIndexByPackIndex(index, mSlot);
        if (realIndex < 0)
        {
            return;
        }

        if (mEquips != null && realIndex < mEquips.Count && _scrollView != null && 
            _scrollView.CurSelectlIndex != realIndex)
        {
            _scrollView.SelectCell(realIndex, true);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mEquips = null;
    }
}
