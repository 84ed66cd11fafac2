/*
 * Shows one of the player's own auction slots as a grid cell. DlgAuctionSell creates it through
 * Init with its grid index and sets status to LOCK or NOITEM. It then passes a slot record through
 * SetAuctionInfo, or empties the cell with AuctionClearInfo. Refresh turns the current status into
 * one visible sub-node and toggles the item icon. Update redraws the remaining sale time about
 * once a second. Button handlers open confirm boxes and send unlock, close, re-list and collect
 * requests; the confirm callbacks check status again, so a cell whose state changed while the box
 * was open sends nothing.
 */
using System;
using System.Text;
using UnityEngine;

public class DlgAuctionSelfCell : MonoBehaviour 
{
    public enum MAIL_STATE
    {
        SOLD = 0,
        CANCEL = 1,
        TIMEOUT = 2,
    }

    public DlgInventoryItem InventoryItem;
    public DlgButton ItemBtn;

    public GameObject OnSellNode;
    public UILabel  OnSell_PriceLabel;
    public UILabel OnSell_TimeLabel;
    public DlgButton OnSell_OffBtn;

    public GameObject TimeOutNode;
    public UILabel TimeOut_PirceLabel;
    public DlgButton TimeOut_ReOpenBtn;

    public GameObject SoldNode;
    public UILabel Sold_PriceLabel;
    public DlgButton Sold_GetBtn;

    public GameObject NoItemNode;

    public UISprite[] diamonds;

    public GameObject LockObj;
    public GameObject NormalObj;
    public DlgButton UnlockBtn;

    /// <summary>
    /// Public so DlgAuctionSell can set LOCK or NOITEM directly; SetAuctionInfo, AuctionCloseRe and
    /// AuctionClearInfo also set it, and each of them then calls Refresh.
    /// </summary>
    public UEAuctionMan.AUCTIONCELL_STATE   status;

    /// <summary>
    /// Null for locked or empty cells; the off, re-open and collect handlers do nothing while it is
    /// null, and the two getters return 0.
    /// </summary>
    UEAuctionMan.AuctionInfo mAuctionInfo = null;

    float BeginTime;
    /// <summary>
    /// Null until the first SetAuctionInfo, which keeps Update idle for cells that never held an
    /// auction.
    /// </summary>
    UECounter Counter;

    UEIvtrItem mIvtrItem = null;
    /// <summary>
    /// Zero-based grid position, used by UnlockClickHandler to work out how many slots an unlock
    /// covers.
    /// </summary>
    int CellIndex; 

