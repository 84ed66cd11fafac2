/*
 * Handles lucky draw packets. The data packet copies the free-draw cooldown timestamps and
 * remaining free counts for money and cash draws into the lottery object, then refreshes the
 * lottery dialog; the result packet is forwarded to the lottery. RegisterPrtclLuckyDraw binds both
 * handlers to their command ids.
 */
using LANRAREL;
using UnityEngine;

public class UEGSCmdLuckyDraw
{
    //-------------------------------------------------------------------
    // On_GSCmd_LuckyDrawData
    //-------------------------------------------------------------------
    private static int On_GSCmd_LuckyDrawData(UEGSCmd gsCmd)
    {
        UEGSS2CLuckyDrawData PMsg = gsCmd as UEGSS2CLuckyDrawData;
        
        // A packet of the wrong type, or a missing lottery, is ignored and still reported as
        // success.
        if (PMsg == null || UEGlobal.GetLottery() == null)
            return PacketProcessFactory.ERROR_SUCCESS;

        UEGlobal.GetLottery().MoneyCoolTime = PMsg.next_free_single_money_draw_timestamp;
        UEGlobal.GetLottery().MoneyLeftTimes = PMsg.free_single_money_draw_times;
        UEGlobal.GetLottery().CashCoolTime = PMsg.next_free_single_cash_draw_timestamp;
        UEGlobal.GetLottery().CashLeftTimes = PMsg.free_single_cash_draw_times;

        DlgLottery pDlgLuckyDraw = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (pDlgLuckyDraw != null)
        {
            // The dialog refreshes after all four lottery fields are set, whether or not it is
            // visible.
            pDlgLuckyDraw.UpdateView();
        }

        return PacketProcessFactory.ERROR_SUCCESS;        
    }

    //-------------------------------------------------------------------
    // On_GSCmd_LuckyDrawResult
    //-------------------------------------------------------------------
    private static int On_GSCmd_LuckyDrawResult(UEGSCmd gsCmd)
    {
        UEGSS2CLuckyDrawResult PMsg = gsCmd as UEGSS2CLuckyDrawResult;

        if (PMsg == null || UEGlobal.GetLottery() == null)
            return PacketProcessFactory.ERROR_SUCCESS;

        // Result handling happens entirely inside the lottery object's own method.
        UEGlobal.GetLottery().On_GSCmd_LuckyDrawResult(PMsg);        

        return PacketProcessFactory.ERROR_SUCCESS;        
    }


    //-------------------------------------------------------------------
    // RegisterPrtclLuckyDraw
    //-------------------------------------------------------------------
    public static void RegisterPrtclLuckyDraw(UEGSCmdHandler handler)
    {
        if (handler == null)
            return;
        handler.RegisterCmdHandler(146, On_GSCmd_LuckyDrawResult);
        handler.RegisterCmdHandler(145, On_GSCmd_LuckyDrawData);
    }
}
