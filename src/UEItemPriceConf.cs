/*
 * Loads item prices and purchase limits from the first PriceList under ItemPriceConfig into a map
 * keyed by item tid, and answers price and max-count queries from that map.
 */
using System.Collections.Generic;
using System.Xml;
public class UEItemPriceConf : UEXmlConfigBase {
    private class ItemBuyInfo{
        public int price;
        public int maxCount;
    }
    /// <summary>
    /// Null until the first ParseData, which builds a new dictionary each time. Both getters need a
    /// parse to have run first.
    /// </summary>
    private Dictionary<int, ItemBuyInfo> mDictItemPrice;

    public UEItemPriceConf()
    {
    }

    private void InitDic()
    {
        mDictItemPrice = new Dictionary<int, ItemBuyInfo>();
    }

    protected override void ParseData(System.Xml.XmlDocument document)
    {
        InitDic();
        System.Xml.XmlElement root = document["ItemPriceConfig"];

        // Only the first PriceList found is read; any later ones are ignored.
        XmlNodeList list = root.GetElementsByTagName("PriceList");
        mDictItemPrice.Clear();

        if ((list != null) && (list.Count > 0))
        {
            System.Xml.XmlNode priceList = list[0];
            if (priceList != null)
            {
                foreach (System.Xml.XmlElement element in priceList)
                {
                    int tid = UEXmlTools.GetInt(element, "tid");
                    int price = UEXmlTools.GetInt(element, "needCash");
                    int maxCount = UEXmlTools.GetInt(element, "maxCount", false);

                    ItemBuyInfo buyInfo = new ItemBuyInfo();
                    buyInfo.maxCount = maxCount;
                    buyInfo.price = price;
                    // Add throws on a repeated tid, so each tid must appear only once in the list.
                    mDictItemPrice.Add(tid, buyInfo);
                }
            }
        }
    }
	
	public int GetPrice(int tid){
        ItemBuyInfo itemBuyInfo;
        mDictItemPrice.TryGetValue(tid, out itemBuyInfo);
        if (itemBuyInfo == null)
        {
            // An unknown tid yields price 0, the same result as a listed item priced at 0.
            return 0;
        }
        return itemBuyInfo.price;
	}
	

    public int GetMaxCount(int tid)
    {
        ItemBuyInfo itemBuyInfo;
        mDictItemPrice.TryGetValue(tid, out itemBuyInfo);
        if (itemBuyInfo == null)
        {
            // An unknown tid yields -1, which lets callers tell it apart from a listed maxCount of
            // 0.
            return -1;
        }
        return itemBuyInfo.maxCount;
    }
}
