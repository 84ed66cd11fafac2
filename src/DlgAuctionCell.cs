/*
 * Represents one of the player's own auction slots. SetAuctionInfo marks the slot as selling,
 * writes the price into the on-sale, timed-out and sold labels alike, builds an inventory item
 * from the auction's item data and then calls Refresh. Refresh toggles the item and the state
 * nodes according to status.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgAuctionCell : MonoBehaviour
{
    public DlgInventoryItem InventoryItem;
    public GameObject OnSellNode;
    public UILabel OnSell_PriceLabel;
    public UILabel OnSell_TimeLabel;
    public GameObject TimeOutNode;
    public UILabel TimeOut_PirceLabel;
    public GameObject SoldNode;
    public UILabel Sold_PriceLabel;
    public DlgButton Sold_GetBtn;

    /// <summary>
    /// Refresh handles only NOITEM and SELL; LOCK, OFF and SOLD leave the nodes as they were.
    /// </summary>
    public enum AUCTIONCELL_STATE
    {
        LOCK,
        NOITEM,
        SELL,//正在出售
        OFF, //超时
        SOLD,//已卖出
    }

    public uint AuctionId
    {
        get;
        set;
    }

    public AUCTIONCELL_STATE status;

    public void SetAuctionInfo(AuctionDetail detail)
    {
        status = AUCTIONCELL_STATE.SELL;
        if (OnSell_PriceLabel != null)
        {
            OnSell_PriceLabel.text = detail.info.price.ToString();
        }
        if (TimeOut_PirceLabel != null)
        {
            TimeOut_PirceLabel.text = detail.info.price.ToString();
        }
        if (Sold_PriceLabel != null)
        {
            Sold_PriceLabel.text = detail.info.price.ToString();
        }
        if (InventoryItem != null)
        {
            UEIvtrItem ivtrItem = UEIvtrItem.CreateItem((uint)detail.item.id, (uint)detail.item.expire_date, detail.item.total_count, detail.item.data.buffer);
            InventoryItem.SetItem(ivtrItem, -1);
        }

        Refresh();
    }

    public void Refresh()
    {
        // Unlike SetAuctionInfo, this switch uses InventoryItem and the three nodes without null
        // checks, so they must be assigned before a handled status is refreshed.
        switch (this.status)
        {
            case AUCTIONCELL_STATE.NOITEM:
                InventoryItem.gameObject.SetActive(false);
                OnSellNode.SetActive(false);
                SoldNode.SetActive(false);
                TimeOutNode.SetActive(false);
                break;
            case AUCTIONCELL_STATE.SELL:
                InventoryItem.gameObject.SetActive(true);
                OnSellNode.SetActive(true);
                SoldNode.SetActive(false);
                TimeOutNode.SetActive(false);
                break;
        }
    }
}
