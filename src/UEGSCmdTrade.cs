/*
 * Applies money pickups and spending reported by the server to the host treasure, and echoes each
 * spend into the local chat channel.
 */
using UnityEngine;
using LANRAREL;

public class UEGSCmdTrade
{
	public UEGSCmdTrade()
	{
	}

    //拾取金币
    static public int On_GSCmd_PICKUP_MONEY(UEGSCmd gsCmd)
    {
        UEGSS2CPickupMoney cmd = gsCmd as UEGSS2CPickupMoney;
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure != null)
        {
            treasure.MoneyDeal(cmd.amount);
        }
        return 0;
    }

    //金币消耗
    static public int On_GSCmd_SPEND_MONEY(UEGSCmd gsCmd)
    {
        UEGSS2CSpendMoney cmd = gsCmd as UEGSS2CSpendMoney;
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure != null)
        {
            // Cost is negated so that MoneyDeal sees spending as a negative change; for example,
            // cost 30 becomes -30.
            treasure.MoneyDeal(-cmd.cost);
        }
        // The chat line is added even when no treasure exists.
        string mes = "Spend Money: " + cmd.cost;
        UEGlobal.AddChatMessage(mes, UENetDef.ChatChannel.LOCAL);
        return 0;
    }

    static public void RegistGSCmdTrade(UEGSCmdHandler handler)
    {
        if (handler == null)
            return;
        handler.RegisterCmdHandler((int)OPCODE.PICKUP_MONEY, On_GSCmd_PICKUP_MONEY);
        handler.RegisterCmdHandler((int)OPCODE.SPEND_MONEY, On_GSCmd_SPEND_MONEY);
    }
}
