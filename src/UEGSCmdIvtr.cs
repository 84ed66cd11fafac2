/*
 * Handles the game server's inventory and equipment packets, for the host player and for other
 * players. RegistGSCmdIvtr binds each static handler to a numeric command id on a UEGSCmdHandler.
 * Each handler casts the incoming UEGSCmd to its own packet type and applies the data to the host
 * pack set, a single inventory, a player or the observe manager, all reached through UEGlobal. It
 * then refreshes whichever related dialogs exist. Most handlers report ERROR_SUCCESS even when the
 * target pack or player is missing; pickup, obtain and the inventory summary return other codes
 * when no pack is found.
 */
using LANRAREL;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

/// <summary>
/// Holds no state of its own: every member is static, and all shared client state is read or
/// written through UEGlobal or UEObserveMan.
/// </summary>
public class UEGSCmdIvtr
{
    //-------------------------------------------------------------------
    // On_GSCmd_PLAYER_EQUIPMENT_HIDE
    //-------------------------------------------------------------------
    public static int On_GSCmd_PLAYER_EQUIPMENT_HIDE(UEGSCmd gsCmd)
    {
        // The cast throws InvalidCastException if a different packet type arrives; apart from that
        // the handler changes nothing and only reports success.
        UEGSS2CPlayerEquipmentHide pEquipmentHide = (UEGSS2CPlayerEquipmentHide)gsCmd;
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_PICKUP_ITEM
    //-------------------------------------------------------------------
    public static int On_GSCmd_PICKUP_ITEM(UEGSCmd gsCmd)
    {
        UEGSS2CPickupItem pPickupItem = (UEGSS2CPickupItem)gsCmd;

        // Without a host pack set the handler stops with 2 instead of ERROR_SUCCESS, and no dialog
        // is refreshed.
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (packSet == null)
            return 2;
        // Hands the template id, expiry, bind flag, amount, slot index and slot amount to the pack
        // set's pickup routine; where is cast to IVTR_TYPE to choose the target pack.
        packSet.OnMsgHstPickupItem(pPickupItem.tid, pPickupItem.expire_date, pPickupItem.bind,
            pPickupItem.amount, pPickupItem.index, pPickupItem.slot_amount, (IVTR_TYPE)pPickupItem.where);

        UEIvtrItem ivtritem = UEGlobal.GetPackItem((IVTR_TYPE)pPickupItem.where, pPickupItem.index);
        DlgInventory dlgivr = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        // Dialogs refresh only when they exist and are visible, so a hidden inventory or equipment
        // dialog is not touched here.
        if (dlgivr != null && dlgivr.IsShow())
        {
            dlgivr.RefreshItemNum();
        }
        DlgEquip dlgeqip = UEGlobal.GetUIMan().GetDialog<DlgEquip>();
        if (dlgeqip != null && dlgeqip.IsShow())
        {
            dlgeqip.UpdateShow();
        }

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Self_Inventory_Data
    //-------------------------------------------------------------------
    public static int On_GSCmd_Self_Inventory_Data(UEGSCmd gsCmd)
    {
        UEGSS2CSelfInventoryData pPackData = (UEGSS2CSelfInventoryData)gsCmd;

        // location selects the pack; if no pack matches, the handler returns 1 before any player
        // state is touched.
        IVTR_TYPE pack_type = (IVTR_TYPE)pPackData.location;
        UEInventory packData = UEGlobal.GetHostPack(pack_type);
        if (packData == null)
        {
            return 1;
        }

        // For the equipment pack this packet resets no item slots: it only passes the effect level
        // and the two maximum effect levels to the host player, and only when a host player
        // exists. Every other pack type is rebuilt from inv_size and content.
        if (pack_type == IVTR_TYPE.IVTR_EQUIPMENT)
        {
            if (UEGlobal.GetHostPlayer() != null)
            {
                BelraVex.UELogMan.LogMsg("Self Inventory Data!", BelraVex.LoggerFile.LF_DEFAULT);
                UEGlobal.GetHostPlayer().UpdateEquipSkins(pPackData.effectLvl);
                UEGlobal.GetHostPlayer().SetMaxActiveEffectLv(pPackData.max_active_effectLvl);
                UEGlobal.GetHostPlayer().SetMaxEffectLv(pPackData.max_effectLvl);
            }
        }
        else
        {
            packData.ResetItems(pPackData.inv_size, pPackData.content);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Self_Inventory_Detail_Data
    //-------------------------------------------------------------------
    public static int On_GSCmd_Self_Inventory_Detail_Data(UEGSCmd gsCmd)
    {
        UEGSS2CSelfInventoryDetailData pPackData = (UEGSS2CSelfInventoryDetailData)gsCmd;

        IVTR_TYPE pack_type = (IVTR_TYPE)pPackData.location;
        UEInventory pack = UEGlobal.GetHostPack(pack_type);
        // Unlike the summary packet above, a missing pack here is reported as success.
        if (pack == null)
        {
            return PacketProcessFactory.ERROR_SUCCESS;
        }

        // Every pack type, equipment included, is rebuilt from the detail data first, so the
        // equipment-only player updates below run after the pack holds the new contents.
        pack.ResetWithDetailData(pPackData.inv_size, pPackData.content);
        if (pack_type == IVTR_TYPE.IVTR_EQUIPMENT && UEGlobal.GetHostPlayer() != null)
        {
            BelraVex.UELogMan.LogMsg("Self Inventory Detail Data!", BelraVex.LoggerFile.LF_DEFAULT);
            UEGlobal.GetHostPlayer().UpdateEquipSkins(pPackData.effectLvl);
            UEGlobal.GetHostPlayer().SetMaxActiveEffectLv(pPackData.max_active_effectLvl);
            UEGlobal.GetHostPlayer().SetMaxEffectLv(pPackData.max_effectLvl);
            // The better-equipment check runs only below host level 30: level 29 triggers it,
            // level 30 does not.
            if (UEGlobal.GetHostPlayerLevel() < 30)
            {
                UIUtility.CheckBetterEquip();
            }
        }

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Swap_Item
    //-------------------------------------------------------------------
    public static int On_GSCmd_Swap_Item(UEGSCmd gsCmd)
    {
        UEGSS2CSwapItem pSwapItem = (UEGSS2CSwapItem)gsCmd;

        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (packSet != null)
        {
            IVTR_TYPE locat1 = (IVTR_TYPE)pSwapItem.location1;
            IVTR_TYPE locat2 = (IVTR_TYPE)pSwapItem.location2;
            // A swap inside one pack goes to that inventory's SwapItem; a swap across two packs is
            // delegated to the pack set with both locations and indexes.
            if (locat1 == locat2)
            {
                UEInventory pack = packSet.GetPack(locat1);
                pack.SwapItem(pSwapItem.index1, pSwapItem.index2, true);
            }
            else
            {
                packSet.SwapItemBetweenPack(locat1, locat2, pSwapItem.index1, pSwapItem.index2);
            }
            // Any swap that touches the equipment pack refreshes skins and the skin dialog,
            // whether the item moved in or out.
            if (locat1 == IVTR_TYPE.IVTR_EQUIPMENT || locat2 == IVTR_TYPE.IVTR_EQUIPMENT)
            {
                if (UEGlobal.GetHostPlayer() != null)
                {
                    UEGlobal.GetHostPlayer().UpdateEquipSkins(pSwapItem.effectLvl);
                }
                DlgSkin skin = UEGlobal.GetUIMan().GetDialog<DlgSkin>();
                if (skin != null)
                {
                    skin.Refresh();
                }

                // Items are read after the swap, so the piece now on the equipment side is the
                // newly worn one and the piece on the other side is the one it replaced. Example:
                // bag index 5 swapped with equipment index 2 reads equipment 2 as newEquip and bag
                // 5 as oldEquip.
                UEIvtrEquip newEquip = null, oldEquip = null;
                if (locat1 == IVTR_TYPE.IVTR_EQUIPMENT)
                {
                    newEquip = packSet.GetItem(locat1, pSwapItem.index1) as UEIvtrEquip;
                    oldEquip = packSet.GetItem(locat2, pSwapItem.index2) as UEIvtrEquip;
                }
                else if (locat2 == IVTR_TYPE.IVTR_EQUIPMENT)
                {
                    newEquip = packSet.GetItem(locat2, pSwapItem.index2) as UEIvtrEquip;
                    oldEquip = packSet.GetItem(locat1, pSwapItem.index1) as UEIvtrEquip;
                }
                // The wear notice needs both sides to hold equipment, so equipping into an empty
                // slot shows nothing; the new piece's equip level must also be above 0.
                if (oldEquip != null && newEquip != null && newEquip.EquipProp.level > 0)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_WEAR_SUCCESS"), DlgTipMan.MessageType.ERROR);
                }
            }
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Move_Item
    //-------------------------------------------------------------------
    public static int On_GSCmd_Move_Item(UEGSCmd gsCmd)
    {
        UEGSS2CMoveItem pMoveItem = (UEGSS2CMoveItem)gsCmd;

        // The packet carries no pack location, so moves always apply to the inventory returned by
        // GetHostEquipPack; src, dest and count are passed through unchanged.
        UEInventory pPack = UEGlobal.GetHostEquipPack();
        if (pPack != null)
        {
            pPack.MoveItem(pMoveItem.src, pMoveItem.dest, pMoveItem.count);
        }

        // The inventory dialog refresh runs even when no pack was found.
        DlgInventory dlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshItemNum();
        }

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Unlock_Inventory_Slot
    //-------------------------------------------------------------------
    public static int On_GSCmd_Unlock_Inventory_Slot(UEGSCmd gsCmd)
    {
        UEGSS2CUnlockInventorySlot pUnLockInventory = (UEGSS2CUnlockInventorySlot)gsCmd;

        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        // Unlocking is applied as FreezeItem with false on the given pack and index; without a
        // pack set nothing changes.
        if (packSet != null)
            packSet.FreezeItem((IVTR_TYPE)pUnLockInventory.where, pUnLockInventory.index, false);

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Move_Multi_Item
    //-------------------------------------------------------------------
    public static int On_GSCmd_Move_Multi_Item(UEGSCmd gsCmd)
    {
        UEGSS2CMoveMultiItem pMoveItem = (UEGSS2CMoveMultiItem)gsCmd;
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        // A missing pack set or a missing pack ends the handler with success before any move,
        // notice or unfreeze.
        UEInventory pPack = packSet != null ? packSet.GetPack((IVTR_TYPE)pMoveItem.where) : null;
        if (pPack == null)
        {
            return PacketProcessFactory.ERROR_SUCCESS;
        }
        // A zero or negative confirmed count shows the arrange error, but the steps below still
        // unfreeze and re-sort the pack, so its frozen items are released either way.
        if (pMoveItem.req_ok_count <= 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARRANGE_PACK_SERVER_ERROR"), DlgTipMan.MessageType.ERROR);
        }
        // Only the first req_ok_count entries of req are applied, in array order; with
        // req_ok_count 3, req[0] to req[2] run and any later entries are ignored.
        for (int i = 0; i < pMoveItem.req_ok_count; i++)
        {
            pPack.MoveItem(pMoveItem.req[i].src_index, pMoveItem.req[i].dst_index,
                            pMoveItem.req[i].amount);
        }
        pPack.UnfreezeAllItems();

        DlgInventory dlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.RefreshItemNum();
        }

        // Sorting comes last, after the moves and the unfreeze, and uses the same pack location.
        if (packSet != null)
            packSet.SortInventory((IVTR_TYPE)pMoveItem.where);

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Sort_Inventory
    //-------------------------------------------------------------------
    public static int On_GSCmd_Sort_Inventory(UEGSCmd gsCmd)
    {
        UEGSS2CSortInventory pSortItem = (UEGSS2CSortInventory)gsCmd;
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        UEInventory pPack = packSet != null ? packSet.GetPack((IVTR_TYPE)pSortItem.where) : null;
        if (pPack == null)
        {
            return PacketProcessFactory.ERROR_SUCCESS;
        }
        // Each request pair becomes a SortIvtrItem, and the whole list goes to the pack in a
        // single SortItem call; an empty req gives an empty list.
        List<SortIvtrItem> items = new List<SortIvtrItem>();
        for (int i = 0; i < pSortItem.req.Length; i++)
        {
            SortIvtrItem item = new SortIvtrItem(pSortItem.req[i].srcIndex, pSortItem.req[i].dstIndex);
            items.Add(item);
        }
        pPack.SortItem(items);

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Self_Item_Info
    //-------------------------------------------------------------------
    public static int On_GSCmd_Self_Item_Info(UEGSCmd gsCmd)
    {
        UEGSS2CSelfItemInfo pItemInfo = gsCmd as UEGSS2CSelfItemInfo;
        if (UEGlobal.GetHostPlayer() != null)
        {
            // The packet's effectLvl is set as the host's maximum effect level before the pack
            // lookup, so it applies even when no pack matches where.
            UEGlobal.GetHostPlayer().SetMaxEffectLv(pItemInfo.effectLvl);
        }

        IVTR_TYPE ivtr_type = (IVTR_TYPE)pItemInfo.where;
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        UEInventory pPack = packSet != null ? packSet.GetPack(ivtr_type) : null;
        if (pPack == null)
        {
            return PacketProcessFactory.ERROR_SUCCESS;
        }

        if (pItemInfo.tid == -1)
        {	// has non-valid items
            // A tid of -1 clears the slot at index and skips all later updates.
            pPack.RemoveItem(pItemInfo.index);
            return PacketProcessFactory.ERROR_SUCCESS;
        }

        UEIvtrItem pItem = pPack.GetItem(pItemInfo.index, false);

        // A slot that is empty, or that holds a different template, gets a new item built from
        // tid, expiry and count; a matching slot keeps its existing object, which is updated in
        // place.
        if (pItem == null || pItem.Tid != pItemInfo.tid)
        {
            pItem = UEIvtrItem.CreateItem((uint)pItemInfo.tid, (uint)pItemInfo.expire_date, (int)pItemInfo.count, null);
            pPack.PutItem(pItemInfo.index, pItem);
        }

        // Captured before SetItemInfo so it reflects whether detail data was missing before this
        // packet; only equipment can qualify.
        bool showNewFlag = (!pItem.DetailDataReady && pItem.IsEquipment()) ? true : false;
        pItem.SetItemInfo(pItemInfo.content);
        // Compared before BindState is overwritten. The bind notice then fires only for
        // non-equipment items whose state actually changed, and it also closes the hover tip.
        bool isStateChanged = ((int)pItem.BindState != pItemInfo.state);
        pItem.BindState = (uint)pItemInfo.state;

        if (isStateChanged && !pItem.IsEquipment())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BIND_SUCCEED"), DlgTipMan.MessageType.ERROR);
            UEGlobal.GetUIMan().CloseDialog<DlgItemHover>();
            DlgInventory dlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.UpdateShow();
            }
        }
        // The new-item path runs only for equipment in IVTR_EQUIP_PACK that lacked detail data. It
        // sets the tag, refreshes both dialogs (the equipment dialog even when hidden), queues a
        // NEW_EQUIP quick action for the slot index and announces the item with its count.
        if (showNewFlag && ivtr_type == IVTR_TYPE.IVTR_EQUIP_PACK)
        {
            pItem.ShowNewTag = showNewFlag;

            DlgInventory dlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.UpdateShow();
            }
            DlgEquip dlgequip = UEGlobal.GetUIMan().GetDialog<DlgEquip>();
            if (dlgequip != null)
            {
                dlgequip.UpdateShow();
            }
            if(UEGlobal.GetQuickActionMan() !=null)
            {
				UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.NEW_EQUIP, (int)pItemInfo.index);
			}
            UEGlobal.NotifyGetItem(pItem, (int)pItemInfo.count);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Obtain_Item
    //-------------------------------------------------------------------
    public static int On_GSCmd_Obtain_Item(UEGSCmd gsCmd)
    {
        UEGSS2CObtainItem pObtainItem = (UEGSS2CObtainItem)gsCmd;

        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (packSet == null)
            return 2;
        // Uses the same pack-set entry point as pickup, but this packet's bind is numeric: 0
        // becomes false and any other value becomes true.
        packSet.OnMsgHstPickupItem(pObtainItem.tid, pObtainItem.expire_date,
            pObtainItem.bind == 0 ? false : true,
            pObtainItem.amount, pObtainItem.index, pObtainItem.slot_amount, (IVTR_TYPE)pObtainItem.where);

        DlgInventory dlg = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.UpdateShow();
        }

        // The reinforce dialog recounts its costs whenever it exists, whether visible or not.
        DlgEquipReinforce dlgReinforce = UEGlobal.GetUIMan().GetDialog<DlgEquipReinforce>();
        if (dlgReinforce != null)
        {
            dlgReinforce.RefreshCostNum();
        }

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Player_Equip_Detail
    //-------------------------------------------------------------------
    public static int On_GSCmd_Player_Equip_Detail(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerEquipDetail pPlayerEquipDetail = (UEGSS2CPlayerEquipDetail)gsCmd;
        // Builds a new item for each observed equipment slot i and stores it in _ivtrItems[i]; a
        // failed CreateItem stores null and clears that slot. When slot 0 holds an item, its Tid
        // sets Demoinfo.weaponId. isGetIvtr is set only if equip_length is at least 1.
        for (int i = 0; i < pPlayerEquipDetail.equip_length; i++)
        {
            UEIvtrItem pItem = UEIvtrItem.CreateItem(pPlayerEquipDetail.equipIteams[i].tid, (uint)pPlayerEquipDetail.equipIteams[i].expire_date, 1, null);
            if (pItem != null)
            {
                pItem.SetItemInfo(pPlayerEquipDetail.equipIteams[i].content);
                pItem.BindState = (uint)pPlayerEquipDetail.equipIteams[i].ProctypeState;
                // The hash is updated last, after the content and bind state have been applied.
                pItem.UpdateInfoMD5();

            }
            UEObserveMan.Get()._ivtrItems[i] = pItem;
            if (UEObserveMan.Get()._ivtrItems[0]!=null)
            {
                UEObserveMan.Get().Demoinfo.weaponId = UEObserveMan.Get()._ivtrItems[0].Tid;
            }
            UEObserveMan.Get().isGetIvtr = true;
        }
        // The observe dialog opens only when is_getAllInfo returns true; otherwise the items just
        // stay stored in UEObserveMan.
        if (UEObserveMan.Get().is_getAllInfo())
        {
            DlgObserveMain dlgObserveMain = UEGlobal.GetUIMan().OpenDialog<DlgObserveMain>(false);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Equip_Data
    //-------------------------------------------------------------------
    public static int On_GSCmd_Equip_Data(UEGSCmd gsCmd)
    {

        UEGSS2CEquipData pEquipData = (UEGSS2CEquipData)gsCmd;

        // A packet for a player that SeekOutElsePlayer cannot find is ignored but still reported
        // as success.
        UEElsePlayer pPlayer = UEGlobal.SeekOutElsePlayer(pEquipData.idPlayer);
        if (pPlayer != null)
        {
            uint nsuite = 0;
            uint nwea = 0;
            int tempWeaponId = (int)pEquipData.weaponID;
            uint[] tempWeaId = null;

            // weaponID is cast to int before the test, and only a positive result sends a
            // one-element weapon array with count 1. Zero, or a value above int.MaxValue that
            // casts negative, sends count 0 and a null array. The suite count is always 0.
            if (tempWeaponId > 0)
            {
                nwea = 1;
                tempWeaId = new uint[1];
                tempWeaId[0] = pEquipData.weaponID;
            }
            pPlayer.ChangeEquipments(true, pEquipData.effectLvl, pEquipData.crc, nwea, nsuite, tempWeaId);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Equip_Info_Changed
    //-------------------------------------------------------------------
    public static int On_GSCmd_Equip_Info_Changed(UEGSCmd gsCmd)
    {
        UEGSS2CEquipInfoChanged pMsg = (UEGSS2CEquipInfoChanged)gsCmd;

        // Handled the same way as equipment data above: a found player gets ChangeEquipments with
        // the same weapon-id rule, effect level and crc.
        UEElsePlayer pPlayer = UEGlobal.SeekOutElsePlayer(pMsg.idPlayer);
        if (pPlayer != null)
        {
            uint nsuite = 0;
            uint nwea = 0;
            int tempWeaponId = (int)pMsg.weaponID;
            uint[] tempWeaId = null;

            if (tempWeaponId > 0)
            {
                nwea = 1;
                tempWeaId = new uint[1];
                tempWeaId[0] = pMsg.weaponID;
            }
            pPlayer.ChangeEquipments(true, pMsg.effectLvl, pMsg.crc, nwea, nsuite, tempWeaId);
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Player_Change_Inventory_Size
    //-------------------------------------------------------------------
    public static int On_GSCmd_Player_Change_Inventory_Size(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerChangeInventorySize pChgIvtrSize = (UEGSS2CPlayerChangeInventorySize)gsCmd;
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        // A missing pack skips the resize, but the dialogs below still update and treat the size
        // as 0.
        UEInventory pPack = packSet != null ? packSet.GetPack((IVTR_TYPE)pChgIvtrSize.location) : null;
        if (pPack != null)
        {
            pPack.Resize(pChgIvtrSize.new_size);
        }
        DlgInventory dlginventory = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        if (dlginventory != null && dlginventory.IsShow())
        {
            dlginventory.RefreshItemNum();
        }

        DlgInventoryUnlock dlg = UEGlobal.GetUIMan().GetDialog<DlgInventoryUnlock>();
        if (dlg != null)
        {
            // The remaining expandable slots are max_pack_size minus the current size. For
            // example, max 200 with size 150 leaves 50, so the unlock dialog is re-initialised
            // with 50; at size 200 or more the max notice shows and the dialog closes.
            int curCount = pPack != null ? pPack.GetSize() : 0;
            SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
            if (config.max_pack_size - curCount > 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("PACK_EXTEND_BUY_SUCCES"), DlgTipMan.MessageType.ERROR);
                dlg.InitData(config.max_pack_size - curCount);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("PACK_EXTEND_BUY_SUCCES_MAX"), DlgTipMan.MessageType.ERROR);
                dlg.Close();
            }
        }

        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Player_Drop_Item
    //-------------------------------------------------------------------
    public static int On_GSCmd_Player_Drop_Item(UEGSCmd gsCmd)
    {
        UEGSS2CPlayerDropItem pDropItem = (UEGSS2CPlayerDropItem)gsCmd;

        // where is cast to IVTR_TYPE to pick the host pack, and count items are removed at index.
        UEInventory pack = UEGlobal.GetHostPack((IVTR_TYPE)pDropItem.where);
        if (pack != null)
        {
            pack.RemoveItem(pDropItem.index, pDropItem.count);
            // 2: SYS_EVENT_TYPE.BUY_ITEM 购买发送
            // 4: SYS_EVENT_TYPE.GIVE_ITEM 玩家赠送
            if (pDropItem.drop_type == 4)
            {
                // The giver's name is looked up from drop_param; only a non-empty name produces
                // the chat message about the removed items.
                string name = UEGlobal.GetPlayerName(pDropItem.drop_param, true);
                if (!string.IsNullOrEmpty(name))
                {
                    pack.ShowRemoveItemChatMesseage(name, pDropItem.index, pDropItem.count);
                }
            }
        }

        DlgInventory dlginventory = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        if (dlginventory != null && dlginventory.IsShow())
        {
            dlginventory.RefreshItemNum();
        }
        DlgEquip dlgeqip = UEGlobal.GetUIMan().GetDialog<DlgEquip>();
        if (dlgeqip != null && dlgeqip.IsShow())
        {
            dlgeqip.UpdateShow();
        }
        // Servant dialogs update whenever they exist, visible or not, unlike the inventory and
        // equipment dialogs above.
        DlgServantInfo dlgservant = UEGlobal.GetUIMan().GetDialog<DlgServantInfo>();
        if (dlgservant != null)
        {
            dlgservant.UpdateView(true);
        }
        DlgServantExpStone dlgExpStone = UEGlobal.GetUIMan().GetDialog<DlgServantExpStone>();
        if (dlgExpStone != null)
        {
            dlgExpStone.UpdateView();
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GsCmd_Compose_Equip_result
    //-------------------------------------------------------------------
    public static int On_GsCmd_Compose_Equip_result(UEGSCmd gsCmd)
    {
        UEGSS2CEquipCompose CEquipCom = (UEGSS2CEquipCompose)gsCmd;

        if (CEquipCom.result == 0)  //compose 成功
        {
            DlgEquipCompose dlgeqipcom = UEGlobal.GetUIMan().GetDialog<DlgEquipCompose>();

            // The composed template id reaches the dialog only when it is visible; otherwise a
            // success passes silently.
            if (dlgeqipcom != null && dlgeqipcom.IsShow())
                dlgeqipcom.ComposeResult(CEquipCom.equip_tid);
        }
        else
        {
            // A non-zero result is cast to GS_ERROR to look up a message; a null or empty message
            // shows no notice.
            string message = UEGlobal.GetGSErrorMsg((LANRAREL.GS_ERROR)CEquipCom.result);
            if (message != null && message != string.Empty)
            {
                UEGlobal.ShowNotify(message, DlgTipMan.MessageType.ERROR);
            }
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // On_GSCmd_Decompose_Equip_result
    //-------------------------------------------------------------------
    public static int On_GSCmd_Decompose_Equip_result(UEGSCmd gsCmd)
    {
        UEGSS2CEquipDecompose Decom = (UEGSS2CEquipDecompose)gsCmd;

        if (Decom.result == 0)  //Decompose 成功
        {
            DlgEquipDecompose dlg = UEGlobal.GetUIMan().GetDialog<DlgEquipDecompose>();
            // Decomposition products reach the dialog only while it is visible.
            if (dlg != null && dlg.IsShow())
                dlg.DeComposeResult(Decom.products);
        }
        else
        {
            // Failure handling matches compose: the error text is shown only when the lookup
            // returns a non-empty string.
            string message = UEGlobal.GetGSErrorMsg((LANRAREL.GS_ERROR)Decom.result);
            if (message != null && message != string.Empty)
            {
                UEGlobal.ShowNotify(message, DlgTipMan.MessageType.ERROR);
            }
        }
        return PacketProcessFactory.ERROR_SUCCESS;
    }

    //-------------------------------------------------------------------
    // RegistGSCmdIvtr
    //-------------------------------------------------------------------
    public static void RegistGSCmdIvtr(UEGSCmdHandler handler)
    {
        // A null handler leaves every command here unregistered.
        if (handler == null)
            return;

        // Binds each handler to its numeric command id; a handler missing from this list is never
        // reached through this class.
        handler.RegisterCmdHandler(21, On_GSCmd_PLAYER_EQUIPMENT_HIDE);
        handler.RegisterCmdHandler(79, On_GSCmd_PICKUP_ITEM);
        handler.RegisterCmdHandler(75, On_GSCmd_Self_Inventory_Data);
        handler.RegisterCmdHandler(76, On_GSCmd_Self_Inventory_Detail_Data);
        handler.RegisterCmdHandler(71, On_GSCmd_Swap_Item);
        handler.RegisterCmdHandler(70, On_GSCmd_Move_Item);
        handler.RegisterCmdHandler(86, On_GSCmd_Unlock_Inventory_Slot);
        handler.RegisterCmdHandler(72, On_GSCmd_Move_Multi_Item);
        handler.RegisterCmdHandler(74, On_GSCmd_Sort_Inventory);
        handler.RegisterCmdHandler(73, On_GSCmd_Self_Item_Info);
        handler.RegisterCmdHandler(77, On_GSCmd_Obtain_Item);
        handler.RegisterCmdHandler(87, On_GSCmd_Player_Equip_Detail);
        handler.RegisterCmdHandler(88, On_GSCmd_Equip_Data);
        handler.RegisterCmdHandler(89, On_GSCmd_Equip_Info_Changed);
        handler.RegisterCmdHandler(90, On_GSCmd_Player_Change_Inventory_Size);
        handler.RegisterCmdHandler(85, On_GSCmd_Player_Drop_Item);

        handler.RegisterCmdHandler(147, On_GsCmd_Compose_Equip_result);
        handler.RegisterCmdHandler(148, On_GSCmd_Decompose_Equip_result);
    }

}
