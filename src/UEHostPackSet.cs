/*
 * Tracks the local player's inventories: three UENormalPack bags (equipment, normal, minion) plus
 * equipment and temporary UEInventory slots, all created once in the constructor and reached by
 * pack type through GetPack. Lookups, counts and room checks read these packs directly. Arranging
 * first tries to merge partial stacks and falls back to sorting, and both paths send move commands
 * through UEC2SCmd instead of changing slots locally. Pickup messages from the server are merged
 * into the matching pack, checked against the server's reported slot and amount, and then fan out
 * to notifications, shortcuts, help events and open dialogs.
 */
using System.Collections.Generic;
using BelraVex;
using UnityEngine;

public class UEHostPackSet
{
    /// <summary>
    /// Slots per displayed pack line; LockPackLine multiplies a line count by this to get the
    /// number of slot indices to lock.
    /// </summary>
    public const int PACK_LINE_LEN = 6;

    /// <summary>
    /// Upper bound, as an integer enum value, for the pack-type loops in FindItem and GetItemNum.
    /// </summary>
    private const int PACK_TYPE_NUM = 5;

    public UEHostPackSet()
    {
        EquipPack = new UENormalPack();
        NormalPack = new UENormalPack();
        MinionPack = new UENormalPack();

        Equipment = new UEInventory();
        TempPack = new UEInventory();

        PackLockState = new List<int>();
    }

    public UENormalPack EquipPack { get; private set; }
    public UENormalPack NormalPack { get; private set; }
    public UENormalPack MinionPack { get; private set; }

    public UEInventory Equipment { get; private set; }
    public UEInventory TempPack { get; private set; }

    /// <summary>
    /// Locked slot indices, shared by all pack types: LockPackLine adds or removes indices here
    /// whatever pack type it is given.
    /// </summary>
    public List<int> PackLockState { get; private set; }

    /// <summary>
    /// Must follow construction before the packs are used: the three bags get 0 as their first Init
    /// argument, while Equipment and TempPack get 10 and 4.
    /// </summary>
    public bool Init()
    {
        EquipPack.Init(0, IVTR_TYPE.IVTR_EQUIP_PACK);
        NormalPack.Init(0, IVTR_TYPE.IVTR_NORMAL_PACK);
        MinionPack.Init(0, IVTR_TYPE.IVTR_MINION_PACK);

        Equipment.Init(10, IVTR_TYPE.IVTR_EQUIPMENT);
        TempPack.Init(4, IVTR_TYPE.IVTR_TEMPPACK);

        return true;
    }

    /// <summary>
    /// Drops every pack reference, so GetPack then returns null and the methods that go through
    /// GetPack return early; the private setters mean nothing here recreates the packs.
    /// </summary>
    public void Release()
    {
        EquipPack = null;
        NormalPack = null;
        MinionPack = null;

        Equipment = null;
        TempPack = null;
    }

    /// <summary>
    /// Maps each pack type to its field (the three UENormalPack bags are returned as their
    /// UEInventory base); any other type, including IVTR_INVALID, yields null, which every caller
    /// checks for.
    /// </summary>
    public UEInventory GetPack(IVTR_TYPE packType)
    {
        UEInventory _pack = null;
        switch (packType)
        {
            case IVTR_TYPE.IVTR_EQUIP_PACK:
                _pack = EquipPack;
                break;
            case IVTR_TYPE.IVTR_NORMAL_PACK:
                _pack = NormalPack;
                break;
            case IVTR_TYPE.IVTR_MINION_PACK:
                _pack = MinionPack;
                break;
            case IVTR_TYPE.IVTR_EQUIPMENT:
                _pack = Equipment;
                break;
            case IVTR_TYPE.IVTR_TEMPPACK:
                _pack = TempPack;
                break;
            default:
                _pack = null;
                break;
        }

        return _pack;
    }

    /// <summary>
    /// Does nothing when the pack type is unknown or the slot is empty; otherwise the item itself
    /// asks the server for its detail data.
    /// </summary>
    public void RetrieveDetailFromServ(IVTR_TYPE packType, int slot)
    {
        UEInventory pack = GetPack(packType);
        if (null == pack) return;

        UEIvtrItem item = pack.GetItem(slot);
        if (null != item) item.GetDetailDataFromSev(packType, slot);
    }