    /// <summary>
    /// DlgAuctionSell calls this before it assigns the cell's status, then calls Refresh again, so
    /// this first Refresh uses whatever status the field already had.
    /// </summary>
    public void Init( int index )
    {
        CellIndex = index;
        if (UnlockBtn != null)
        {
            UnlockBtn.SetOnClickCallback(UnlockClickHandler);
        }
        Refresh();
    }
    /// <summary>
    /// Callbacks and labels are reassigned on every call, so the same cell can be reused for a
    /// different record; the countdown counter is rebuilt with a 1000 ms period.
    /// </summary>
    public void SetAuctionInfo(UEAuctionMan.AuctionInfo auctionInfo)
    {
        mAuctionInfo = auctionInfo;   
        status = auctionInfo.state;

        Counter = new UECounter();
        Counter.period = 1000;
        Counter.pause = false;
        BeginTime = UETimeUtil.GetMilliSecond();

        if (OnSell_PriceLabel != null)
        {
            OnSell_PriceLabel.text = auctionInfo.Price.ToString();
        }

        if (TimeOut_PirceLabel != null)
        {
            TimeOut_PirceLabel.text = auctionInfo.Price.ToString();
        }

        if (TimeOut_ReOpenBtn != null)
        {
            TimeOut_ReOpenBtn.SetOnClickCallback(ReOpenClickHandler);
        }
        if (Sold_PriceLabel != null)
        {
            Sold_PriceLabel.text = auctionInfo.SoldCash.ToString();
        }
        if (diamonds != null)
        {
            for (int i = 0; i < diamonds.Length; i++)
            {
                if (diamonds[i] != null)
                {
                    diamonds[i].atlas = UEGlobal.GetAtlasMan().GetAltas(UIAtlasMan.AtlasType.Main);
                    // The currency icon follows the district setting that decides whether auction
                    // proceeds are bind cash.
                    if (UEDistrictConf.IsAuctionGetBindCash())
                    {
                        diamonds[i].spriteName = "common_ico_diamond_blue";
                    }
                    else
                    {
                        diamonds[i].spriteName = "common_ico_diamond_gold";
                    }
                }
            }
        }

        if (OnSell_TimeLabel != null && UEGlobal.GetGame() != null)
        {
            OnSell_TimeLabel.text = UIUtility.FormatCounterTime((int)auctionInfo.EndTime - UEGlobal.GetGame().GetServGMTTime(),-1);
        }
        if (OnSell_OffBtn != null && UEGlobal.GetGame() != null)
        {
            OnSell_OffBtn.SetOnClickCallback(OffBtnClickHandler);
        }

        if (InventoryItem != null)
        {
            // A sold slot rebuilds its icon from SoldItemId and Count alone; other states use the
            // full item record, including expiry and its data buffer, when one is present.
            if (status == UEAuctionMan.AUCTIONCELL_STATE.SOLD)
            {
                mIvtrItem = UEIvtrItem.CreateItem(auctionInfo.SoldItemId, 0, (int)auctionInfo.Count, null);
                InventoryItem.SetItem(mIvtrItem, -1);
            }
            else if(auctionInfo.Item != null)
            {
                mIvtrItem = UEIvtrItem.CreateItem((uint)auctionInfo.Item.id, (uint)auctionInfo.Item.expire_date, auctionInfo.Item.total_count, auctionInfo.Item.data.buffer);
                InventoryItem.SetItem(mIvtrItem, -1);
            }
        }

		if (ItemBtn != null) {
			ItemBtn.SetOnClickCallback(ItemClickHandler);
		}

        if ( Sold_GetBtn != null )
        {
            Sold_GetBtn.SetOnClickCallback(GetAwardClickHandler);
        }

        Refresh();
    }
	private void ItemClickHandler()
	{
		// AuctionClearInfo leaves mIvtrItem set, so the status check keeps locked and empty cells
		// from showing a hover for an earlier item.
		if (mIvtrItem != null && status != UEAuctionMan.AUCTIONCELL_STATE.LOCK && status != UEAuctionMan.AUCTIONCELL_STATE.NOITEM)
		{
			UIUtility.ShowIvtrItemHover(mIvtrItem, DlgEquipHover.From.Other,  EQUIPMENT_SLOT.INVALID, -1);
		}
	}
    protected void Update()
    {
        // Frame time in milliseconds, added to the counter each frame.
        UInt32 t = (uint)(Time.deltaTime * 1000.0f);

        if (Counter != null && status == UEAuctionMan.AUCTIONCELL_STATE.SELL &&
            UEGlobal.GetGame() != null && mAuctionInfo != null)
        {
            // The label is redrawn only when the counter signals, and the counter is then reset,
            // so with the 1000 ms period this runs about once per second.
            if (Counter.IncCounter(t))
            {
                Counter.Reset(false);
                if (OnSell_TimeLabel != null )
                {
                    // Clamped so an expired sale reads zero; e.g. EndTime 5000 and server time
                    // 5090 give -90, shown as 0.
                    int now = (int)mAuctionInfo.EndTime - UEGlobal.GetGame().GetServGMTTime();
                    if (now < 0)
                        now = 0;
                    OnSell_TimeLabel.text = UIUtility.FormatCounterTime(now, 30);
                }
            }
        }
    }
    /// <summary>
    /// A status outside the five cases leaves every flag false, which hides all sub-nodes and shows
    /// NormalObj. LockObj and NormalObj are switched only when both are assigned.
    /// </summary>
    public void Refresh()
    {
        bool showLock = false;
        bool showInventoryItem = false;
        bool showOnSell = false;
        bool showSold = false;
        bool showTimeOut = false;
        bool showNoItem = false;
        switch (status)
        {
            case UEAuctionMan.AUCTIONCELL_STATE.LOCK:
                showLock = true;
                break;
            case UEAuctionMan.AUCTIONCELL_STATE.NOITEM:
                showNoItem = true;
                break;
            case UEAuctionMan.AUCTIONCELL_STATE.SELL:
                showInventoryItem = true;
                showOnSell = true;
                break;
            case UEAuctionMan.AUCTIONCELL_STATE.OFF:
                showInventoryItem = true;
                showTimeOut = true;
                break;
            case UEAuctionMan.AUCTIONCELL_STATE.SOLD:
                showInventoryItem = true;
                showSold = true;
                break;
        }
        if (LockObj != null && NormalObj != null)
        {
            LockObj.SetActive(showLock);
            NormalObj.SetActive(!showLock);
        }
        if (InventoryItem != null)
        {
            InventoryItem.gameObject.SetActive(showInventoryItem);
        }
        if (OnSellNode != null)
        {
            OnSellNode.SetActive(showOnSell);
        }
        if (SoldNode != null)
        {
            SoldNode.SetActive(showSold);
        }
        if (TimeOutNode != null)
        {
            TimeOutNode.SetActive(showTimeOut);
        }
        if (NoItemNode != null)
        {
            NoItemNode.SetActive(showNoItem);
        }

    }

