/*
 * Builds the common part of a flat JSON object for analytics records. Subclasses override
 * GetGrowthyStr, call the base first and append their own pairs, and GetSendStr wraps the whole
 * string in braces and logs it. Host ID, server cluster ID, VIP level and provider key are
 * captured at construction, while player level and client time are read at serialization.
 */
using System;
using System.Text;
using UnityEngine;

public class UEGrowthyLog
{
    public UEGrowthyLog()
    {
        UEServerInfo serverInfo = UEGlobal.GetHostPlayerServerInfo();

        // Without server info, mServerID stays 0 and is written as "0".
        if (null != serverInfo)
        {
            mServerID = serverInfo.ServerClusterId;
        }

        mCharacterUniqueID = UEGlobal.GetHostPlayerID().ToString();
        mAccountVipLevel = UEGlobal.GetHostVipLevel();

        if (SDKMan.GetInstance() != null)
        {
            ProviderKey = SDKMan.GetInstance().GetLineProviderKey();
        }
    }

    #region Properties
    public string mCharacterUniqueID
    {
        get;
        set;
    }

    public int mAccountVipLevel
    {
        get;
        set;
    }

    public DateTime mClientTime
    {
        get;
        set;
    }

    public int mServerID
    {
        get;
        set;
    }

    public string mLTag
    {
        get;
        set;
    }

    public GROWTHY_TYPE GType
    {
        get;
        private set;
    }

    public string ProviderKey
    {
        get;
        set;
    }
    #endregion

    #region Functions
    public string GetSendStr()
    {
        string eventStr = "{" + GetGrowthyStr() + "}";

        BelraVex.UELogMan.LogMsg("sendgrowthyevent: " + GetType() + " event: " + eventStr, BelraVex.LoggerFile.LF_DEFAULT);

        return eventStr;
    }

    public virtual string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();

        // Every pair here ends with a comma, so each override must append at least one more pair
        // and must end without a trailing comma.
        sb.Append(GetQuotationMark("L_TAG") + ":" + GetQuotationMark(mLTag) + ",");
        sb.Append(GetQuotationMark("L_SVR") + ":" + GetQuotationMark(mServerID.ToString()) + ",");
        sb.Append(GetQuotationMark("L_ULV") + ":" + UEGlobal.GetHostPlayerLevel() + ",");
        sb.Append(GetQuotationMark("L_STR1") + ":" + GetQuotationMark(mCharacterUniqueID) + ",");
        sb.Append(GetQuotationMark("L_NUM1") + ":" + mAccountVipLevel + ",");
        sb.Append(GetQuotationMark("L_CDT") + ":" + GetQuotationMark(GetLocalTimeStr()) + ",");
        
        return sb.ToString();
    }

    protected string GetLocalTimeStr()
    {
        // Uses local device time, written as eight date digits, a space and six time digits on a
        // 24-hour clock.
        return DateTime.Now.ToString("yyyyMMdd HHmmss");
    }

    protected string GetQuotationMark(string str)
    {
        return "\"" + str + "\"";
    }
    #endregion
}
