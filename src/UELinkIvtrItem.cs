/*
 * Item link that carries a pack type and slot, serialized as "<type|slot>", plus an item object
 * that DoLink shows in a hover panel. The factories set the colored name and color from the item
 * before CreateContent. A link built by parsing has no item object until SetItemInfo is called, so
 * until then DoLink does nothing.
 */
using System.Collections.Generic;

public class UELinkIvtrItem : UEEditItemBase
{
    public int slot;
    public IVTR_TYPE type;

    private UEIvtrItem mIvtrItem;

    public UELinkIvtrItem()
        : base(UEEditItemType.IvtrItem)
    { }

    /// <summary>
    /// If the pack slot holds no item, the stored item object is left unchanged.
    /// </summary>
    public void SetItemInfo(IVTR_TYPE ivrtType, int slot)
    {
        this.type = ivrtType;
        this.slot = slot;
        UEIvtrItem ivrtItem = UEGlobal.GetPackItem(this.type, slot);
        if (ivrtItem != null)
        {
            mIvtrItem = ivrtItem.Clone();
        }
    }

    public void SetItemInfo(UEIvtrItem ivtrItem)
    {
        // Stores the reference as given.
        mIvtrItem = ivtrItem;
    }

    public override string Serialize()
    {
        return base.Serialize() + string.Format("<{0}|{1}>", (int)type, slot);
    }

    /// <summary>
    /// type is reset to IVTR_INVALID before parsing, so a non-numeric type ends up invalid. A
    /// failed slot parse sets slot to 0.
    /// </summary>
    public override void UnserializeContent(string content)
    {
        base.UnserializeContent(content);
        List<string> list = SplitContent(content);
        if (list.Count >= 4)
        {
            string[] idStr = list[3].Split('|');
            if (idStr != null && idStr.Length == 2)
            {
                this.type = IVTR_TYPE.IVTR_INVALID;
                int typeInt = -1;
                if (int.TryParse(idStr[0], out typeInt))
                {
                    this.type = (IVTR_TYPE)typeInt;
                }
                int.TryParse(idStr[1], out this.slot);
            }
        }
    }

    public override void DoLink()
    {
        if (mIvtrItem != null)
        {
            UIUtility.ShowIvtrItemHover(mIvtrItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
        }
    }

    /// <summary>
    /// Name and Color must be set before CreateContent, because the payload and the markup read
    /// them.
    /// </summary>
    public static UELinkIvtrItem CreateLinkItem(UEIvtrItem ivtrItem)
    {
        UELinkIvtrItem link = UEEditItemBase.CreateItem(UEEditItemType.IvtrItem) as UELinkIvtrItem;
        if (link != null)
        {
            string colorName = string.Empty;
            string color = string.Empty;
            UEChatMan.TransformItemColorName(ivtrItem, out colorName, out color);
            link.Name = colorName;
            link.Color = color;
            link.SetItemInfo(ivtrItem);
            link.CreateContent();
        }
        return link;
    }

    /// <summary>
    /// Returns null when the slot is empty.
    /// </summary>
    public static UELinkIvtrItem CreateLinkItem(IVTR_TYPE ivrtType, int slot)
    {
        UEIvtrItem ivrtItem = UEGlobal.GetPackItem(ivrtType, slot);
        if (ivrtItem != null)
        {
            return CreateLinkItem(ivrtItem.Clone());
        }

        return null;
    }
}
