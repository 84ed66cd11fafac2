/*
 * Serializes an achievement record by appending its category, name, a fixed result and an ID to
 * the common fields built by the base log. The tag passed to the constructor becomes the record's
 * L_TAG.
 */
using System.Text;

public class UEGrowthyAchievementLog : UEGrowthyLog
{
    public UEGrowthyAchievementLog(GROWTHY_ACHIEVEMENT_TAG tag)
        : base()
    {
        mLTag = tag.ToString();
    }
    #region Properties
    public string Name
    {
        get;
        set;
    }

    public string ID
    {
        get;
        set;
    }

    public GROWTHY_ACHIEVEMENT_CAT LCat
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
        sb.Append(GetQuotationMark("L_CAT") + ":" + GetQuotationMark(LCat.ToString()) + ",");
        sb.Append(GetQuotationMark("L_ANM") + ":" + GetQuotationMark(Name) + ",");
        sb.Append(GetQuotationMark("L_ARLT") + ":" + GetQuotationMark("SUCCESS") + ",");
        // The last pair has no trailing comma, so GetSendStr can close the object with a brace
        // directly after it.
        sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark(ID));
        
        return sb.ToString();
    }

    #endregion
}
