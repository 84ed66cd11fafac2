using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Item categories of the auction house in three levels: main types, their sub types and the
/// leaf types under those. Each Type element has an id and a name key resolved through the
/// config text table; its child Type elements are the next level.
/// </summary>
public class UEAuctionConf : UEXmlConfigBase
{
    public class AuctionConfType
    {
        public int id;
        public string name;
        public List<AuctionConfType> subList = new List<AuctionConfType>();
    }

    /// <summary>
    /// The main types, in file order.
    /// </summary>
    public List<AuctionConfType> DataList = new List<AuctionConfType>();

    public UEAuctionConf()
    {
    }

    protected override void ParseData(XmlDocument document)
    {
        DataList.Clear();
        XmlElement root = document["AuctionConfig"];
        ParseTypes(root, DataList);
    }

    private void ParseTypes(XmlElement parent, List<AuctionConfType> list)
    {
        foreach (XmlElement element in parent)
        {
            AuctionConfType type = new AuctionConfType();
            type.id = UEXmlTools.GetInt(element, "id");
            type.name = UEXmlConfigMan.GetInstance().GetConfigText(UEXmlTools.GetStr(element, "name"));
            ParseTypes(element, type.subList);
            list.Add(type);
        }
    }
}