    /// <summary>
    /// Walks pack types by enum value from IVTR_NORMAL_PACK up to below PACK_TYPE_NUM, skips types
    /// GetPack does not map, and stops at the first pack whose FindItem gives an index of 0 or
    /// more. A tid of 0 returns false at once with the outputs left at IVTR_INVALID and 0.
    /// </summary>
    public bool FindItem(uint tid, out IVTR_TYPE packType, out int slot)
    {
        packType = IVTR_TYPE.IVTR_INVALID;
        slot = 0;
        if (tid == 0) return false;
        for (IVTR_TYPE i = IVTR_TYPE.IVTR_NORMAL_PACK; (int)i < PACK_TYPE_NUM; ++i)
        {
            UEInventory pack = GetPack(i);
            if (null == pack) continue;

            int index = pack.FindItem(tid);
            if (index >= 0)
            {
                packType = i;
                slot = index;
                return true;
            }
        }

        return false;
    }

    public bool FindItem(uint tid)
    {
        IVTR_TYPE packType;
        int slot;

        return FindItem(tid, out packType, out slot);
    }

    /// <summary>
    /// Returns the total held in the first pack that contains tid, not a sum over all packs.
    /// Example: 3 in NormalPack and 2 in TempPack gives 3 if NormalPack is visited first. Setting
    /// includeEquipment to false skips only the IVTR_EQUIPMENT pack.
    /// </summary>
    public int GetItemNum(uint tid, bool includeEquipment = true)
    {
        if (tid == 0) return 0;

        for (IVTR_TYPE i = IVTR_TYPE.IVTR_NORMAL_PACK; (int)i < PACK_TYPE_NUM; ++i)
        {
            if (!includeEquipment && IVTR_TYPE.IVTR_EQUIPMENT == i) continue;
            
            UEInventory pack = GetPack(i);
            if (null == pack) continue;

            int index = pack.FindItem(tid);
            if (index >= 0)
                return pack.GetItemTotalNum(tid);
        }

        return 0;
    }

    /// <summary>
    /// Combines FindItem and GetPack, so it returns the item in the first pack and slot where the
    /// template id is found, or null.
    /// </summary>
    public UEIvtrItem GetItem(uint tid)
    {
        IVTR_TYPE packtype;
        int slot;
        bool bFind = FindItem(tid, out packtype, out slot);
        if (bFind)
        {
            UEInventory pack = GetPack(packtype);
            if (null != pack)
            {
                return pack.GetItem(slot);
            }
        }
        return null;
    }

    /// <summary>
    /// The UpdateNotify call after freezing lets listeners refresh; MergeInventory calls this for
    /// every slot before it sends its move command.
    /// </summary>
    public bool FreezeItem(IVTR_TYPE packType, int index, bool isFreeze)
    {
        UEInventory pack = GetPack(packType);
        if (null == pack) return false;

        UEIvtrItem item = pack.GetItem(index);
        if (null == item) return false;

        item.Freeze(isFreeze);
        pack.UpdateNotify(false, -1);
        return true;
    }

    public UEIvtrItem GetItem(IVTR_TYPE packType, int index)
    {
        UEInventory pack = GetPack(packType);
        if (null == pack) return null;

        UEIvtrItem item = pack.GetItem(index);
        if (null == item) return null;

        return item;
    }

    /// <summary>
    /// Only EquipPack's CanAddItem decides the result.
    /// </summary>
    public bool CanTakeItem(int idItem, int amount) // amount表示要塞入的量
    {
        bool bRet = false;
        if (EquipPack.CanAddItem(idItem, amount))
            bRet = true;
        return bRet;
    }

