using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Charge (top-up) items in shop order, one Item element a product under the ChargeConfig root:
/// the store product id, name and description keys (resolved through the config text table),
/// the price, the cash it adds and the price rate as the store takes them, and the welfare
/// activity (card) it opens.
/// </summary>
public class UEChargeConf : UEXmlConfigBase
{
    public class ItemConf
    {
        /// <summary>
        /// Product id sent to the store.
        /// </summary>
        public string itemID;

        public string itemName;
        public string itemDes;
        public string itemPrice;

        /// <summary>
        /// Cash the purchase adds.
        /// </summary>
        public string cashAdd;

        public string priceRate;

        /// <summary>
        /// Welfare activity the purchase belongs to.
        /// </summary>
        public int activityID;
    }

    public List<ItemConf> data = new List<ItemConf>();

    public UEChargeConf()
    {
    }

    protected override void ParseData(XmlDocument document)
    {
        data.Clear();
        XmlElement root = document["ChargeConfig"];

        foreach (XmlElement element in root)
        {
            ItemConf item = new ItemConf();
            item.itemID = UEXmlTools.GetStr(element, "itemID");
            item.itemName = UEXmlConfigMan.GetInstance().GetConfigText(UEXmlTools.GetStr(element, "itemName"));
            item.itemDes = UEXmlConfigMan.GetInstance().GetConfigText(UEXmlTools.GetStr(element, "itemDes"));
            item.itemPrice = UEXmlTools.GetStr(element, "itemPrice");
            item.cashAdd = UEXmlTools.GetStr(element, "cashAdd");
            item.priceRate = UEXmlTools.GetStr(element, "priceRate");
            item.activityID = UEXmlTools.GetInt(element, "activityID");
            data.Add(item);
        }
    }

    /// <summary>
    /// The item at the given shop position; null outside the list.
    /// </summary>
    public ItemConf GetChargeItemData(int index)
    {
        if (index < 0 || index >= data.Count)
        {
            return null;
        }
        return data[index];
    }

    /// <summary>
    /// The item with the given product id; null when no item has it.
    /// </summary>
    public ItemConf GetChargeItemData(string itemID)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] != null && data[i].itemID == itemID)
            {
                return data[i];
            }
        }
        return null;
    }
}
