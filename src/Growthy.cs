/*
 * Builds hand-assembled key:value text records for Growthy logging. Each key is wrapped by
 * GetQuotationMark, string values are wrapped the same way, and numeric values are inserted bare.
 * The play-end and social classes append their fields directly after the base class's
 * GetGrowthyStr output. The user-info class snapshots cash and friend counts when it is
 * constructed. It then offers separate builders for a user summary object, an item array wrapped
 * under L_ITEM and a character array wrapped under L_CHAR.
 */
using System.Text;
using UnityEngine;
using BelraVex;

/// <summary>
/// Log record for the end of a play session; every field except the tag is read from the
/// UEPlayEndParam held in Param when the string is built.
/// </summary>
public class UEGrowthyPlayEndLog : UEGrowthyLog
{
    /// <summary>
    /// The log tag is taken from the parameter's LTG value, so each play-end record carries its own
    /// tag rather than a fixed one.
    /// </summary>
    public UEGrowthyPlayEndLog(UEPlayEndParam param) 
    {
        Param = param;
        mLTag = param.LTG.ToString();
    }

    public UEPlayEndParam Param
    {
        get;
        set;
    }

    /// <summary>
    /// Appends twenty pairs directly after the base output, adding no braces of its own; only the
    /// last pair (L_STR3) omits the trailing comma.
    /// </summary>
    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_ULV_S") + ":" + GetQuotationMark(Param.ULVS) + ",");
        sb.Append(GetQuotationMark("L_PID") + ":" + GetQuotationMark(Param.PID) + ",");
        sb.Append(GetQuotationMark("L_GMOD") + ":" + GetQuotationMark(Param.Mod.ToString()) + ",");
        sb.Append(GetQuotationMark("L_STG") + ":" + GetQuotationMark(Param.PlayedStage) + ",");
        sb.Append(GetQuotationMark("L_PWIN") + ":" + GetQuotationMark(Param.Win.ToString()) + ",");
        sb.Append(GetQuotationMark("L_PWIN_DTL") + ":" + GetQuotationMark(Param.WinDtl.ToString()) + ",");
        // SCR, KMON, CASH, GOLD, EXPR and PTM are concatenated without quotes, so they appear as
        // bare tokens in the output.
        sb.Append(GetQuotationMark("L_SCR") + ":" + Param.SCR + ",");
        sb.Append(GetQuotationMark("L_KMON") + ":" + Param.KMON + ",");
        sb.Append(GetQuotationMark("L_CASH_G") + ":" + Param.CASH + ",");
        sb.Append(GetQuotationMark("L_GOLD_G") + ":" + Param.GOLD + ",");
        sb.Append(GetQuotationMark("L_EXPR_G") + ":" + Param.EXPR + ",");
        sb.Append(GetQuotationMark("L_PTM") + ":" + Param.PTM + ",");
        sb.Append(GetQuotationMark("L_REP") + ":" + GetQuotationMark(Param.REP) + ",");
        sb.Append(GetQuotationMark("L_IREP") + ":" + GetQuotationMark(Param.IREP) + ",");
        sb.Append(GetQuotationMark("L_AUTO") + ":" + GetQuotationMark(Param.AUTO) + ",");
        // Items and the L_FCHAR value are flattened to single strings by the parameter object and
        // then quoted like any other string field.
        sb.Append(GetQuotationMark("L_ITEM") + ":" + GetQuotationMark(Param.GetItemStr()) + ",");
        sb.Append(GetQuotationMark("L_PGID") + ":" + GetQuotationMark(Param.PGID) + ",");
        sb.Append(GetQuotationMark("L_FCHAR") + ":" + GetQuotationMark(Param.GetFCharStr()) + ",");
        sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark(Param.STR2) + ",");
        sb.Append(GetQuotationMark("L_STR3") + ":" + GetQuotationMark(Param.STR3));
        return sb.ToString();
    }
}

/// <summary>
/// Social-action log with a fixed tag, a reason enum and a friend identifier.
/// </summary>
public class UEGrowthySocialLog : UEGrowthyLog
{

    public UEGrowthySocialLog() 
    {
        mLTag = "SOCIAL";
    }

    public GROWTHY_SOCIAL_RSN SocialType
    {
        get;
        set;
    }

    public string FRN_MID
    {
        get;
        set;
    }

    /// <summary>
    /// Emits the reason as the enum member name, followed by FRN_MID as the final pair with no
    /// trailing comma.
    /// </summary>
    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_RSN") + ":" + GetQuotationMark(SocialType.ToString()) + ",");
        sb.Append(GetQuotationMark("L_FRN_MID") + ":" + GetQuotationMark(FRN_MID));
        return sb.ToString();
    }
}