    /// <summary>
    /// Sums the count held in EquipPack, Equipment and TempPack and returns true only while that
    /// sum is below amount. Example: 2 held and amount 3 gives true, and 3 held gives false. An
    /// amount of 0 or less returns true without counting.
    /// </summary>
    public bool CanTakeMaxHoldItem(uint idItem, int amount)
    {
        if (amount <= 0) return true;
        
        int heldCount = EquipPack.GetItemTotalNum(idItem);
        heldCount += Equipment.GetItemTotalNum(idItem);
        heldCount += TempPack.GetItemTotalNum(idItem);
        return heldCount < amount;
    }

    /// <summary>
    /// Empty or unknown packs and a running cooldown stop the call. A false from MergeInventory,
    /// meaning nothing to merge or a frozen item found, falls through to SortInventory, so a sort
    /// only happens when no merge command was sent.
    /// </summary>
    public bool ArrangeInventory(IVTR_TYPE packType)
    {
        UEInventory pack = GetPack(packType);
        if (null == pack || pack.GetSize() <= 0) return false;

        // 整理CD检测
        if (IsArrangeCoolingdown())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARRANGE_PACK_COOLDOWN"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (!MergeInventory(packType))
            return SortInventory(packType);
        return true;
    }

    /// <summary>
    /// Returns false when there is no cooldown manager. Otherwise it is busy while either cooldown
    /// entry 10 or 11 is missing or still has time left.
    /// </summary>
    public bool IsArrangeCoolingdown()
    {
        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (null == coolTimeMan) return false;

        UEHostCoolTime.CoolTime ct = coolTimeMan.GetCoolTime(10);
        if (null == ct || ct.CurTime > 0)
            return true;
        ct = coolTimeMan.GetCoolTime(11);
        if (null == ct || ct.CurTime > 0)
            return true;
        return false;
    }

    // 排序背包
    public bool SortInventory(IVTR_TYPE packType)
    {
        UEInventory pack = GetPack(packType);
        if (null == pack || pack.GetSize() <= 0) return false;

        // 整理物品出来
        List<IvtrItemWrapper> itemsOrigin = new List<IvtrItemWrapper>();
        List<IvtrItemWrapper> itemsToSort = new List<IvtrItemWrapper>();
        for (int i = 0; i < pack.GetLastItemSlot() + 1; i++)
        {
            UEIvtrItem item = pack.GetItem(i);
            IvtrItemWrapper iw = new IvtrItemWrapper(item, i);
            itemsOrigin.Add(iw);
            itemsToSort.Add(iw);
        }

        // 排序
        itemsToSort.Sort(IvtrItemWrapper.Compare);

        // 生成命令
        List<UEC2SCmd.SortIvtrInfo> sortInfos = new List<UEC2SCmd.SortIvtrInfo>();
        for (int i = 0; i < itemsToSort.Count; i++)
        {
            IvtrItemWrapper item = itemsToSort[i];
            int slotTarget = i;
            int slotOrigin = item.slotOri;
            if (slotOrigin == slotTarget) continue;
            if (null == item.item) break;               // 因为排序过排在最前面
            UEC2SCmd.SortIvtrInfo sii = new UEC2SCmd.SortIvtrInfo();
            // Slot indices are narrowed to ushort for the command.
            sii.src_index = (ushort)slotOrigin;
            sii.dst_index = (ushort)slotTarget;
            sortInfos.Add(sii);
        }

        // 生成发送命令
        UEC2SCmd.CmdSortInventory(packType, sortInfos);
        return true;
    }

