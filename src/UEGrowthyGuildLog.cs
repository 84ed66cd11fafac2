/*
 * Serializes a guild record from a tag, a guild ID and a guild level fixed at construction,
 * appending them to the base log's common fields.
 */
using System.Text;

public class UEGrowthyGuildLog : UEGrowthyLog
{
    public UEGrowthyGuildLog(GROWTHY_GUILD_TAG tag, long guildid = 0, short guildlevel = 0)
        : base()
    {
        mLTag = tag.ToString();
        mGuildID = guildid;
        mGuildLevel = guildlevel;

    }

    #region Fields
    protected long mGuildID;
    protected short mGuildLevel;

    #endregion

    #region Functions
    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append(base.GetGrowthyStr());
        // A guild ID of 0, the constructor default, is written as an empty string rather than "0".
        // The level on the next line is written unquoted.
        sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark(mGuildID == 0 ? string.Empty : mGuildID.ToString()) + ",");
        sb.Append(GetQuotationMark("L_NUM2") + ":" + mGuildLevel + ",");
        sb.Append(GetQuotationMark("L_STR3") + ":" + GetQuotationMark(string.Empty));
        return sb.ToString();
    }
    #endregion
}