public class UEGrowthyUserInfoLog : UEGrowthyLog
{
    /// <summary>
    /// These defaults of "0" remain when the treasure or friend manager is missing at construction
    /// time.
    /// </summary>
    public string PCash = "0";
    public string FCash = "0";
    public string FRN = "0";
    public string LFRN = "0";
    /// <summary>
    /// The values are captured once here, so a log object built earlier does not reflect later
    /// changes to cash or friend counts.
    /// </summary>
    public UEGrowthyUserInfoLog()
    {
        if (UEGlobal.GetHostTreasure() != null)
        {
            PCash = UEGlobal.GetHostTreasure().GetTotalCashStr();
            FCash = UEGlobal.GetHostTreasure().GetMoneyStr();
        }
        if (UEGlobal.GetFriendMan() != null)
        {
            FRN = UEGlobal.GetFriendMan().GetFriendCount().ToString();
            LFRN = UEGlobal.GetFriendMan().GetThirdPartyFriendCount().ToString();
        }
    }

    /// <summary>
    /// Any prof value outside 1 to 5, or a missing host player, yields WARRIOR. For example, prof 3
    /// gives "WIZARD" and prof 7 gives "WARRIOR".
    /// </summary>
    public string GetProf(int prof)
    {
        GROWTHY_USERCHAR_PROFESSION pro = GROWTHY_USERCHAR_PROFESSION.WARRIOR;
        if (UEGlobal.GetHostPlayer()!=null)
        {
            switch (prof)
            {
                case 1:
                    pro = GROWTHY_USERCHAR_PROFESSION.WARRIOR;
                    break;
                case 2:
                    pro = GROWTHY_USERCHAR_PROFESSION.ROGUE;
                    break;
                case 3:
                    pro = GROWTHY_USERCHAR_PROFESSION.WIZARD;
                    break;
                case 4:
                    pro = GROWTHY_USERCHAR_PROFESSION.DANCER;
                    break;
                case 5:
                    pro = GROWTHY_USERCHAR_PROFESSION.ARCHER;
                    break;
            }
        }
        
        return pro.ToString();
    }

