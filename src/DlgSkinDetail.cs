/*
 * Detail panel that DlgSkin opens for equipment-unlocked skins. Init takes a DlgSkinCell, lists
 * the equipment ids that unlock the skin in a grid, shows collection progress and picks a gender
 * tab. UpdateContent sets the unlock and activate controls from the cell's IsUnlock and CanUnlock
 * and from whether the host already wears the skin. Selecting a grid item shows item info or
 * equips it, and selecting a gender tab swaps the preview model. OnInit must run before Init,
 * since it wires the tab and button callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgSkinDetail : DlgChild
{
    public DlgGridView _gridView;
    public UILabel _name;
    public GameObject _lockRoot;
    public GameObject InLockRoot;
    public DlgButton UnlockBtn;
    public GameObject UnLockRoot;

    public GameObject InActiveRoot;
    public DlgButton ActiveBtn;

    public DlgSimpleTabView _genderTabView;
    public UILabel _progress;

    SKIN_CONFIG mBaseData;
    DlgSkinCell mSkinCell;
    /// <summary>
    /// Set together in Init. The grid callbacks index mUnlockEquipIDs directly, so its length must
    /// match the count passed to _gridView.Init.
    /// </summary>
    uint[] mUnlockEquipIDs;

    public override void OnInit()
    {
        base.OnInit();

        _genderTabView.Init(OnCellSelected);

        if (ActiveBtn != null)
        {
            ActiveBtn.SetOnClickCallback(ActiveBtnOnClick);
        }

        if (UnlockBtn != null)
        {
            UnlockBtn.SetOnClickCallback(UnlockSkinOnClick);
        }
    }

    public void Init(DlgSkinCell skinCell)
    {
        // If any required object is missing, the panel keeps showing whatever it showed before.
        if (skinCell == null || skinCell.SkinUIData == null
            || skinCell.BaseConf == null || UEGlobal.GetUserSkin() == null
            || _genderTabView == null || UEGlobal.GetHostPlayer() == null)
        {
            return;
        }

        mSkinCell = skinCell;
        mBaseData = skinCell.BaseConf;
        mUnlockEquipIDs = UEGlobal.GetUserSkin().GetValidEquipIDs(mSkinCell.SkinUIData.tid);

        if (_name != null)
        {
            _name.text = mBaseData.name;
        }

        if (_lockRoot != null)
        {
            // The lock section shows only when the skin has at least one unlock equipment id.
            _lockRoot.SetActive(mUnlockEquipIDs.Length> 0);
        }

        // Shows GetCurUnlockCount's result over the number of ids, e.g. 2 of 5.
        _progress.text = UIUtility.GetProgressText(UEGlobal.GetUserSkin().GetCurUnlockCount(mUnlockEquipIDs), mUnlockEquipIDs.Length);

        _gridView.Init(mUnlockEquipIDs.Length, OnCreateGridCell, OnSelectGridCell);
        _gridView.UpdateView();

        _genderTabView.UpdateView();

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            // Hides the tab for any gender whose open state for the host's profession isn't OPEN.
            // Tab indexes 0 and 1 are the gender values passed to ChangeGender.
            if (UEPlayerUtil.GetProfGenderOpenState(host.Profession, 0) != ProfGenderOpenState.OPEN)
            {
                DlgGridCell cell = _genderTabView.GetCell(0);
                if (cell != null)
                {
                    cell.Hide();
                }
            }

            if (UEPlayerUtil.GetProfGenderOpenState(host.Profession, 1) != ProfGenderOpenState.OPEN)
            {
                DlgGridCell cell = _genderTabView.GetCell(1);
                if (cell != null)
                {
                    cell.Hide();
                }
            }
        }

        // With no tab selected yet, the host's own gender is selected. Later calls re-select the
        // current index with NotSelectIfIndexSame switched off for that one call.
        if (_genderTabView.CurSelectlIndex < 0)
        {
            // The gender value doubles as the tab index; 0 is used when there is no host.
            int state = host != null ? UEGlobal.GetHostPlayer().Gender : 0;
            _genderTabView.SelectCell(state);
        }
        else
        {
            _genderTabView.NotSelectIfIndexSame = false;
            _genderTabView.SelectCell(_genderTabView.CurSelectlIndex);
            _genderTabView.NotSelectIfIndexSame = true;
        }

        // OnCellSelected calls UpdateContent only when the preview dialog exists, so this call
        // covers the case where it doesn't.
        UpdateContent();
    }

    public void Refresh()
    {
        _gridView.UpdateView();
    }

    /// <summary>
    /// Unlocked: shows UnLockRoot, plus either the activate button or InActiveRoot depending on
    /// whether the host wears the skin. Locked: shows a grayed activate button, plus either the
    /// unlock button or InLockRoot depending on CanUnlock.
    /// </summary>
    void UpdateContent()
    {
        if (mSkinCell == null)
        {
            return;
        }

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return;
        }

        if (mSkinCell.IsUnlock)
        {
            if (UnLockRoot != null)
            {
                UnLockRoot.SetActive(true);
            }
            if (UnlockBtn != null)
            {
                UnlockBtn.Show(false);
            }
            if (InLockRoot != null)
            {
                InLockRoot.SetActive(false);
            }
            // The host already wears this skin, so InActiveRoot replaces the activate button.
            if (host.SkinID == mBaseData.id)
            {
                if (ActiveBtn != null)
                {
                    ActiveBtn.Show(false);
                }
                if(InActiveRoot != null)
                {
                    InActiveRoot.SetActive(true);
                }
            }
            else
            {
                if (ActiveBtn != null)
                {
                    ActiveBtn.Show(true);
                    ActiveBtn.SetGray(false);
                }
                if (InActiveRoot != null)
                {
                    InActiveRoot.SetActive(false);
                }
            }
        }
        else
        {
            if (InActiveRoot != null)
            {
                InActiveRoot.SetActive(false);
            }
            if (ActiveBtn != null)
            {
                ActiveBtn.Show(true);
                ActiveBtn.SetGray(true);
            }
            if (UnLockRoot != null)
            {
                UnLockRoot.SetActive(false);
            }
            
            // IsUnlock here is the value the cell cached during its last Init.
            if (mSkinCell.CanUnlock())
            {
                if (UnlockBtn != null)
                {
                    UnlockBtn.Show(true);
                }
                if (InLockRoot != null)
                {
                    InLockRoot.SetActive(false);
                }
            }
            else
            {
                if (UnlockBtn != null)
                {
                    UnlockBtn.Show(false);
                }
                if (InLockRoot != null)
                {
                    InLockRoot.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Grays the cell when the equipment isn't owned and shows the worn marker when it's worn. The
    /// text shows only when the equipment is owned, not worn and the skin is still locked. Marker
    /// and text are cell components 0 and 1; if either is missing, none of this is set.
    /// </summary>
    public void OnCreateGridCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem _cell = cell.GetComponent<DlgInventoryItem>();
        if (_cell != null)
        {
            _cell.SetItem(mUnlockEquipIDs[index]);
        }

        uint tid = mUnlockEquipIDs[index];

        bool has = UEGlobal.GetUserSkin() != null ? UEGlobal.GetUserSkin().IsGetEquip(tid) : false;
        bool isWear = UEGlobal.GetUserSkin() != null ? UEGlobal.GetUserSkin().IsWearEquip(tid) : false;

        UISprite wearSprite = cell.GetCellComponent<UISprite>(0);
        Transform wearText = cell.GetCellComponent<Transform>(1);

        if (wearSprite != null && wearText != null)
        {
            cell.SetGray(!has);
            wearSprite.gameObject.SetActive(isWear);
            wearText.gameObject.SetActive(has && !isWear && mSkinCell.IsUnlock == false);
        }
    }

    /// <summary>
    /// Not owned: shows info by tid. Owned and worn: shows the worn item. Owned but not worn:
    /// equips it when FindCanWearItem is true and the skin is locked, otherwise shows it with its
    /// pack slot.
    /// </summary>
    public void OnSelectGridCell(DlgGridCell cell, int index)
    {
        uint tid = mUnlockEquipIDs[index];

        bool has = UEGlobal.GetUserSkin() != null ? UEGlobal.GetUserSkin().IsGetEquip(tid) : false;
        bool isWear = UEGlobal.GetUserSkin() != null ? UEGlobal.GetUserSkin().IsWearEquip(tid) : false;

        if (has)
        {
            if (isWear)
            {
                int slot = UEGlobal.GetHostEquipment().FindItem(tid);
                UEIvtrEquip item = UEGlobal.GetHostEquipment().GetItem(slot) as UEIvtrEquip;
                UIUtility.ShowIvtrItemHover(item, DlgEquipHover.From.Other);
            }
            else
            {
                bool hasInPack = UEGlobal.GetUserSkin() != null ? UEGlobal.GetUserSkin().FindCanWearItem(tid) : false;

                int slot;
                UEIvtrEquip item = FindEquip(tid, out slot);
                if (item != null && slot >= 0)
                {
                    if (hasInPack && !mSkinCell.IsUnlock)
                    {
                        int equipSlot = (int)item.GetEquipSlot();
                        // Passes the pack slot FindEquip found and the item's own equipment slot.
                        item.Use(IVTR_TYPE.IVTR_EQUIP_PACK, slot, equipSlot);
                    }
                    else
                    {
                        UIUtility.ShowIvtrItemHover(item, DlgEquipHover.From.OtherOwnEquip, EQUIPMENT_SLOT.INVALID, slot);
                    }
                }
            }
        }
        else
        {
            UIUtility.ShowIvtrItemHover(tid, DlgEquipHover.From.Other);
        }
    }

    /// <summary>
    /// Returns the first slot in the host equip pack whose item for this tid is a UEIvtrEquip. When
    /// none is found, slot stays -1 and null is returned.
    /// </summary>
    UEIvtrEquip FindEquip(uint tid, out int slot)
    {
        slot = -1;
        UEInventory inv = UEGlobal.GetHostEquipPack();
        if (inv != null)
        {
            List<uint> slots = inv.GetAllItemSlotsByTid(tid);
            if (slots != null)
            {
                for (int i = 0; i < slots.Count; i++)
                {
                    UEIvtrEquip item = inv.GetItem((int)slots[i]) as UEIvtrEquip;
                    if (item != null)
                    {
                        slot = (int)slots[i];
                        return item;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sends the unlock request for the cell's skin id, cast to ushort; nothing on the panel
    /// changes here.
    /// </summary>
    void UnlockSkinOnClick()
    {
        if (mSkinCell != null && mSkinCell.SkinUIData != null)
        {
            UEC2SCmd.CmdPlayerUnlockSkin((ushort)mSkinCell.SkinUIData.tid, 1, 0);
        }
    }

    /// <summary>
    /// A locked skin only gets an error notice; an unlocked one sends the switch request.
    /// </summary>
    void ActiveBtnOnClick()
    {
        if (mSkinCell != null && mSkinCell.SkinUIData != null)
        {
            if (!mSkinCell.IsUnlock)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SKIN_ACTIVE_UNLOCK"), DlgTipMan.MessageType.ERROR);
                return;
            }
            UEC2SCmd.CmdPlayerSwitchSkin((ushort)mSkinCell.SkinUIData.tid);
        }
    }

    /// <summary>
    /// Gender tab callback: the tab index is passed to ChangeGender as the gender. The controls are
    /// refreshed only when the preview dialog exists.
    /// </summary>
    void OnCellSelected(DlgGridCell cell, int index)
    {
        DlgSkinDemoPlayer dlg = UEGlobal.GetUIMan().GetDialog<DlgSkinDemoPlayer>();
        if (dlg != null)
        {
            dlg.ChangeGender(index);
            UpdateContent();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mUnlockEquipIDs = null;
    }

}
