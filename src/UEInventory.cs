/*
 * Holds a fixed-capacity array of item slots for one inventory type, where a null slot means
 * empty. The array is sized through Init or Resize, then filled slot by slot (PutItem, SetItem,
 * merges, moves) or in bulk from a byte buffer through ResetItems or ResetWithDetailData, both of
 * which clear every slot first. Most mutating methods end by refreshing the open inventory,
 * equipment and gem dialogs through UpdateNotify and the bag-dependent dialogs through
 * InventoryItemChange. Swaps and moves also report each item's new slot to the shortcut manager,
 * so shortcuts follow their items. Query methods scan upward from slot 0, so "first" means the
 * lowest slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using BelraVex;

/// <summary>
/// inventory
/// </summary>
public class UEInventory
{
    #region property
    /// <summary>
    /// Which inventory this is; it is stamped into every move record sent to the shortcut manager
    /// and decides which dialogs UpdateNotify and InventoryItemChange refresh.
    /// </summary>
    protected IVTR_TYPE mIvtrType = IVTR_TYPE.IVTR_INVALID;
    /// <summary>
    /// One entry per slot, with null for an empty slot; the array length is the capacity and is
    /// only ever grown by Resize.
    /// </summary>
    protected UEIvtrItem[] mItems = new UEIvtrItem[0];
    /// <summary>
    /// Set only after ResetItems or ResetWithDetailData has parsed its whole buffer; nothing here
    /// clears it again.
    /// </summary>
    protected bool mIsReady = false;
    #endregion
    #region function
    public UEInventory()
    {
    }

    /// <summary>
    /// Always returns true; the size goes through Resize, so calling Init on an already larger
    /// inventory keeps its current capacity.
    /// </summary>
    public virtual bool Init(int size, [Optional, DefaultParameterValue(IVTR_TYPE.IVTR_INVALID)] IVTR_TYPE ivtrType)
    {
        mIvtrType = ivtrType;
        Resize(size);
        return true;
    }

    /// <summary>
    /// Empties every slot but keeps the capacity and sends no dialog refresh, unlike
    /// RemoveAllItems.
    /// </summary>
    public virtual void Release()
    {
        for (int i = 0; i < mItems.Length; ++i)
        {
            mItems[i] = null;
        }
    }

    public virtual void RemoveAllItems()
    {
        for (int i = 0; i < mItems.Length; ++i)
        {
            if (mItems[i] != null)
            {
                mItems[i] = null;
            }
        }

        UpdateNotify(true);
        InventoryItemChange();
    }

    /// <summary>
    /// only if size changed,move the iventory or read data lose
    /// </summary>
    /// <param name="newSize"></param>
    public virtual void Resize(int newSize)
    {
        // Resize only grows: a request from 30 slots down to 20 returns with nothing changed,
        // while 20 to 30 copies slots 0–19 and leaves 20–29 empty. An equal size still reallocates
        // the array and refreshes the dialogs.
        int oldSize = mItems != null ? mItems.Length : 0;
        if (oldSize > newSize)
        {
            return;
        }

        UEIvtrItem[] items = new UEIvtrItem[newSize];

        for (int i = 0; i < oldSize; ++i)
        {
            items[i] = mItems[i];
        }

        for (int i = oldSize; i < newSize; ++i)
        {
            items[i] = null;
        }

        mItems = items;

        UpdateNotify(true);
        InventoryItemChange();
    }

    /// <summary>
    /// Each occupied slot's Tick runs in slot order on every call.
    /// </summary>
    public virtual void DoTick()
    {
        UEIvtrItem _item = null;

        for (int i = 0; i < GetSize(); ++i)
        {
            _item = GetItem(i);
            if (_item != null)
            {
                _item.Tick();
            }
        }
    }

    #region access function
    public IVTR_TYPE GetIvtrType()
    {
        return mIvtrType;
    }

    /// <summary>
    /// Returns the previous occupant, which is also null for an empty slot or an out-of-range
    /// index, so callers cannot tell those cases apart.
    /// </summary>
    public UEIvtrItem PutItem(int slot, UEIvtrItem item)
    {
        if (slot < 0 || slot >= mItems.Length)
        {
            return null;
        }

        UEIvtrItem oldItem = mItems[slot];

        mItems[slot] = item;

        UpdateNotify(true, slot);
        InventoryItemChange();

        return oldItem;
    }

    /// <summary>
    /// With isRemove the slot is emptied silently; no dialog refresh is sent, so the caller must
    /// notify if the UI needs it.
    /// </summary>
    public UEIvtrItem GetItem(int slot, bool isRemove = false)
    {
        if (slot < 0 || slot >= mItems.Length)
        {
            return null;
        }
        UEIvtrItem item = mItems[slot];

        if (isRemove)
            mItems[slot] = null;

        return item;
    }

    /// <summary>
    /// isUpdate only controls the dialog refresh; InventoryItemChange runs either way. The bulk
    /// reset methods pass false so the dialogs refresh once at the end instead of once per slot.
    /// </summary>
    public void SetItem(int slot, UEIvtrItem item, bool isUpdate = true)
    {
        if (slot < 0 || slot >= mItems.Length)
        {
            return;
        }

        //destroy old icon
        if (mItems[slot] != null)
        {
            mItems[slot] = null;
        }

        mItems[slot] = item;

        if (isUpdate)
        {
            UpdateNotify(true, slot);
        }

        InventoryItemChange();
    }

    //return false if item not merged
    public bool MergeItem(uint tid, uint expireDate, bool isBind, int amount, ref int lastSlot, ref int slotAmount)
    {
        // First empty slot seen during the scan. It is used for any remainder even if it lies
        // before the stacks that absorbed part of the amount.
        int firstEmpty = -1;

        for (int slot = 0; slot < mItems.Length; ++slot)
        {
            UEIvtrItem item = mItems[slot];
            if (item != null)
            {
                // Each existing stack reports how much it absorbed. Example: amount 30, slot 0
                // takes 10, slot 1 is empty, slot 2 takes 5; the 15 left go as a new item into
                // slot 1, giving lastSlot 1 and slotAmount 15.
                int delta = item.MergeItem(tid, expireDate, isBind, amount);
                amount -= delta;
                if (amount == 0)
                {
                    // When the whole amount fits into existing stacks, lastSlot is the stack that
                    // took the last part and slotAmount is that stack's new total, not the amount
                    // added.
                    lastSlot = slot;
                    slotAmount = item.Count;
                    UpdateNotify(true);
                    InventoryItemChange();

                    return true;
                }
            }
            else
            {
                if (firstEmpty < 0)
                {
                    firstEmpty = slot;
                }
            }
        }

        // no empty
        if (firstEmpty < 0 || amount == 0)
        {
            return false;
        }

        UEIvtrItem newItem = UEIvtrItem.CreateItem(tid, expireDate, amount, null);
        if (newItem == null)
        {
            return false;
        }

        newItem.SetBind(isBind);
        newItem.InitNewItemState();

        mItems[firstEmpty] = newItem;
        lastSlot = firstEmpty;
        slotAmount = amount;

        UpdateNotify(true);
        InventoryItemChange();

        return true;
    }

    /// <summary>
    /// Merges into one given slot: an empty slot receives a new item holding the full amount, and
    /// an occupied slot takes whatever its stack accepts. Returns true when anything was added.
    /// </summary>
    public bool MergeItem(uint tid, uint expireDate, bool isBind, int amount, int slot)
    {
        int delta = 0;

        UEIvtrItem item = mItems[slot];
        if (item == null)
        {
            UEIvtrItem newItem = UEIvtrItem.CreateItem(tid, expireDate, amount, null);
            newItem.SetBind(isBind);
            mItems[slot] = newItem;
            delta = amount;
        }
        else
        {
            delta = item.MergeItem(tid, expireDate, isBind, amount);
        }

        if (delta > 0)
        {
            UpdateNotify(true);
        }

        InventoryItemChange();

        return (delta > 0);
    }

    /// <summary>
    /// Swaps the two slots, even when one or both are empty, then reports each occupied slot's
    /// origin to the shortcut manager. The same slot twice moves nothing but can still refresh the
    /// dialogs.
    /// </summary>
    public void SwapItem(int slot1, int slot2, bool updateNotify = true)
    {
        if (slot1 < 0 || slot1 >= mItems.Length || slot2 < 0 || slot2 >= mItems.Length)
        {
            return;
        }

        if (slot1 != slot2)
        {
            UEIvtrItem temp = mItems[slot1];
            mItems[slot1] = mItems[slot2];
            mItems[slot2] = temp;

            List<MoveIvtrItem> moveItems = new List<MoveIvtrItem>();

            if (mItems[slot1] != null)
            {
                // The item now in slot1 came from slot2, so the record reads source slot2 and
                // destination slot1; the next record is the mirror image.
                moveItems.Add(new MoveIvtrItem(mItems[slot1].Tid, mIvtrType, slot2, mIvtrType, slot1));
            }

            if (mItems[slot2] != null)
            {
                moveItems.Add(new MoveIvtrItem(mItems[slot2].Tid, mIvtrType, slot1, mIvtrType, slot2));
            }

            UEShortcutMan.Get().UpdateMovedItemSC(moveItems);
        }

        if (updateNotify)
        {
            UpdateNotify(true);
        }
    }

    /// <summary>
    /// Builds the new layout in a separate array so that sources are always read from the old
    /// layout. Example: [A,B,null,C] with moves 3→0 and 0→2 gives [C,null,A,null], and B keeps slot
    /// 1 through the copy loop, ending as [C,B,A,null].
    /// </summary>
    public void SortItem(List<SortIvtrItem> swapItems)
    {
        UEIvtrItem[] items = new UEIvtrItem[mItems.Length];
        // Tracks the largest dstIndex in the list. The check for
        // items already placed only scans up to that slot.
        int lastDestSlot = -1;

        for (int i = 0; i < swapItems.Count; i++)
        {
            SortIvtrItem item = swapItems[i];
            items[item.dstIndex] = mItems[item.srcIndex];
            lastDestSlot = Math.Max(lastDestSlot, item.dstIndex);
        }

        //copy remain old items
        for (int i = 0; i < GetLastItemSlot() + 1; i++)
        {
            bool have = false;
            for (int j = 0; j < lastDestSlot + 1; j++)
            {
                // Reference comparison: an old item counts as placed only if that exact object
                // already sits at or before lastDestSlot in the new array.
                if (items[j] == mItems[i])
                {
                    have = true;
                    break;
                }
            }
            if (!have && mItems[i] != null)
            {
                items[i] = mItems[i];
            }
        }

        for (int i = 0; i < mItems.Length; i++)
        {
            mItems[i] = items[i];
        }

        UpdateNotify(true);
    }

    /// <summary>
    /// All moves are applied as one step: destinations are written into a copy while sources are
    /// read from the unchanged array, so a pair 0→1 and 1→0 swaps correctly.
    /// </summary>
    public void MoveMultiItem(List<MoveIvtrItem> moveItems) //only move one slot at once time
    {
        if (moveItems.Count == 0)
        {
            return;
        }

        List<bool> srcList = new List<bool>();
        List<bool> destList = new List<bool>();
        List<UEIvtrItem> tmpItems = new List<UEIvtrItem>();

        for (int i = 0; i < mItems.Length; i++)
        {
            tmpItems.Add(mItems[i]);
            srcList.Add(false);
            destList.Add(false);
        }

        for (int i = 0; i < moveItems.Count; i++)
        {
            int src = moveItems[i].srcSlot;
            int dest = moveItems[i].destSlot;

            if (src < 0 || src >= tmpItems.Count || dest < 0 || dest >= tmpItems.Count)
            {
                // Any out-of-range slot aborts the whole batch before mItems is touched, so
                // nothing changes.
                return;
            }
            tmpItems[dest] = mItems[src];
            srcList[src] = true;
            destList[dest] = true;
        }

        for (int i = 0; i < tmpItems.Count; i++)
        {
            mItems[i] = tmpItems[i];
        }

        //if any src not exist in tmp, clear src.
        for (int i = 0; i < srcList.Count; i++)
        {
            // A slot that was moved out of and not into is emptied. With the single move 2→5, slot
            // 5 gets the item and slot 2 is cleared; in a swap both slots are destinations, so
            // neither is cleared.
            if (srcList[i] && !destList[i])
            {
                mItems[i] = null;
            }
        }

        for (int i = 0; i < moveItems.Count; i++)
        {
            UEIvtrItem destItem = mItems[moveItems[i].destSlot];
            // Each record's tid is rewritten to the item now at its destination, or 0 when that
            // slot ended up empty, before the records go to the shortcut manager.
            moveItems[i].tid = (destItem != null ? destItem.Tid : 0);
        }

        //clear this inventory type, and set new inventory type.
        for (int i = 0; i < moveItems.Count; i++)
        {
            moveItems[i].destIvtrType = moveItems[i].srcIvtrType = mIvtrType;
        }

        UEShortcutMan.Get().UpdateMovedItemSC(moveItems);
        UpdateNotify(true);
        InventoryItemChange();
    }

    /// <summary>
    /// Buffer layout per slot, for every slot in order: uint tid, uint expire date, uint bind
    /// state, int count. A count of 0 or less leaves the slot empty, because RemoveAllItems has
    /// already cleared it.
    /// </summary>
    public bool ResetItems(int ivtrSize, byte[] data)
    {
        RemoveAllItems();

        if (mItems.Length != ivtrSize)
        {
            Resize(ivtrSize);
        }

        // An empty buffer still leaves the inventory cleared and mIsReady unchanged.
        if (data.Length == 0)
        {
            return false;
        }

        try
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    for (int i = 0; i < mItems.Length; ++i)
                    {
                        uint tid = reader.ReadUInt32();
                        if (tid < 0)
                        {
                            SetItem(i, null, false);
                        }
                        else
                        {
                            uint expireDate = reader.ReadUInt32();
                            uint bindState = reader.ReadUInt32();
                            int count = reader.ReadInt32();
                            if (count > 0)
                            {
                                UEIvtrItem item = UEIvtrItem.CreateItem(tid, expireDate, count);
                                //hack:servser send datas seq not equal c#
                                item.BindState = bindState;
                                item.UpdateInfoMD5();
                                SetItem(i, item, false);
                            }
                        }
                    }

                    mIsReady = true;
                    UpdateNotify(true);
                    InventoryItemChange();

                    stream.Close();
                    reader.Close();
                }
            }
        }
        catch (Exception ex)
        {
            // A buffer shorter than size × 16 bytes throws while reading; the slots filled so far
            // stay in place, mIsReady stays unset and the method returns false.
            UELogMan.LogError(String.Format("UEInventory.ResetItemsWithDetailData, data read error ({0})", ex.ToString()), LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Buffer layout: int record count, then per record int slot, uint tid, uint expire date, uint
    /// bind state, int count, Int16 info length and that many info bytes. A size of 0 or less keeps
    /// the current capacity.
    /// </summary>
    public bool ResetWithDetailData(int ivtrSize, byte[] data)
    {
        RemoveAllItems();

        if (ivtrSize > 0 && mItems.Length != ivtrSize)
        {
            Resize(ivtrSize);
        }

        if (data.Length == 0)
        {
            return true;
        }

        try
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; ++i)
                    {
                        int pos = reader.ReadInt32();
                        // A negative pos skips the record. Its item fields and info blob are still
                        // consumed, so the next record stays aligned.
                        if (pos < 0)
                        {
                            // The 16 bytes are the four 4-byte item fields; the Int16 that follows
                            // is the length of the info blob to skip.
                            reader.ReadBytes(16);
                            reader.ReadBytes(reader.ReadInt16());
                            continue;
                        }

                        uint tid = reader.ReadUInt32();
                        uint expireDate = reader.ReadUInt32();
                        uint bindState = reader.ReadUInt32();
                        int itemCount = reader.ReadInt32();
                        Int16 infoLen = reader.ReadInt16();
                        byte[] info = reader.ReadBytes(infoLen);

                        UEIvtrItem item = UEIvtrItem.CreateItem(tid, expireDate, itemCount);
                        if (item != null)
                        {
                            //hack:servser send datas seq not equal c#
                            item.BindState = bindState;
                            if (info != null)
                            {
                                item.SetItemInfo(info);
                            }
                            else
                            {
                                item.SetItemInfo(null);
                            }
                            item.UpdateInfoMD5();
                            // A slot outside the array is dropped silently by SetItem; each
                            // accepted record still triggers InventoryItemChange through SetItem.
                            SetItem(pos, item, false);
                        }
                    }

                    mIsReady = true;
                    UpdateNotify(true);

                    stream.Close();
                    reader.Close();
                }
            }
        }
        catch (Exception ex)
        {
            // Parse errors are shown to the player and logged, but the method still returns true,
            // and records read before the error stay in place.
            UEGlobal.ShowNotify(mIvtrType + " package data dirty !", DlgTipMan.MessageType.ERROR, false);
            UELogMan.LogError("ResetWithDetailData Error ! " + ex.ToString(), LoggerFile.LF_DEFAULT);
        }

        return true;
    }

    //move
    public bool MoveItem(int src, int dest, int amount)
    {
        if (src < 0 || src >= mItems.Length
            || dest < 0 || dest >= mItems.Length
            || amount <= 0)
        {
            return false;
        }

        UEIvtrItem itemSrc = mItems[src];
        UEIvtrItem itemDest = mItems[dest];

        if (itemSrc == null)
        {
            return false;
        }

        int realAmount = Math.Min(amount, itemSrc.Count);
        if (itemDest == null)
        {
            itemDest = itemSrc.Clone();
            itemDest.Count = realAmount;
            SetItem(dest, itemDest, false);
        }
        else
        {
            //merge item and consume
            realAmount = itemDest.MergeItem(itemSrc.Tid, itemSrc.ExpireDate, itemSrc.IsBind(), realAmount);
        }

        // Taking away the full count empties the source slot through SetItem.
        RemoveItem(src, realAmount);

        // One record from src to dest is sent even for a partial move, tagged with the destination
        // item's tid.
        UEShortcutMan.Get().UpdateMovedItemSC(new MoveIvtrItem(itemDest.Tid, mIvtrType, src, mIvtrType, dest));

        return true;
    }

    /// <summary>
    /// An empty slot counts as success. The amount is not checked against the stack: the count
    /// drops by it, and the slot is cleared once the count reaches 0 or below.
    /// </summary>
    public bool RemoveItem(int slot, int amount)
    {
        if (slot < 0 || slot >= mItems.Length)
        {
            return false;
        }

        UEIvtrItem item = mItems[slot];
        if (item == null)
        {
            return true;
        }

        item.AddCount(-amount);

        if (item.Count <= 0)
        {
            SetItem(slot, null);
        }

        UpdateNotify(true, slot);
        InventoryItemChange();

        return true;
    }

    /// <summary>
    /// Reads the item still in the slot, so it has to be called before the item is removed. It
    /// builds a chat link to this inventory slot and posts a system-channel message from the
    /// localized template, filled with killer name, link text and amount.
    /// </summary>
    public void ShowRemoveItemChatMesseage(string killerName, int slot, int amount)
    {
        if (slot < 0 || slot >= mItems.Length)
        {
            return;
        }
        UEIvtrItem item = mItems[slot];
        if (item == null)
        {
            return;
        }

        string name;
        string color;
        UEChatMan.TransformItemColorName(item, out name, out color);
        UELinkIvtrItem link = new UELinkIvtrItem();
        link.Name = name;
        link.Color = color;
        link.SetItemInfo(mIvtrType, slot);
        link.CreateContent();
        UEGlobal.GetChatMan().AddIvtrItemInfo(item, slot, mIvtrType);
        UEGlobal.AddChatMessage(String.Format(UEGlobal.GetString("CHAT_KILLED_AND_DROP"), killerName, link.GetText(), amount),
                                UENetDef.ChatChannel.SYSTEM,
                                -1,
                                null,
                                0,
                                0,
                                item);
    }

    /// <summary>
    /// Clears the slot whatever its count, without touching the item object.
    /// </summary>
    public bool RemoveItem(int slot)
    {
        if (slot < 0 || slot >= mItems.Length)
        {
            return false;
        }

        mItems[slot] = null;

        UpdateNotify(true, slot);
        InventoryItemChange();

        return true;
    }
    #endregion
    #region basic operation
    /// <summary>
    /// need find the slot state, when use test
    /// </summary>
    /// <param name="idItem"></param>
    /// <returns></returns>
    public int FindItem(uint idItem)
    {
        // Returns the lowest slot holding the template id, or -1.
        for (int i = 0; i < mItems.Length; ++i)
        {
            UEIvtrItem item = mItems[i];
            if (item != null && item.Tid == idItem)
            {
                return i;
            }
        }
        return -1;
    }

    //search for a merge item or an empty slot that can be put new item
    public int FindSlotForNewItem(UEIvtrItem itemSrc)
    {
        // A stack qualifies only if the whole incoming count fits under its pile limit: with a
        // limit of 20 and 15 held, 5 more fit but 6 do not. With no such stack it falls back to
        // the first empty slot, or -1 when full.
        for (int i = 0; i < mItems.Length; i++)
        {
            UEIvtrItem item = mItems[i];
            if (item != null && item.IsMergeable(itemSrc)
                && (itemSrc.Count + item.Count <= item.PileLimit))
            {
                return i;
            }
        }

        return SearchEmpty();
    }

    public UEIvtrItem GetFirstItemByTid(uint tid)
    {
        int slot = FindItem(tid);
        if (slot == -1)
        {
            return null;
        }
        return GetItem(slot);
    }

    /// <summary>
    /// The starting slot must be occupied, otherwise null comes back with newSlot unchanged. The
    /// scan steps one slot at a time; with ignoreRepeat it also passes over items with the same
    /// template id. If it runs off either end, newSlot is -1 or the size.
    /// </summary>
    public UEIvtrItem GetNearItemBySlot(int slot, bool isNext, out int newSlot, bool ignoreRepeat = false)
    {
        UEIvtrItem nearItem = null;
        UEIvtrItem item = GetItem(slot);
        if (item == null)
        {
            newSlot = slot;
            return null;
        }

        while (true)
        {
            if (isNext)
            {
                slot++;
            }
            else
            {
                slot--;
            }

            if (slot < 0 || slot >= mItems.Length)
            {
                break;
            }
            nearItem = GetItem(slot);
            if (nearItem != null)
            {
                if (!ignoreRepeat)
                {
                    break;
                }
                if (nearItem.Tid != item.Tid)
                {
                    break;
                }
            }
        }

        newSlot = slot;
        return nearItem;
    }

    /// <summary>
    /// Starts from the lowest slot holding tid and returns the nearest occupied slot in the chosen
    /// direction, or null.
    /// </summary>
    public UEIvtrItem GetNearItemByTid(uint tid, bool isNext)
    {
        UEIvtrItem nearItem = null;
        int slot = FindItem(tid);
        if (slot == -1)
        {
            return null;
        }
        while (true)
        {
            if (isNext)
            {
                slot++;
            }
            else
            {
                slot--;
            }

            if (slot < 0 || slot >= mItems.Length)
            {
                break;
            }
            nearItem = GetItem(slot);
            if (nearItem != null)
            {
                break;
            }
        }
        return nearItem;
    }

    /// <summary>
    /// get the first item in inventory by template type
    /// </summary>
    /// <param name="templateType"></param>
    /// <returns></returns>
    public int GetFirstItemByType(DATA_TYPE templateType)
    {
        for (int i = 0; i < mItems.Length; i++)
        {
            UEIvtrItem item = mItems[i];
            if (item == null)
            {
                continue;
            }

            DATA_TYPE dataType;
            // The template's data type comes from the data manager's essence space; an item's
            // class id is not used here.
            UEGlobal.GetDataMan().GetData(item.Tid, ID_SPACE.ID_SPACE_ESSENCE, out dataType);
            if (templateType == dataType)
            {
                return i;
            }
        }
        return -1;
    }

    public List<uint> GetAllItemsByType(DATA_TYPE templateType)
    {
        List<uint> slots = new List<uint>();
        for (int i = 0; i < mItems.Length; i++)
        {
            UEIvtrItem item = mItems[i];
            if (item == null)
            {
                continue;
            }

            DATA_TYPE dataType;
            UEGlobal.GetDataMan().GetData(item.Tid, ID_SPACE.ID_SPACE_ESSENCE, out dataType);
            if (templateType == dataType)
            {
                slots.Add((uint)i);
            }
        }
        return slots;
    }

    public List<uint> GetAllItemSlotsByTid(uint templateID)
    {
        List<uint> slots = new List<uint>();

        for (int i = 0; i < mItems.Length; i++)
        {
            UEIvtrItem item = mItems[i];
            if (item == null)
            {
                continue;
            }

            if (item.Tid == templateID)
            {
                slots.Add((uint)i);
            }
        }

        return slots;
    }

    public List<UEIvtrItem> GetAllItemsByTid(uint templateID)
    {
        List<UEIvtrItem> items = new List<UEIvtrItem>();
        for (int i = 0; i < mItems.Length; i++)
        {
            UEIvtrItem item = mItems[i];
            if (item == null)
            {
                continue;
            }

            if (item.Tid == templateID)
            {
                items.Add(item);
            }
        }

        return items;
    }

    /// <summary>
    /// Chooses stacks of a template to cover amount, bound stacks first and unbound ones only while
    /// still short, then lists both in slot order. Example: amount 10, bound slot 4 holds 6,
    /// unbound slots 1 and 7 hold 3 and 5. Slots come out as [1,4,7] with counts [3,6,1], and 10 is
    /// returned.
    /// </summary>
    public int GetItemsByTidBoundPriority(List<uint> slots, List<uint> counts, int amount, int templateID)
    {
        slots.Clear();
        counts.Clear();

        if (amount <= 0)
        {
            return 0;
        }

        int sum = 0;

        List<uint> boundSlots = new List<uint>();
        List<uint> boundCounts = new List<uint>();

        for (int i = 0; i < mItems.Length; i++)
        {
            UEIvtrItem item = mItems[i];
            if (item == null || !item.IsBind())
            {
                continue;
            }

            if (item.Tid == templateID)
            {
                boundSlots.Add((uint)i);

                // The last stack used contributes only what is still missing, so the counts always
                // add up to the returned sum, which is at most amount.
                if (sum + item.Count < amount)
                {
                    sum += item.Count;
                    boundCounts.Add((uint)item.Count);
                }
                else
                {
                    boundCounts.Add((uint)(amount - sum));
                    sum = amount;
                    break;
                }
            }
        }

        List<uint> unboundSlots = new List<uint>();
        List<uint> unboundCounts = new List<uint>();

        if (sum < amount)
        {
            for (int i = 0; i < mItems.Length; i++)
            {
                UEIvtrItem item = mItems[i];
                if (item == null || item.IsBind())
                {
                    continue;
                }

                if (item.Tid == templateID)
                {
                    unboundSlots.Add((uint)i);

                    if (sum + item.Count < amount)
                    {
                        sum += item.Count;
                        unboundCounts.Add((uint)item.Count);
                    }
                    else
                    {
                        unboundCounts.Add((uint)(amount - sum));
                        sum = amount;
                        break;
                    }
                }
            }
        }

        int j = 0;
        int k = 0;
        // Merges the two slot-ordered lists into one ascending list; once either list is used up,
        // the rest of the other is appended.
        while ((j < boundSlots.Count) || (k < unboundSlots.Count))
        {
            if (j >= boundSlots.Count)
            {
                for (int i = k; i < unboundSlots.Count; ++i)
                {
                    slots.Add(unboundSlots[i]);
                    counts.Add(unboundCounts[i]);
                }
                break;
            }

            if (k >= unboundSlots.Count)
            {
                for (int i = j; i < boundSlots.Count; ++i)
                {
                    slots.Add(boundSlots[i]);
                    counts.Add(boundCounts[i]);
                }
                break;
            }

            if (unboundSlots[k] > boundSlots[j])
            {
                slots.Add(boundSlots[j]);
                counts.Add(boundCounts[j]);
                j++;
            }
            else
            {
                slots.Add(unboundSlots[k]);
                counts.Add(unboundCounts[k]);
                k++;
            }
        }

        return sum;
    }

    /// <summary>
    /// Same selection in plain slot order with no bound priority. Example: amount 7 with two stacks
    /// of 5 gives counts [5,2] and returns 7; a shortfall returns the smaller total found.
    /// </summary>
    public int GetItemsByTid(List<uint> slots, List<uint> counts, int amount, int templateID)
    {
        slots.Clear();
        counts.Clear();

        if (amount <= 0)
        {
            return 0;
        }

        int sum = 0;
        for (int i = 0; i < mItems.Length; i++)
        {
            UEIvtrItem item = mItems[i];
            if (item == null)
            {
                continue;
            }

            if (item.Tid == templateID)
            {
                slots.Add((uint)i);

                if (sum + item.Count < amount)
                {
                    sum += item.Count;
                    counts.Add((uint)item.Count);
                }
                else
                {
                    counts.Add((uint)(amount - sum));
                    return amount;
                }
            }
        }

        return sum;
    }

    /// <summary>
    /// Same as GetItemsByTid, but the excepted slot is never chosen.
    /// </summary>
    public int GetItemsByTidExceptSlot(List<uint> slots, List<uint> counts, int amount, int except, int templateID)
    {
        slots.Clear();
        counts.Clear();

        if (amount <= 0)
        {
            return 0;
        }

        int sum = 0;
        for (int i = 0; i < mItems.Length; i++)
        {
            if (i == except)
            {
                continue;
            }

            UEIvtrItem item = mItems[i];
            if (item == null)
            {
                continue;
            }

            if (item.Tid == templateID)
            {
                slots.Add((uint)i);

                if (sum + item.Count < amount)
                {
                    sum += item.Count;
                    counts.Add((uint)item.Count);
                }
                else
                {
                    counts.Add((uint)(amount - sum));
                    return amount;
                }
            }
        }

        return sum;
    }

    public int GetItemTotalNum(uint tid)
    {
        int total = 0;
        for (int i = 0; i < mItems.Length; ++i)
        {
            UEIvtrItem item = mItems[i];
            if (item != null && item.Tid == tid)
            {
                total += item.Count;
            }
        }
        return total;
    }

    public int GetItemNumBySlot(int slot)
    {
        if (slot >= 0 && slot < mItems.Length)
        {
            UEIvtrItem item = mItems[slot];
            if (item != null)
            {
                return item.Count;
            }
        }
        return 0;
    }

    /// <summary>
    /// Adds up the level field of every equipment item's properties.
    /// </summary>
    public int GetAllEquipmentReinforceLv()
    {
        int lv = 0;
        for (int i = 0; i < mItems.Length; ++i)
        {
            UEIvtrItem item = mItems[i];
            if (item != null && item.IsEquipment())
            {
                UEIvtrEquip equip = item as UEIvtrEquip;
                if (equip != null)
                {
                    lv += equip.EquipProp.level;
                }
            }
        }
        return lv;
    }

    /// <summary>
    /// Adds up the gem level of every non-zero inlaid gem id whose gem essence can be found;
    /// unknown ids add nothing.
    /// </summary>
    public int GetAllEquipGemLv()
    {
        int lv = 0;
        GEM_ESSENCE gemData = null;
        for (int i = 0; i < mItems.Length; ++i)
        {
            UEIvtrItem item = mItems[i];
            if (item != null && item.IsEquipment())
            {
                UEIvtrEquip equip = item as UEIvtrEquip;
                uint[] inlayGems = equip != null ? equip.GetInlayGem() : null;
                if (inlayGems != null)
                {
                    for (int j = 0; j < inlayGems.Length; j++)
                    {
                        if (inlayGems[j] == 0)
                        {
                            continue;
                        }
                        gemData = UEDataUtil.GetGemEssence(inlayGems[j]);
                        if (gemData != null)
                        {
                            lv += gemData.gem_lvl;
                        }
                    }
                }
            }
        }
        return lv;
    }

    public int GetItemTotalNumByType(IVTR_ITEMCLASS type)
    {
        int total = 0;
        for (int i = 0; i < mItems.Length; ++i)
        {
            UEIvtrItem item = mItems[i];
            if (item != null && item.ClassID == type)
            {
                total += item.Count;
            }
        }
        return total;
    }

    public int SearchEmpty()
    {
        for (int i = 0; i < mItems.Length; ++i)
        {
            if (mItems[i] == null)
            {
                return i;
            }
        }

        return -1;
    }

    public int GetEmptySlotNum()
    {
        int i;
        int count = 0;
        for (i = 0; i < mItems.Length; ++i)
        {
            if (mItems[i] == null)
            {
                count++;
            }
        }
        return count;
    }

    public int GetNonEmptySlotNum()
    {
        int count = 0;
        for (int i = 0; i < mItems.Length; ++i)
        {
            if (mItems[i] != null)
            {
                count++;
            }
        }
        return count;
    }

    public bool IsEmpty()
    {
        for (int i = 0; i < mItems.Length; ++i)
        {
            if (mItems[i] != null)
            {
                return false;
            }
        }

        return true;
    }

    public bool CanAddItem(int idItem, int amount)
    {
        return false;
    }

    public int GetContainMaxNum(int idItem)
    {
        return -1;
    }

    /// <summary>
    /// Refreshes with isReload false, unlike the other mutators.
    /// </summary>
    public void UnfreezeAllItems()
    {
        for (int i = 0; i < mItems.Length; ++i)
        {
            if (mItems[i] != null)
            {
                mItems[i].Freeze(false);
            }
        }

        UpdateNotify(false);
    }

    /// <summary>
    /// find the last occupied slot
    /// </summary>
    /// <returns></returns>
    public int GetLastItemSlot()
    {
        // Returns the highest occupied slot, and 0 also when the inventory is empty.
        int lastSlot = 0;

        for (int slot = 0; slot < mItems.Length; ++slot)
        {
            UEIvtrItem item = mItems[slot];
            if (item == null)
            {
                continue;
            }

            lastSlot = slot;
        }

        return lastSlot;
    }

    public int GetSize()
    {
        return mItems.Length;
    }

    public bool IsReady()
    {
        return mIsReady;
    }
    #endregion
    #region tool
    /// <summary>
    /// Only dialogs that exist are refreshed; the gem inlay dialog is refreshed only for the
    /// equipment inventory.
    /// </summary>
    public void UpdateNotify(bool isReload, int slot = -1)
    {
        //update iventory
        DlgInventory dlgIvtr = UEGlobal.GetUIMan().GetDialog<DlgInventory>();
        if (dlgIvtr != null)
        {
            dlgIvtr.UpdateShow();
        }

        //update equip
        DlgEquip dlgEquip = UEGlobal.GetUIMan().GetDialog<DlgEquip>();
        if (dlgEquip != null)
        {
            dlgEquip.UpdateShow();
        }

        //update gem
        if (mIvtrType == IVTR_TYPE.IVTR_EQUIPMENT)
        {
            DlgGemInlay dlgGem = UEGlobal.GetUIMan().GetDialog<DlgGemInlay>();
            if (dlgGem != null)
            {
                dlgGem.UpdateShow();
            }
        }
    }

    // Get material info
    public int GetItemInfo(uint tid, out int slot, out UEIvtrItem item)
    {
        // Slot and item describe only the first stack; the returned amount is the total over all
        // stacks, and when it is 0, slot is -1 and item is null.
        slot = -1;
        item = null;

        int amount = GetItemTotalNum(tid);
        if (amount > 0)
        {
            slot = FindItem(tid);
            item = GetItem(slot);
        }

        return amount;
    }

    private void InventoryItemChange()
    {
        // The compose dialog is refreshed only while it is shown; the auction sell dialog is
        // refreshed for the three bag types whenever it exists.
        if (mIvtrType == IVTR_TYPE.IVTR_EQUIP_PACK)
        {
            DlgEquipCompose dlg = UEGlobal.GetUIMan().GetDialog<DlgEquipCompose>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.RefreshBagEquip();
            }
        }

        if (mIvtrType == IVTR_TYPE.IVTR_EQUIP_PACK
           || mIvtrType == IVTR_TYPE.IVTR_MINION_PACK
           || mIvtrType == IVTR_TYPE.IVTR_NORMAL_PACK)
        {
            DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
            if (dlg != null)
            {
                dlg.UpdateBagView();
            }
        }
    }

    public void RemoveAllitemNewTag()
    {
        for (int i = 0; i < mItems.Length; ++i)
        {
            if (mItems[i] != null)
            {
                mItems[i].ShowNewTag = false;
            }
        }
    }
    #endregion

    /// <summary>
    /// 获取当前栏位上的所有Item信息,未使用栏位里为null
    /// </summary>
    /// <returns></returns>
    public List<UEIvtrItem> GetAllSlotItems()
    {
        // The list is new, but it holds the same item objects, with null for empty slots.
        List<UEIvtrItem> items = new List<UEIvtrItem>();
        for (int i = 0; i < mItems.Length; ++i)
        {
            items.Add(mItems[i]);
        }
        return items;
    }

    public List<KeyValuePair<int, UEIvtrItem>> GetAllItemAndIndex()
    {
        // Only equipment items are included, each paired with its slot index.
        List<KeyValuePair<int, UEIvtrItem>> items = new List<KeyValuePair<int, UEIvtrItem>>();
        if (null != mItems)
        {
            for (int i = 0; i < mItems.Length; ++i)
            {
                if (null != mItems[i] && mItems[i].IsEquipment())
                {
                    KeyValuePair<int, UEIvtrItem> kp = new KeyValuePair<int, UEIvtrItem>(i, mItems[i]);
                    items.Add(kp);
                }
            }
        }
        return items;
    }
    #endregion
}
