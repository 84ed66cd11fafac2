/*
 * Game-server command handlers for VIP and currency data. RegistGSCmdVIP binds command ids 223,
 * 230 and 231 to three static methods on a UEGSCmdHandler. Each method casts the command to its
 * server-to-client type, updates the global host data where present, and refreshes only those
 * dialogs that are currently open.
 */
using UnityEngine;

using LANRAREL;

public class UEGSCmdVIP
{

    public static void RegistGSCmdVIP(UEGSCmdHandler handler)
    {
        if (handler == null) { return; }
        handler.RegisterCmdHandler(223, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_VIPINFO));
        handler.RegisterCmdHandler(230, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_MIDASINFO));
        handler.RegisterCmdHandler(231, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_GET_MONEY));
    }

    /// <summary>
    /// Returns 0, the same value as PrtclRet.DONE, as do the other two handlers.
    /// </summary>
    public static int On_GSCmd_VIPINFO(UEGSCmd gsCmd)
    {
        UEGSS2CVIPInfo con = gsCmd as UEGSS2CVIPInfo;
        UEHostVip hostVip = UEGlobal.GetVipInfo();
        if (hostVip != null)
        {
            hostVip.UpdateInfo(con.viplevel, con.cash_add,con.vip_gift_received);
        }
        DlgVIPGift dlg = UEGlobal.GetUIMan().GetDialog<DlgVIPGift>();
        if (dlg != null)
        {
            dlg.UpDateUI();
        }
		DlgHostPlayer dlgHost = UEGlobal.GetUIMan().GetDialog<DlgHostPlayer>();
		if (dlgHost != null)
		{
			dlgHost.UpdateVip();
		}
        return 0;
    }

    public static int On_GSCmd_MIDASINFO(UEGSCmd gsCmd)
    {
        UEGSS2CMidasInfo con = gsCmd as UEGSS2CMidasInfo;
        DlgMidas dlg = UEGlobal.GetUIMan().GetDialog<DlgMidas>();
        if (dlg != null)
        {
            dlg.SetTimes(con.times_today);
        }
        return 0;
    }


    /// <summary>
    /// The treasure is updated through MoneyDeal before the Midas and strength-point dialogs are
    /// refreshed, so their refresh runs after the new amount is applied.
    /// </summary>
    public static int On_GSCmd_GET_MONEY(UEGSCmd gsCmd)
    {
        UEGSS2CMidasGetMoney con = gsCmd as UEGSS2CMidasGetMoney;
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure != null)
            hostTreasure.MoneyDeal(con.get_money);
        DlgMidas dlg = UEGlobal.GetUIMan().GetDialog<DlgMidas>();
        if (dlg != null)
        {
            dlg.SetGetMoney(con.use_cash, con.use_bindcash, con.get_money, con.times_today);
        }
        DlgStrengthPoint dlgMoney = UEGlobal.GetUIMan().GetDialog<DlgStrengthPoint>();
        if (dlgMoney != null)
        {
            dlgMoney.DisplayMoney();
        }
        return 0;
    }
}
