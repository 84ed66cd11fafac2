/*
 * Lists purchasable charge items in a grid and buys the item of a selected cell. OnCreateCell runs
 * Init on each cell's DlgChargeCell so it loads its item data, and OnSelectCell reads that data to
 * call UEGlobal.BuyItem. The help button opens DlgChargeHelp.
 */
using UnityEngine;
using BelraVex;

public class DlgCharge : DlgPanel
{
    public DlgSimpleGridView _gridView;
    public DlgButton _helpBtn;

    public override void OnInit()
    {
        base.OnInit();
        if (_gridView != null)
        {
            _gridView.Init(OnCreateCell, OnSelectCell);
            _gridView.UpdateView();
        }
        if (_helpBtn != null)
        {
            _helpBtn.SetOnClickCallback(OnClickHelpBtn);
        }
    }

    void OnClickHelpBtn()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgChargeHelp>();
    }

    public void OnCreateCell(DlgGridCell item, int index)
    {
        DlgChargeCell chargeCell = item.GetComponentInChildren<DlgChargeCell>();
        if (chargeCell != null)
        {
            chargeCell.Init();
        }
    }

    public void OnSelectCell(DlgGridCell item, int index)
    {
        UELogMan.LogError("On Charge Cell Click with CellIndex: " + index);
        // Error checking.
        if (item == null)
        {
            UELogMan.LogError("Charge Cell is null ! The Index is: " + index);
            return;
        }
        // Looks up the component on the cell object itself, while OnCreateCell searches its
        // children.
        DlgChargeCell chargeCell = item.GetComponent<DlgChargeCell>();
        if (chargeCell == null)
        {
            UELogMan.LogError("CharCell Does not has a DlgChargeCell. The cell index is: " + index);
            return;
        }
        // _itemData stays null if no charge config existed when the cell ran Init; such a cell
        // logs and buys nothing.
        if (chargeCell._itemData == null)
        {
            UELogMan.LogError("The Charge Cell does not has _itemData. The Cell Index is: " + index);
            return;
        }
        UELogMan.LogError("Select Charge Item with itemID: " + chargeCell._itemData.itemID);
        UEGlobal.BuyItem(chargeCell._itemData.itemID);
    }
}
