/*
 * Shows the hover panel for an inventory item. UpdateItem looks up the item's UI data by template
 * id and passes the item and that data to the message, operation and link child panels that exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgItemHover : DlgPanel
{
    public enum From
    {
        ItemPack,
        Other
    }

    public UEIvtrItem IvtrItem;
    private DlgItemHover.From mFrom;
    private UIDataIvtrItem mItemData;
    private int mPackIndex;

    public DlgItemHover()
    {
    }

    public void Init(UEIvtrItem item, DlgItemHover.From from, int packIndex = -1)
    {
        this.mFrom = from;
        this.mPackIndex = packIndex;
        this.UpdateItem(item, this.mPackIndex);
    }

    public void UpdateItem(UEIvtrItem item, int packIndex)
    {
        this.mPackIndex = packIndex;
        this.IvtrItem = item;
        List<UIDataIvtrItem> lstIvtrItem = UIDataUtil.GetLstIvtrItem();
        UIDataIvtrItem uIDataIvtrItem = null;
        // No break, so with duplicate tids the last match wins; with no match the children receive
        // null data.
        for (int i = 0; i < lstIvtrItem.Count; i++)
        {
            if (lstIvtrItem[i].tid == item.Tid)
            {
                uIDataIvtrItem = lstIvtrItem[i];
            }
        }
        this.mItemData = uIDataIvtrItem;
        DlgItemHoverMsg dialog = base.GetDialog<DlgItemHoverMsg>();
        if (dialog != null)
        {
            dialog.Init(this.IvtrItem, uIDataIvtrItem);
        }
        DlgItemHoverOperation dialog2 = base.GetDialog<DlgItemHoverOperation>();
        if (dialog2 != null)
        {
            dialog2.Init(this.IvtrItem, this.mPackIndex);
            // Sell, navigation and other operations only appear when the hover was opened from the
            // item pack.
            dialog2.Show(this.mFrom == DlgItemHover.From.ItemPack);
        }
        DlgItemHoverLink dialog3 = base.GetDialog<DlgItemHoverLink>();
        if (dialog3 != null)
        {
            dialog3.Init(this.IvtrItem, uIDataIvtrItem);
        }
    }
}