    // 整理背包
    public bool MergeInventory(IVTR_TYPE packType)
    {
        UEInventory pack = GetPack(packType);
        if (null == pack || pack.GetSize() <= 0) return false;

        // 记录一份数据
        List<int> packCountRecorder = new List<int>();
        List<UEC2SCmd.MoveItemInfo> mergeInfos = new List<UEC2SCmd.MoveItemInfo>();
        for (int i = 0; i < pack.GetSize(); i++)
        {
            UEIvtrItem item = pack.GetItem(i);
            if (null != item)
                packCountRecorder.Add(item.Count);
            else
                packCountRecorder.Add(0);
        }

        int srcSlot = 0, tgtSlot = 0;

        for (int i = 0; i < pack.GetSize(); i++)
        {
            UEIvtrItem item = pack.GetItem(i);
            if (null != item)
            {
                if (item.Frozen)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_ARRANGE"), DlgTipMan.MessageType.ERROR, false);
                    return false;
                }
                int tgtCnt = packCountRecorder[i];
                int pileLimit = item.PileLimit;
                // Items that cannot stack (limit 1 or less) or stacks already full are never used
                // as a target.
                if (pileLimit <= 1 || tgtCnt >= pileLimit) continue;
                
                tgtSlot = i;

                // Scans later slots for mergeable stacks that still have a simulated count,
                // pulling each into the current target.
                for (int j = i + 1; j < pack.GetSize(); j++)
                {
                    UEIvtrItem item2 = pack.GetItem(j);

                    if (null != item2 && item2.Frozen)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_ARRANGE"), DlgTipMan.MessageType.ERROR, false);
                        return false;
                    }

                    if (null != item2 && packCountRecorder[j] > 0 && item2.IsMergeable(item))
                    {
                        int srcCnt = packCountRecorder[j];
                        // Moves only what fits: with limit 10, target 7 and source 6, the move is
                        // 3; with target 3 and source 4, the whole 4 moves.
                        int cd = srcCnt + tgtCnt > pileLimit ? pileLimit - tgtCnt : srcCnt;
                        
                        srcSlot = j;
                        UEC2SCmd.MoveItemInfo mii = new UEC2SCmd.MoveItemInfo();
                        // Indices are narrowed to byte and the amount to ushort for the move
                        // command.
                        mii.src_index = (byte)srcSlot;
                        mii.dst_index = (byte)tgtSlot;
                        mii.amount = (ushort) cd;
                        mergeInfos.Add(mii);

                        // Overflow case, continuing the 7 plus 6 example: the target is recorded
                        // as 10, the source keeps 3, and that source slot with 3 becomes the new
                        // target for the rest of the scan.
                        if (tgtCnt + srcCnt > pileLimit)
                        {
                            // remaind
                            srcCnt = tgtCnt + srcCnt - pileLimit;
                            packCountRecorder[tgtSlot] = pileLimit;
                            packCountRecorder[srcSlot] = srcCnt;

                            tgtCnt = srcCnt;
                            tgtSlot = j;

                            continue;
                        }
                        else
                        {
                            // 合并
                            tgtCnt += srcCnt;
                            packCountRecorder[srcSlot] = 0;
                            packCountRecorder[tgtSlot] = tgtCnt;
                            // A filled target ends the inner scan, and the outer loop moves on to
                            // the next slot.
                            if (tgtCnt >= pileLimit) break;
                        }
                    }
                }
            }
        }

        // 在冻结状态下尝试去移动，通过
        if (mergeInfos.Count > 0)
        {
            for (int i = 0; i < pack.GetSize(); i++)
                FreezeItem(packType, i, true);

            UEC2SCmd.CmdMoveMultiItem(packType, mergeInfos.Count, mergeInfos);
            return true;
        }

        return false;
    }

    public bool LockPackLine(IVTR_TYPE packType, int line, bool isLock = true)
    {
        if (line <= 0) return false;
        UEInventory pack = GetPack(packType);
        if (null == pack) return false;

        int slotnum = line * PACK_LINE_LEN;

        for (int i = 0; i < slotnum; i++)
        {
            if (isLock)
                PackLockState.Add(i);
            else
                PackLockState.Remove(i);
        }
        return true;
    }

    public void ClearPackLockLine()
    {
        PackLockState.Clear();
    }

    /// <summary>
    /// Same-type calls return false. Both slots are overwritten with each other's item locally, an
    /// empty slot included, and each pack sends an update notification afterwards.
    /// </summary>
    public bool SwapItemBetweenPack(IVTR_TYPE packType1, IVTR_TYPE packType2, int index1, int index2)
    {
        if (packType1 == packType2) return false;

        UEInventory pack1 = GetPack(packType1);
        UEInventory pack2 = GetPack(packType2);

        UEIvtrItem item1 = pack1.GetItem(index1);
        UEIvtrItem item2 = pack2.GetItem(index2);

        pack1.SetItem(index1, item2, true);
        pack2.SetItem(index2, item1, true);

        pack1.UpdateNotify(true, -1);
        pack2.UpdateNotify(true, -1);
        return true;
    }

    /// <summary>
    /// Each bag is checked only when its size is above 0, in the order normal, equip, minion, and
    /// the first shortfall returns false, showing its notice only when notify is true. With the
    /// default requests of 0 every check passes.
    /// </summary>
    public bool CheckPackRoom(int normalreq = 0, int equipreq = 0, int servantreq = 0, bool notify = false)
    {
        if (NormalPack.GetSize() > 0 && NormalPack.GetEmptySlotNum() < normalreq)
        {
            if (notify)
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_NORMAL_PACK_SLOT"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (EquipPack.GetSize() > 0 && EquipPack.GetEmptySlotNum() < equipreq)
        {
            if (notify)
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_EQUIP_PACK_SLOT"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (MinionPack.GetSize() > 0 && MinionPack.GetEmptySlotNum() < servantreq)
        {
            if (notify)
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_SERVANT_SERVANT_SLOT"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Handles the server's pickup report. The item is merged locally, and the count taken before
    /// that merge decides whether the new tag is shown.
    /// </summary>
    public void OnMsgHstPickupItem(uint idItem, uint expireDate, bool bind, int amount, int slot, int slotAmount, IVTR_TYPE packType)
    {
        UEInventory pack = GetPack(packType);
        if (null == pack) return;

        int nItemNum = pack.GetItemTotalNum(idItem);
        bool bFirstTimeGet = (0 == nItemNum);
        int tmpLastSlot = -1, tmpSlotNum = -1;
        // A failed local merge is accepted only if the slot and slot amount it reports match the
        // server's; otherwise the gain is still announced (except for equipment), both views are
        // logged, the whole pack is requested again, and the rest is skipped.
        if (!pack.MergeItem(idItem, expireDate, bind, amount, ref tmpLastSlot, ref tmpSlotNum))
        {
            if (tmpLastSlot != slot || tmpSlotNum != slotAmount)
            {
                UEIvtrItem item = UEIvtrItem.CreateItem(idItem, expireDate, amount);
                if (!item.IsEquipment())
                    UEGlobal.NotifyGetItem(item, amount);
                UELogMan.LogError("xiao na server erro: tid=" + idItem + " amount =" + amount + " slot =" + slot + " slotAmount=" + slotAmount);
                UELogMan.LogError("xiao na clinet erro: tid=" + idItem + " amount =" + amount + " tmpLastSlot =" + tmpLastSlot + " tmpSlotNum=" + tmpSlotNum);
                UEC2SCmd.CmdGetInventoryData((int)packType);
                UELogMan.LogError(packType.ToString() + " package data is not synchronized with server, get package data again");
                return;
            }
        }

        // 为方便起见，无使用的物品啥的，随便捡一个出来，然后显示即可
        UEIvtrItem itemRead = pack.GetItem(slot);
        if (null == itemRead)
        {
            UELogMan.LogError("Cannot find item at " + packType.ToString() + ":" + slot.ToString() + " after pickup");
            return;
        }

        if (!itemRead.IsEquipment())
        {
            itemRead.ShowNewTag = bFirstTimeGet;
            UEGlobal.NotifyGetItem(itemRead, amount);
        }

        UEShortcutMan.Get().UpdateZeroItemSC(idItem, 1, slot);

        // 触发新手任务
        if (UEGlobal.GetHelpMan() != null)
            UEGlobal.GetHelpMan().OnHelpEvent(3, (int)idItem, -1);

        // Class-specific follow-up: servant stones may queue activation actions and refresh the
        // servant dialog, equip items request item info and refresh skin detail, and minion
        // materials refresh the mount and exp stone dialogs.
        switch (itemRead.ClassID)
        {
            case IVTR_ITEMCLASS.ICID_LOTTERY: // 翻牌机道具
                UEIvtrLottery pItem = (UEIvtrLottery)itemRead;
                break;
            case IVTR_ITEMCLASS.ICID_SERVANTSTONE: // 侍魂石

                if (UEServantUitl.CheckCanActiveServant())
                {
                    var servants = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetCanActiveServants() : null;
                    if (servants != null && servants.Count > 0)
                    {
                        for (int i = 0; i < servants.Count; i++)
                        {
                            if (UEGlobal.GetQuickActionMan() != null)
                                UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.ACTIVE_SERVANT, servants[i]);
                        }
                    }
                }
                DlgServantInfo dlgServantInfo = UEGlobal.GetUIMan().GetDialog<DlgServantInfo>();
                if (dlgServantInfo != null)
                    dlgServantInfo.UpdateView(true);

                break;
            case IVTR_ITEMCLASS.ICID_EQUIP: // 铠武皮肤
                UEC2SCmd.CmdGetItemInfo(packType, slot);

                DlgSkinDetail dlgSkinDetail = UEGlobal.GetUIMan().GetDialog<DlgSkinDetail>();
                if (dlgSkinDetail != null)
                    dlgSkinDetail.Refresh();
                break;
            case IVTR_ITEMCLASS.ICID_MINIONMATERIAL: //petComponent
                DlgMount dlgMount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
                if (dlgMount != null && dlgMount.IsShow())
                    dlgMount.RefreshItemNum();
                DlgServantExpStone dlgExpStone = UEGlobal.GetUIMan().GetDialog<DlgServantExpStone>();
                if (dlgExpStone != null)
                    dlgExpStone.UpdateView();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Logs and returns IVTR_INVALID when the data manager has no type for tid in the essence id
    /// space; otherwise the data type decides the pack.
    /// </summary>
    public IVTR_TYPE GetPackType(uint tid)
    {
        DATA_TYPE dt = UEGlobal.GetDataMan().GetDataType(tid, ID_SPACE.ID_SPACE_ESSENCE);
        if (DATA_TYPE.DT_INVALID == dt)
        {
            UELogMan.LogError("UEGlobal.GetDataMn().GetDataType Error, tid == " + tid);
            return IVTR_TYPE.IVTR_INVALID;
        }

        return GetPackType(dt);
    }

    /// <summary>
    /// Three equipment-related data types map to the equip pack and servant stones map to the
    /// minion pack; every other type, invalid included, falls back to the normal pack.
    /// </summary>
    public IVTR_TYPE GetPackType(DATA_TYPE dt)
    {
        IVTR_TYPE packType = IVTR_TYPE.IVTR_INVALID;
        switch (dt)
        {
            case DATA_TYPE.DT_EQUIP_MATERIAL_ESSENCE:
            case DATA_TYPE.DT_EQUIPMENT_ESSENCE:
            case DATA_TYPE.DT_ENHANCE_ITEM_ESSENCE:
                packType = IVTR_TYPE.IVTR_EQUIP_PACK;
                break;
            case DATA_TYPE.DT_SERVANT_STONE_ESSENCE:
                packType = IVTR_TYPE.IVTR_MINION_PACK;
                break;
            default:
                packType = IVTR_TYPE.IVTR_NORMAL_PACK;
                break;
        }

        return packType;
    }

    /// <summary>
    /// Pairs a slot's item, possibly null, with the index it held before sorting, so SortInventory
    /// can emit moves from the original slot.
    /// </summary>
    public class IvtrItemWrapper
    {
        public UEIvtrItem item;
        public int slotOri;
        public IvtrItemWrapper(UEIvtrItem item, int slotOri)
        {
            this.item = item;
            this.slotOri = slotOri;
        }
        // 比较的规则是，空的排后面去，然后按Tid从小到大排序
        public static int Compare(IvtrItemWrapper a, IvtrItemWrapper b)
        {
            if (null == b.item || null == a.item)
            {
                if (null == b.item && null == a.item)
                {
                    return 0;
                }
                return null == a.item ? 1 : -1;
            }

            // The uint difference is cast to int to get the sign of the comparison.
            return (int)(a.item.Tid - b.item.Tid);
        }
    }
}
