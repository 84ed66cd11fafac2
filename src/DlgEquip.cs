/*
 * Runs an equipment panel with two tabs: a property page with the host's stats and fight power,
 * and an equipment bag listing the items of the equip pack. The tab callback toggles which page
 * object is active and calls UpdateShow. UpdateShow rebuilds the worn-equipment grid on each call
 * and then fills only the active page. For the bag it sizes mItemCells to the current item list
 * and rebuilds the scroll view, whose create callback stores each cell and sets its item. The
 * select callback clears the item's new tag and shows its hover, or rebuilds the bag when the cell
 * no longer matches the list. Two buttons open the fight point tip and player property dialogs.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgEquip : DlgPanel
{
    public DlgButton _playerPropBtn;

    public DlgSimpleTabView _tabView;
    public GameObject _propStatic;
    public GameObject _equipBag;
    public DlgScrollView _equipBagScrollView;
    public DlgSimpleGridView _simpleGridView;

    /// <summary>
    /// Bag cells by list index, recreated on every bag refresh and filled as the scroll view
    /// creates cells.
    /// </summary>
    private DlgInventoryItem[] mItemCells;
    public UILabel _powerLabel;
    public UILabel _hpLabel;
    public UILabel _dmgLabel;
    public UILabel _defLabel;

    /// <summary>
    /// Needs at least ten labels in the fixed order used in UpdateShow; with fewer, UpdateShow
    /// returns before setting any stat or the fight power.
    /// </summary>
    public List<UILabel> AttrLabel = new List<UILabel>();
    public UILabel _fightPowerLabel;
    public DlgButton _fightPowerUpBtn;

    public override void OnInit()
    {
        base.OnInit();

        if (_playerPropBtn != null)
        {
            _playerPropBtn.SetOnClickCallback(PlayerPropBtnOnClick);
        }

        if (_tabView != null)
        {
            _tabView.Init(SelectCellBack);
            _tabView.UpdateView(1);
        }


        if (_fightPowerUpBtn != null)
        {
            _fightPowerUpBtn.SetOnClickCallback(FightPowerUpBtnClick);
        }

        UpdateShow();
    }


    private void SelectCellBack(DlgGridCell cell, int index)
    {
        if (_equipBag != null && _propStatic != null)
        {
            // Index 0 shows the property page and 1 shows the bag; any other index changes neither
            // object but still refreshes.
            switch (index)
            {
                case 0:
                    _equipBag.SetActive(false);
                    _propStatic.SetActive(true);
                    break;

                case 1:
                    _equipBag.SetActive(true);
                    _propStatic.SetActive(false);
                    break;
            }
            UpdateShow();
        }
    }

    private void OnCellCreate(DlgGridCell cell, int index)
    {
        // Each created cell looks up the pack again and binds the item at its own index.
        UEInventory ivtr = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        if (ivtr != null)
        {
            List<KeyValuePair<int, UEIvtrItem>> itemList = ivtr.GetAllItemAndIndex();
            if (cell != null && itemList != null)
            {
                DlgInventoryItem ivtrItem = cell.GetComponent<DlgInventoryItem>();
                // The cell array is sized from the item list in UpdateShow; the list fetched here
                // is bound-checked too, as it may be shorter if the bag has changed since.
                if (index < mItemCells.LongLength && index < itemList.Count)
                {
                    if (ivtrItem != null)
                    {
                        // A cell is stored only when it has a DlgInventoryItem, so a slot without
                        // one stays null and OnCellSelect ignores it.
                        mItemCells[index] = ivtrItem;
                        mItemCells[index].SetItem(itemList[index].Value);
                    }
                }
            }
        }
    }

    private void OnCellSelect(DlgGridCell cell, int index)
    {

        UEInventory ivtr = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        if (ivtr != null)
        {
            List<KeyValuePair<int, UEIvtrItem>> itemList = ivtr.GetAllItemAndIndex();
            if (cell != null && itemList != null)
            {
                if (index < mItemCells.LongLength)
                {
                    // The new-item tag is cleared and the flag redrawn before deciding whether to
                    // open the hover or rebuild.
                    if (mItemCells[index] != null && mItemCells[index].IvtrItem != null)
                    {
                        mItemCells[index].IvtrItem.ShowNewTag = false;
                        mItemCells[index].reFreshFlag();
                        // The hover opens only if that list slot still holds the same item object;
                        // otherwise the bag has changed and is rebuilt instead. The hover gets the
                        // pack index from the pair's Key.
                        if (index < itemList.Count && itemList[index].Value == mItemCells[index].IvtrItem)
                        {
                            UIUtility.ShowIvtrItemHover(mItemCells[index].IvtrItem, DlgEquipHover.From.EquipPack, EQUIPMENT_SLOT.INVALID, itemList[index].Key);
                        }
                        else
                        {
                            UpdateShow();
                        }

                    }
                }

            }
        }
    }


    private void FightPowerUpBtnClick()
    {
        //提升战力按钮被点击
        DlgFightPointTip dlgFightPointTip = UEGlobal.GetUIMan().OpenDialog<DlgFightPointTip>(false);
    }
    private void PlayerPropBtnOnClick()
    {
        //打开角色属性界面
        DlgPlayerProp dlgPlayerProp = UEGlobal.GetUIMan().OpenDialog<DlgPlayerProp>(false);
    }


    public void UpdateShow()
    {
        // The worn-equipment grid is rebuilt on every call, whichever tab is active.
        if (_simpleGridView != null)
        {
            _simpleGridView.Init(OnInitGridCell, OnSelectGridCell);
            _simpleGridView.UpdateView();
        }

        // Only one page is filled, and the property page takes precedence if both objects are
        // active.
        if (_propStatic != null && _propStatic.active)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host != null && host.ExtProp != null && AttrLabel != null)
            {
                if (AttrLabel.Count < 10) return;
                AttrLabel[0].text = host.MaxHP.ToString();
                AttrLabel[1].text = host.ExtProp.dmgHigh.ToString();
                AttrLabel[2].text = host.ExtProp.def.ToString();
                AttrLabel[3].text = host.ExtProp.attack.ToString();
                AttrLabel[4].text = host.ExtProp.armor.ToString();
                AttrLabel[5].text = host.ExtProp.luckDmgRate.ToString();
                AttrLabel[6].text = host.ExtProp.critRate.ToString();
                AttrLabel[7].text = host.ExtProp.impairCritRate.ToString();
                // Ratios are shown as percentages, so 0.5 becomes "50%".
                AttrLabel[8].text = (host.ExtProp.critDmgRatio * 100.0f).ToString() + "%";
                AttrLabel[9].text = (host.ExtProp.impairCritDmgRatio * 100.0f).ToString() + "%";

            }
            if (_fightPowerLabel != null)
            {
                _fightPowerLabel.text = host.FightPower.ToString();
            }

        }
        else if (_equipBag != null && _equipBag.active)
        {
            UEInventory ivtr = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
            if (ivtr != null)
            {
                List<KeyValuePair<int, UEIvtrItem>> itemList = ivtr.GetAllItemAndIndex();
                if (itemList != null)
                {
                    // A fresh array on each refresh, sized to the list at this moment, which is
                    // the bound OnCellCreate checks against.
                    mItemCells = new DlgInventoryItem[itemList.Count];
                    if (_equipBagScrollView != null)
                    {
                        _equipBagScrollView.Init(itemList.Count, OnCellCreate, OnCellSelect);
                        _equipBagScrollView.UpdateView();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The index is used as the equipment slot: an item there marks the cell Occupied and no item
    /// marks it Empty. A missing equipment inventory leaves the cell untouched.
    /// </summary>
    private void OnInitGridCell(DlgGridCell cell, int index)
    {
        if (cell == null)
        {
            return;
        }

        DlgInventoryItem ivtrItem = cell.GetComponent<DlgInventoryItem>();
        if (ivtrItem != null)
        {
            UEInventory ivtr = UEGlobal.GetHostEquipment();
            if (ivtr != null)
            {
                UEIvtrItem item = ivtr.GetItem(index);
                if (item != null)
                {
                    ivtrItem.SetItem(index, DlgInventoryItem.State.Occupied, item);
                }
                else
                {
                    ivtrItem.SetItem(index, DlgInventoryItem.State.Empty, null);
                }
            }
        }
    }

    private void OnSelectGridCell(DlgGridCell cell, int index)
    {
        if (cell == null)
        {
            return;
        }

        DlgInventoryItem ivtrItem = cell.GetComponent<DlgInventoryItem>();
        if (ivtrItem != null)
        {
            // The cell index is cast to EQUIPMENT_SLOT, so the grid's cell order has to match the
            // slot enum's order.
            UIUtility.ShowIvtrItemHover(ivtrItem.IvtrItem, DlgEquipHover.From.Equipment, (EQUIPMENT_SLOT)index);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mItemCells = null;
    }
}
