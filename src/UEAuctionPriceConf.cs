using System.Xml;

/// <summary>
/// Auction price table (AuctionPriceConfig), loaded with the other XML configs. The client reads
/// none of its values, so nothing is kept from it.
/// </summary>
public class UEAuctionPriceConf : UEXmlConfigBase
{
    public UEAuctionPriceConf()
    {
    }

    protected override void ParseData(XmlDocument document)
    {
    }
}