    /// <summary>
    /// Returns "[]" when either the host player or the host user is missing; otherwise it returns a
    /// one-element array describing the host player. Each result is also written through
    /// UELogMan.LogError before it is returned.
    /// </summary>
    public string GetCharacterString(GROWTHY_USERCHAR_STAT state)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("[");
        {
            UEHostPlayer p = UEGlobal.GetHostPlayer();
            UEHostUser u = UEGlobal.GetHostUser();
            if (p != null && u != null)
            {
                sb.Append("{");
                sb.Append(GetQuotationMark("L_SVR") + ":" + GetQuotationMark(mServerID.ToString()) + ",");
                sb.Append(GetQuotationMark("L_CDT") + ":" + GetQuotationMark(GetLocalTimeStr()) + ",");
                sb.Append(GetQuotationMark("L_MID") + ":" + GetQuotationMark(ProviderKey.ToString()) + ",");
                // L_CUID is always sent as an empty quoted string.
                sb.Append(GetQuotationMark("L_CUID") + ":" + GetQuotationMark(string.Empty) + ",");
                sb.Append(GetQuotationMark("L_CID") + ":" + GetQuotationMark(p.CID.ToString()) + ",");
                sb.Append(GetQuotationMark("L_LEV") + ":" + p.Level + ",");
                sb.Append(GetQuotationMark("L_HP") + ":" + p.CurHP + ",");
                sb.Append(GetQuotationMark("L_OFP") + ":" + p.ExtProp.dmgLow + ",");
                sb.Append(GetQuotationMark("L_DFP") + ":" + p.ExtProp.def + ",");
                sb.Append(GetQuotationMark("L_NUM1") + ":" + p.FightPower + ",");
                sb.Append(GetQuotationMark("L_STR1") + ":" + GetQuotationMark("Y") + ",");

                // L_STR2 records league membership: "Y" for any nonzero league ID and "N" for
                // zero.
                if (p.GetLeagueID() != 0)
                {
                    sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark("Y") + ",");
                }
                else
                {
                    sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark("N") + ",");
                }
                sb.Append(GetQuotationMark("L_CAT") + ":" + GetQuotationMark(GetProf(p.Profession)) + ",");              
                sb.Append(GetQuotationMark("L_STAT") + ":" + GetQuotationMark(state.ToString()));
                sb.Append("}");
            }
        }

        sb.Append("]");
        UELogMan.LogError("UserCharInfo----------" + sb.ToString());

        return sb.ToString();
    }

    /// <summary>
    /// Builds a one-element array for a single item event. itemID and itemLevel are quoted even
    /// when they hold numbers.
    /// </summary>
    public string GetItemString(GROWTHY_USERITEM_CLASS itemClass,GROWTHY_USERITEM_STATETYPE itemState,string itemID,string itemLevel)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("[{");
        sb.Append(GetQuotationMark("L_SVR") + ":" + GetQuotationMark(mServerID.ToString()) + ",");
        sb.Append(GetQuotationMark("L_MID") + ":" + GetQuotationMark(ProviderKey.ToString()) + ",");
        sb.Append(GetQuotationMark("L_CDT") + ":" + GetQuotationMark(GetLocalTimeStr()) + ",");
        sb.Append(GetQuotationMark("L_IUID") + ":" + GetQuotationMark(string.Empty) + ",");
        sb.Append(GetQuotationMark("L_IID") + ":" + GetQuotationMark(itemID.ToString()) + ",");        
        sb.Append(GetQuotationMark("L_LEV") + ":" + GetQuotationMark(itemLevel.ToString()) + ",");
        sb.Append(GetQuotationMark("L_CAT") + ":" + GetQuotationMark(itemClass.ToString()) + ",");
        sb.Append(GetQuotationMark("L_STAT") + ":" + GetQuotationMark(itemState.ToString()) + ",");

        // Only the EQUIP state ties the item to a character by using the host player ID; every
        // other state sends an empty L_CID.
        if (itemState == GROWTHY_USERITEM_STATETYPE.EQUIP)
        {
            sb.Append(GetQuotationMark("L_CID") + ":" + GetQuotationMark(UEGlobal.GetHostPlayerID().ToString()) + ",");
        }
        else
        {
            sb.Append(GetQuotationMark("L_CID") + ":" + GetQuotationMark(string.Empty) + ",");
        }

        // L_CNT is fixed at 1 for every item record.
        sb.Append(GetQuotationMark("L_CNT") + ":" + 1);
        sb.Append("}]");
        UELogMan.LogError("UserCharItemInfo----------" + sb.ToString());

        return sb.ToString();
    }

    /// <summary>
    /// Unlike the play-end and social logs, this builds a self-contained object without
    /// base.GetGrowthyStr. The VIP level, PCash, FCash, FRN and LFRN are inserted unquoted, and
    /// L_ULV is always empty.
    /// </summary>
    public string GetGrowthyUserInfoStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{");
        sb.Append(GetQuotationMark("L_SVR") + ":" + GetQuotationMark(mServerID.ToString()) + ",");
        sb.Append(GetQuotationMark("L_CDT") + ":" + GetQuotationMark(GetLocalTimeStr()) + ",");
        sb.Append(GetQuotationMark("L_NUM1") + ":" + mAccountVipLevel + ",");
        sb.Append(GetQuotationMark("L_MID") + ":" + GetQuotationMark(ProviderKey.ToString()) + ",");
        sb.Append(GetQuotationMark("L_ULV") + ":" + GetQuotationMark(string.Empty) + ",");
        sb.Append(GetQuotationMark("L_PCASH") + ":" + PCash + ",");
        sb.Append(GetQuotationMark("L_FCASH") + ":" + FCash + ",");
        sb.Append(GetQuotationMark("L_FRN") + ":" + FRN + ",");
        sb.Append(GetQuotationMark("L_LFRN") + ":" + LFRN);
        sb.Append("}");
        return sb.ToString();
    }

   /// <summary>
   /// Wraps the item array under the L_ITEM key inside its own braces, giving a shape like
   /// {key:[{...}]}.
   /// </summary>
   public string GetGrowthyItemStr(GROWTHY_USERITEM_CLASS itemClass,GROWTHY_USERITEM_STATETYPE itemState,string itemID,string itemLevel)
   {
       StringBuilder sb = new StringBuilder();
       sb.Append("{");
       sb.Append(GetQuotationMark("L_ITEM") + ":" + GetItemString(itemClass,itemState,itemID,itemLevel));
       sb.Append("}");
       return sb.ToString();
   }

   /// <summary>
   /// Wraps the character array under L_CHAR in the same way; if no host player or user exists, the
   /// result holds an empty array.
   /// </summary>
   public string GetGrowthyCharStr(GROWTHY_USERCHAR_STAT state)
   {
       StringBuilder sb = new StringBuilder();
       sb.Append("{");
       sb.Append(GetQuotationMark("L_CHAR") + ":" + GetCharacterString(state));
       sb.Append("}");
       return sb.ToString();
   }
}
