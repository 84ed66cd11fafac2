/*
 * Serializes an auction record by appending an always-empty L_STR2, the item name, the buyer info
 * and the item price to the base fields. The constructor's tag becomes L_TAG.
 */
using System.Text;

public class UEGrowthyAuctionLog : UEGrowthyLog
{
    public UEGrowthyAuctionLog(GROWTHY_AUCTION_TAG tag)
        : base()
    {
        mLTag = tag.ToString();
        UserLevel = UEGlobal.GetHostPlayerLevel();
    }

    #region Properties
    public int UserLevel
    {
        get;
        set;
    }

    public string ItemName
    {
        get;
        set;
    }

    public int ItemPrice
    {
        get;
        set;
    }


    public string BuyerInfo
    {
        get;
        set;
    }

    #endregion

    #region Functions
    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark(string.Empty) + ",");
        sb.Append(GetQuotationMark("L_STR3") + ":" + GetQuotationMark(ItemName) + ",");
        sb.Append(GetQuotationMark("L_STR4") + ":" + GetQuotationMark(BuyerInfo) + ",");
        // The price is written unquoted, as a JSON number, and carries no trailing comma because
        // it is the last pair before the brace GetSendStr adds.
        sb.Append(GetQuotationMark("L_NUM2") + ":" + ItemPrice);
        return sb.ToString();
    }

    #endregion
}