    public void UnlockClickHandler()
    {
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        UEHostTreasure	host = UEGlobal.GetHostTreasure();

        if (auctionMan != null && host != null)
        {
            // Number of slots from the first locked one up to and including this cell; e.g.
            // HostBarlock 4 and CellIndex 6 give 6 + 1 - 4 = 3.
            int count = CellIndex + 1 - UEGlobal.GetAuctionMan().HostBarlock;
            int cash = auctionMan.GetUnlockCash(CellIndex);

            // The count must be positive and fit in the byte sent to the server.
            if (count > 0 && count < Byte.MaxValue)
            {
                // cash and count travel through the message box as info1 and info2 and reach
                // UnlockAuction.
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                    String.Format(UEGlobal.GetString("AUCTION_UNLOCK_TIP"), cash, count),
                    string.Empty,
                    UnlockAuction, cash, (byte)count);
            }

        }
    }

    void UnlockAuction(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.CANCLE)
        {
            return;
        }

        // Only a cell that is still locked sends the request, and only after CheckCash accepts the
        // host's cash for the price.
        if (status == UEAuctionMan.AUCTIONCELL_STATE.LOCK)
        {
            int cash = (int)info1;
            byte count = (byte)info2;

            UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
            UEHostTreasure host = UEGlobal.GetHostTreasure();

            if (auctionMan != null && host != null)
            {
                Int64 hostHave = 0;
                if (host.CheckCash(cash, ref hostHave))
                {
                    UEC2SCmd.AuctionOpen_Unlock(count);
                }
            }
        }
    }

    void OffBtnClickHandler()
    {
        if (mAuctionInfo != null)
        {
            // The auction id rides along as info1 and is unboxed back to uint in AuctionClose.
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                UEGlobal.GetString("AUCTION_CLOSE"),
                UEGlobal.GetString("AUCTION_TITLE"), AuctionClose, mAuctionInfo.AuctionId); 
        }

    }

    void AuctionClose(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.CANCLE)
        {
            return;
        }

        if (status == UEAuctionMan.AUCTIONCELL_STATE.SELL)
        {
            uint auctionId = (uint)info1;
            UEC2SDlv.AucionClose(auctionId);
        }
    }

    /// <summary>
    /// Handles the reply to a close: the cell becomes OFF, and the returned mail id is stored for
    /// later re-list or collect.
    /// </summary>
    public void AuctionCloseRe(UInt16 mailId)
    {
        status = UEAuctionMan.AUCTIONCELL_STATE.OFF;
        if (mAuctionInfo != null)
        {
            mAuctionInfo.MailId = mailId;
        }
        Refresh();
    }

    void ReOpenClickHandler()
    {
        if (mAuctionInfo != null)
        {
            DlgAuctionSellSetting dlg = UEGlobal.GetUIMan().OpenDialog<DlgAuctionSellSetting>(false);
            if (dlg != null)
            {
                // Passes bag index and slot 0 plus the stored mail id, so the sell-setting dialog
                // works from the mail id rather than a bag position.
                dlg.SetAuctionItem(mIvtrItem, 0, 0, true, mAuctionInfo.MailId);
            }
        }
    }
    void GetAwardClickHandler()
    {
        if (mAuctionInfo != null)
        {
            // Collecting is keyed by the mail id stored in the record.
            UEC2SCmd.AuctionPutBag(mAuctionInfo.MailId);
        }
    }


    /// <summary>
    /// mIvtrItem and Counter are kept; Update stops because status is no longer SELL.
    /// </summary>
    public void AuctionClearInfo()
    {
        status = UEAuctionMan.AUCTIONCELL_STATE.NOITEM;
        mAuctionInfo = null;

        Refresh();
    }

    /// <summary>
    /// 0 means no record is attached.
    /// </summary>
    public UInt32 GetAuctionId()
    {
        if (mAuctionInfo != null)
        {
            return mAuctionInfo.AuctionId;
        }

        return 0;
    }
    public UInt16 GetMailId()
    {
        if (mAuctionInfo != null)
        {
            return mAuctionInfo.MailId;
        }

        return 0;
    }
}
