/*
 * Runs the player's own auction screen: a grid of TOTALCELL slot cells and a scroll list of bag
 * items that can be auctioned. OnInit builds the cells, and OnShow asks the server for the shop
 * contents and rebuilds the bag list. Server results come in through SetAuctionInfo, AuctionOpen,
 * AuctionReOpen, AuctionClose and AuctionPutBag. Each of them updates or reads
 * UEAuctionMan.AuctionList and then calls RefreshAuctionCell, which deals the list entries onto
 * the unlocked cells in order. Tapping a bag item opens the sell-setting dialog, unless the slot
 * count is already reached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DlgAuctionSell : DlgPanel 
{
    public DlgGridView AuctionView;
    public DlgScrollView BagView;
    public GameObject NoItemFlag;

    /// <summary>
    /// One auctionable bag entry: the item, its slot in its pack, and the pack's IVTR_TYPE stored
    /// as int.
    /// </summary>
    public struct AuctionItem
    {
        public UEIvtrItem Item;
        public int Slot;
        public int BagIndex;
    }
    public List<AuctionItem> BagItemList = new List<AuctionItem>();
    public List<DlgAuctionSelfCell> AuctionCellList = new List<DlgAuctionSelfCell>();

    float PreRefreshTime = 0.0f;
    float RefreshSpan = 10*1000; //10 s

    /// <summary>
    /// Default slot count, replaced by auction_cell_max_num when the special-ID config exists.
    /// </summary>
    Int32 TOTALCELL = 16;
	
    public override void OnInit()
    {
		base.OnInit();
        SPECIAL_ID_CONFIG iDConfig = UEDataUtil.GetSpecialIDConfig();
        if (iDConfig != null)
        {
            TOTALCELL = iDConfig.auction_cell_max_num;
        }

        // Cleared before grid creation because AuctionCellCreate appends each cell, and
        // RefreshAuctionCell treats a list position as the slot index.
        AuctionCellList.Clear();

        if ( AuctionView != null )
        {
            AuctionView.Init(TOTALCELL, AuctionCellCreate);
            AuctionView.UpdateView();
        }

    }

    public override void OnShow()
    {
        base.OnShow();

        UEC2SDlv.AuctionOpenSelfShop();
        UpdateBagView();

    }
    public void SetAuctionInfo(List<UEAuctionMan.AuctionInfo> auctions)
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            // Stores this list object itself in the manager, so later edits to it in this panel
            // act on the manager's list.
            auctionMan.AuctionList = auctions;
        }

        RefreshAuctionCell();

        PreRefreshTime = UETimeUtil.GetMilliSecond();

    }

    /// <summary>
    /// Cells below HostBarlock are first forced to NOITEM, which turns newly bought slots from LOCK
    /// into usable cells. Every non-LOCK cell then takes the next list entry or is cleared. E.g.
    /// with HostBarlock 3 and two auctions, cells 0 and 1 get records, cell 2 is cleared, and
    /// locked cells 3 and up are skipped.
    /// </summary>
    void RefreshAuctionCell()
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();

        if (auctionMan == null)
            return;

        int autionIndex = 0;
        for (int i = 0; i < AuctionCellList.Count; i++)
        {
            if (i < auctionMan.HostBarlock)
            {
                AuctionCellList[i].status = UEAuctionMan.AUCTIONCELL_STATE.NOITEM;
            }

            if (AuctionCellList[i].status != UEAuctionMan.AUCTIONCELL_STATE.LOCK)
            {
                if (autionIndex < auctionMan.AuctionList.Count)
                {
                    AuctionCellList[i].SetAuctionInfo(auctionMan.AuctionList[autionIndex]);
                    autionIndex++;
                }
                else
                {
                    AuctionCellList[i].AuctionClearInfo();
                }
            }
        }
    }
    
    protected override void Tick()
    {
        base.Tick();
    }
    /// <summary>
    /// info is not used; the cells are redrawn from the current AuctionList.
    /// </summary>
    public void AuctionOpen( UEAuctionMan.AuctionInfo info )
    {
        RefreshAuctionCell();
    }
    public void AuctionReOpen(UEAuctionMan.AuctionInfo info)
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan == null)
            return;

        // Replaces the first OFF entry with the same mail id; if none matches, the list is
        // unchanged.
        for (int i = 0; i < auctionMan.AuctionList.Count; i++)
        {
            if (auctionMan.AuctionList[i].state == UEAuctionMan.AUCTIONCELL_STATE.OFF
                && auctionMan.AuctionList[i].MailId == info.MailId)
            {
                auctionMan.AuctionList[i] = info;  
                break;
            }
        }

        auctionMan.CheckHaveSoldAuciton();

        RefreshAuctionCell();
    }
    public void AuctionClose(UInt32 auctionid, UInt16 mailId)
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan == null)
            return;

        // Finds the entry by auction id, marks it OFF with the new mail id, and sends a cancel
        // event with its item and price.
        for (int i = 0; i < auctionMan.AuctionList.Count; i++)
        {
            if (auctionMan.AuctionList[i].AuctionId == auctionid)
            {
                auctionMan.AuctionList[i].MailId = mailId;
                auctionMan.AuctionList[i].state = UEAuctionMan.AUCTIONCELL_STATE.OFF;

				UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.CANCEL,
					(int)auctionMan.AuctionList[i].SoldItemId,
					UEDataUtil.GetItemName(auctionMan.AuctionList[i].SoldItemId),
					(int)auctionMan.AuctionList[i].Price);
                break;
            }
        }

        RefreshAuctionCell();   
    }
    /// <summary>
    /// mailId is not used; the cells are redrawn from AuctionList as it stands.
    /// </summary>
    public void AuctionPutBag(UInt16 mailId)
    {
        RefreshAuctionCell();  
    }

    /// <summary>
    /// Cells below HostBarlock start empty and the rest start locked; with no auction manager the
    /// status is left as it was.
    /// </summary>
    void AuctionCellCreate(DlgGridCell cell, int index)
    {
        DlgAuctionSelfCell item = cell.GetComponent<DlgAuctionSelfCell>();
        if (item != null)
        {
            item.Init(index);
            AuctionCellList.Add(item);

            if (UEGlobal.GetAuctionMan() != null)
            {
                if (UEGlobal.GetAuctionMan().HostBarlock > index)
                {
                    item.status = UEAuctionMan.AUCTIONCELL_STATE.NOITEM;
                }
                else
                {
                    item.status = UEAuctionMan.AUCTIONCELL_STATE.LOCK;
                }
            }
            item.Refresh();
        }
    }
    void AuctionCellSelect(DlgGridCell cell, int index)
    {

    }

    /// <summary>
    /// Gathers entries from the normal, equipment and minion packs in that order, and BagView
    /// indices follow that order.
    /// </summary>
    public void UpdateBagView()
    {
        BagItemList.Clear();
        FilterBagItem(IVTR_TYPE.IVTR_NORMAL_PACK);
        FilterBagItem(IVTR_TYPE.IVTR_EQUIP_PACK);
        FilterBagItem(IVTR_TYPE.IVTR_MINION_PACK);

        BagView.Init(BagItemList.Count, BagViewCellCreate, BagViewCellSelect);
        BagView.SetOnLongPressCallback(BagViewCellLongPress);
        BagView.UpdateView();

        if (NoItemFlag != null)
        {
            NoItemFlag.SetActive(BagItemList.Count == 0);
        }
    }

    void FilterBagItem(IVTR_TYPE type)
    {
        UEInventory inventory = UEGlobal.GetHostPack(type);
        if (inventory == null) { return; }
        int nCount = inventory.GetSize();

        for (int i = 0; i < nCount; i++)
        {
            UEIvtrItem item = inventory.GetItem(i);
            if (item == null)
            {
                continue;
            }
            // Only items that report they can be auctioned are listed.
            if (item.CanBeAuctioned())
            {
                AuctionItem temp = new AuctionItem();
                temp.Item = item;
                temp.Slot = i;
                temp.BagIndex = (int)type;
                BagItemList.Add(temp);
            }
        }
    }

    void BagViewCellCreate(DlgGridCell cell, int index)
    {
        DlgInventoryItem invItem = cell.GetComponent<DlgInventoryItem>();
        if (invItem != null)
        {
            invItem.SetItem(BagItemList[index].Item, -1);
        }
    }
    void BagViewCellSelect(DlgGridCell cell, int index)
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        // Every AuctionList entry counts toward the limit, including sold and off-shelf ones.
        if (auctionMan != null && auctionMan.AuctionList.Count >= TOTALCELL)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_SLOT_FULL"),
                DlgTipMan.MessageType.ERROR);
            return;
        }

        DlgAuctionSellSetting dlg = UEGlobal.GetUIMan().OpenDialog<DlgAuctionSellSetting>();
        dlg.SetAuctionItem(BagItemList[index].Item, BagItemList[index].BagIndex, BagItemList[index].Slot);
    }
    /// <summary>
    /// A long press only shows the item hover, but it is blocked by the same full-slot check.
    /// </summary>
    void BagViewCellLongPress(DlgGridCell cell, int index)
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null && auctionMan.AuctionList.Count >= TOTALCELL)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_SLOT_FULL"),
                DlgTipMan.MessageType.ERROR);
            return;
        }

		UIUtility.ShowIvtrItemHover(BagItemList[index].Item, DlgEquipHover.From.Other,  EQUIPMENT_SLOT.INVALID, -1);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        BagItemList = null;
        AuctionCellList = null;
    }
}
