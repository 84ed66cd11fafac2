/*
 * Fills the hover's header from an item and its optional UI data. It shows name, icon, count,
 * level and descriptions. When no UI data exists the level and description widgets are hidden.
 * Name, icon and count are always set from the item itself.
 */
using UnityEngine;

public class DlgItemHoverMsg : DlgChild
{
    public DlgInventoryItem InventoryItem;
    public UILabel Name;
    public UISprite LockIcon;
    public UILabel Num;
    public UILabel Lv;
    public DlgContainer LvRoot;
    public UILabel Desc;
    public UILabel ExtraDesc;

    public DlgItemHoverMsg()
    {
    }

    public void Init(UEIvtrItem item, UIDataIvtrItem itemData)
    {
        if (item == null)
        {
            return;
        }
        if (itemData != null)
        {
            if (this.LvRoot != null)
            {
                // The level container shows only for levels above 0, while the label itself is
                // activated and filled regardless.
                this.LvRoot.Show(itemData.level > 0);
            }
            if (this.Lv != null)
            {
                this.Lv.gameObject.SetActive(true);
                this.Lv.text = itemData.level.ToString();
            }
            if (this.Desc != null)
            {
                this.Desc.gameObject.SetActive(true);
                this.Desc.text = UIUtility.ParseText(itemData.desc);
            }
            if (this.ExtraDesc != null)
            {
                this.ExtraDesc.gameObject.SetActive(true);
                this.ExtraDesc.text = itemData.extraDesc;
            }
        }
        else
        {
            if (this.LvRoot != null)
            {
                this.LvRoot.Show(false);
            }
            if (this.Lv != null)
            {
                this.Lv.gameObject.SetActive(false);
            }
            if (this.Desc != null)
            {
                this.Desc.gameObject.SetActive(false);
            }
            if (this.ExtraDesc != null)
            {
                this.ExtraDesc.gameObject.SetActive(false);
            }
        }
        if (this.Name != null)
        {
            this.Name.text = item.Name;
            // The template id is passed to UIUtility.AppendDebugID along with the name label.
            UIUtility.AppendDebugID(this.Name, item.Tid);
        }
        if (this.InventoryItem != null)
        {
            this.InventoryItem.SetItem(item, -1);
        }
        if (this.Num != null)
        {
            this.Num.text = item.Count.ToString();
        }
    }
}
