/*
 * Displays one auction listing in the search grid and handles buying it. SetAuctionInfo stores the
 * listing, builds its inventory item, fills in price, level and seller, and starts a one-second
 * counter. Update uses that counter to re-run CheckTime, which flags listings near their end time.
 * Buy shows a confirmation box whose OK handler checks cash and sends the buy command.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgAuctionFilterCell : MonoBehaviour
{
    public DlgButton ItemBtn;
    public DlgInventoryItem InventoryItem;
    public UILabel LevelLabel;
    public UILabel PriceLabel;
    public GameObject TimeOutSoon;
    public UILabel SellerLabel;

    public uint AuctionId;
    AuctionDetail mDetailInfo;
    UEIvtrItem mIvtrItem;

    /// <summary>
    /// Threshold in seconds, 30 minutes, below which the listing counts as ending soon.
    /// </summary>
    int TimeSoon = 30 * 60;
    private UECounter mCounter = new UECounter();

    public void SetAuctionInfo(AuctionDetail detail)
    {
        // A one-second period means the ending-soon flag is re-evaluated about once per second
        // while the cell exists.
        mCounter.period = 1000;
        mCounter.pause = false;
        mDetailInfo = detail;
        AuctionId = detail.info.auction_id;
        if (PriceLabel != null)
        {
            PriceLabel.text = detail.info.price.ToString();
        }
        mIvtrItem = UEIvtrItem.CreateItem((uint)detail.item.id, (uint)detail.item.expire_date, detail.item.total_count, detail.item.data.buffer);
        if (InventoryItem != null)
        {
            InventoryItem.SetItem(mIvtrItem, -1);
        }
        if (mIvtrItem != null)
        {
            if (LevelLabel != null)
            {
                // A required level is only shown for equipment; other items hide the label.
                if (mIvtrItem is UEIvtrEquip)
                {
                    LevelLabel.gameObject.SetActive(true);
                    LevelLabel.text = UEGlobal.GetString("LEVEL") + (mIvtrItem as UEIvtrEquip).LevelReq.ToString();
                }
                else
                {
                    LevelLabel.gameObject.SetActive(false);
                }                
            }
        }

        if (ItemBtn != null)
        {
            ItemBtn.SetOnClickCallback(InventoryClickHandler);
        }

        if (SellerLabel != null)
        {
            SellerLabel.text = UEDataUtil.UnmarshalString(detail.info.role_name);
        }

        CheckTime();
    }

    protected void Update()
    {
        if (mCounter != null)
	    {
		    uint deltaTime = (uint)(Time.deltaTime * 1000f);
            if (mCounter.IncCounter(deltaTime))
            {
                mCounter.Reset();
                CheckTime(); 
            }
	    }
    }

    private void CheckTime()
    {
        if (mDetailInfo == null || mDetailInfo.info == null || TimeOutSoon == null)
        {
            return;
        }
        int tmNow = UEGlobal.GetGame().GetServGMTTime();

        // Compares server time in seconds with the listing's end time. For example, 1200 seconds
        // left is within 1800 and shows the flag, and an end time already passed gives a negative
        // difference and shows it too.
        if (mDetailInfo.info.end_time - tmNow <= TimeSoon)
        {
            TimeOutSoon.SetActive(true);
        }
        else
        {
            TimeOutSoon.SetActive(false);
        }
    }

    private void InventoryClickHandler()
    {
        if (mIvtrItem != null)
        {
            UIUtility.ShowIvtrItemHover(mIvtrItem, DlgEquipHover.From.Other);
        }
    }

    public void Buy()
    {
        string FragBuyFormat = UEGlobal.GetString("AUCTION_BUY");
        // The total cost is the listing price times the item count; e.g. a price of 50 for 3 items
        // gives 150.
        int CostMoney = (int)mDetailInfo.info.price * InventoryItem.IvtrItem.Count;
        string itemInfo = string.Format(UEGlobal.GetString("NOTYFY_ITEM_MUL"), InventoryItem.IvtrItem.Name, InventoryItem.IvtrItem.Count);
        string strFragDesc = string.Format(FragBuyFormat, CostMoney, itemInfo);
        // AuctionId and CostMoney are passed along as info1 and info2 and come back to BuyComfirm,
        // which unboxes them as uint and int.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, strFragDesc, 
            UEGlobal.GetString("AUCTION_TITLE"), BuyComfirm, AuctionId, CostMoney);
    }

    private void BuyComfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1=null, object info2=null, object info3=null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            uint auctionId = (uint)info1;
            int CostMoney = (int)info2;

            long dummy = 0;
            // When the cash check fails the buy is not sent; when there is no treasure object the
            // check is skipped and the buy goes ahead.
            if (UEGlobal.GetHostTreasure() != null &&
                !UEGlobal.GetHostTreasure().CheckCash(CostMoney, ref dummy, false))
            {
	            return;
            }

            UEC2SCmd.AuctionBuy(auctionId);
        }
    }
}
