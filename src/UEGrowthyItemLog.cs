/*
 * Serializes an item record from a UEItemParam. The constructor takes L_TAG from the parameter's
 * TAG, and GetGrowthyStr reads category, item ID, name, levels, count, result, reason, reason
 * detail and L_STR2 from Param when it runs, after the base log's common fields.
 */
using System.Text;

public class UEGrowthyItemLog : UEGrowthyLog
{
    /// <summary>
    /// param must be non-null, since its TAG is read here.
    /// </summary>
    public UEGrowthyItemLog(UEItemParam param)
        : base()
    {
        Param = param;
        mLTag = param.TAG.ToString();
    }

    #region Properties
    public UEItemParam Param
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
        sb.Append(GetQuotationMark("L_ICAT") + ":" + GetQuotationMark(Param.CAT.ToString()) + ",");
        sb.Append(GetQuotationMark("L_ITEM") + ":" + GetQuotationMark(Param.ITEM_ID) + ",");
        sb.Append(GetQuotationMark("L_ITEM_NM") + ":" + GetQuotationMark(Param.ITEM_NM) + ",");
        sb.Append(GetQuotationMark("L_ILV") + ":" + GetQuotationMark(Param.ILV) + ",");
        sb.Append(GetQuotationMark("L_ILV_S") + ":" + GetQuotationMark(Param.ILV_S) + ",");
        // ITEM_C is the only item field written unquoted, as a number.
        sb.Append(GetQuotationMark("L_ITEM_C") + ":"  + Param.ITEM_C + ",");
        sb.Append(GetQuotationMark("L_RSLT") + ":" + GetQuotationMark(Param.RSLT.ToString()) + ",");
        sb.Append(GetQuotationMark("L_RSN") + ":" + GetQuotationMark(Param.RSN.ToString()) + ",");
        sb.Append(GetQuotationMark("L_RSN_DTL") + ":" + GetQuotationMark(Param.RSN_DTL) + ",");
        sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark(Param.STR2));

        return sb.ToString();
    }
    #endregion
}
