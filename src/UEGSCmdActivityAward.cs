/*
 * Static handlers for two activity-award server commands, bound to their command ids by
 * RegistGSCmdActivityAward. Award info is copied record by record into welfare server data and
 * handed to the welfare manager. A charge award result turns each returned object into an item and
 * announces it to the player. Both handlers return 0 whatever they find.
 */
using UnityEngine;
using LANRAREL;

// Activity Award GS CMD handler
public class UEGSCmdActivityAward
{
    #region GSCMD_HANDLER
    public static int On_GSCmd_ACTIVITY_AWARD_INFO(UEGSCmd gsCmd)
    {
        // The as cast gives null for any other command type, and the guard below then makes the
        // handler a no-op.
        UEGSS2CActivityAwardInfo info = gsCmd as UEGSS2CActivityAwardInfo;

        if (UEGlobal.GetWelfareMan() != null && info != null && info.info != null)
        {
            UEWelfareActivity.ServerDataInfo[] datas = new UEWelfareActivity.ServerDataInfo[info.info.Length];
            for (int i = 0; i < info.info.Length; ++i)
            {
                datas[i] = new UEWelfareActivity.ServerDataInfo();
                datas[i].tid = info.info[i].tid;
                datas[i].award_qualification = info.info[i].award_qualification;
                datas[i].award_value = info.info[i].award_value;
                datas[i].award_idx = info.info[i].award_idx;
                datas[i].award_mask = info.info[i].award_mask;
                datas[i].last_award_time = info.info[i].last_award_time;
            }

            // A positive all becomes true, and an empty info array still reaches the welfare
            // manager as an empty array.
            UEGlobal.GetWelfareMan().OnReceiveServerData(info.all > 0, datas, true);
        }

        return 0;
    }

    // handler: charge award succeed
    static int On_GSCmd_ACCEPT_CHARGE_AWARD_RESULT(UEGSCmd gsCmd)
    {
        UEGSS2CAcceptChargeAwardResult result = gsCmd as UEGSS2CAcceptChargeAwardResult;
        if (result != null && result.objs != null)
        {
            for (int i = 0; i < result.objs.Length; ++i)
            {
                UEIvtrItem item = UEIvtrItem.CreateItem(result.objs[i].tid, 0, result.objs[i].count);
                // An object whose item can't be created is skipped, and the remaining objects are
                // still announced.
                if (item == null)
                {
                    continue;
                }
                UEGlobal.NotifyGetItem(item, result.objs[i].count);
            }
        }
        return 0;
    }
    #endregion

    #region PUBLIC_INTERFACE
    public static void RegistGSCmdActivityAward(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        handler.RegisterCmdHandler((int)GCMD_ACTIVITY_DEFINE.S2C_GET_ACTIVITY_AWARD_DATA,      new UEGSCmdHandler.GSCmdHandler(On_GSCmd_ACTIVITY_AWARD_INFO));
        handler.RegisterCmdHandler((int)GCMD_ACTIVITY_DEFINE.S2C_GET_CHARGE_DATAINFO_RESULT,   new UEGSCmdHandler.GSCmdHandler(On_GSCmd_ACCEPT_CHARGE_AWARD_RESULT));
    }
    #endregion
}
