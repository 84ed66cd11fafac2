/*
 * Forwards task list and task variable data to the host task manager and applies money changes to
 * the host treasure. Money gains with certain reasons also open a tip. RegistGSCmdTask binds five
 * opcodes to these handlers.
 */
using UnityEngine;
using LANRAREL;

public class UEGSCmdTask
{
	public UEGSCmdTask()
	{
	}
	
	static public int On_GSCmd_ACTIVE_TASK_LIST( UEGSCmd gsCmd )
	{
        UEGSS2CTaskList cmd = gsCmd as UEGSS2CTaskList;
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if(hostTask != null)
        {
			hostTask.OnCmdActiveTaskList(cmd);
        }
		return 0;
	}

    static public int On_GSCmd_TASK_DELIVER_EXP(UEGSCmd gsCmd)
    {
        UEGSS2CTaskDeliverExp cmd = gsCmd as UEGSS2CTaskDeliverExp;
        return 0;
    }

    //玩家金钱变动
    static public int On_GSCmd_DELIVER_MONEY(UEGSCmd gsCmd)
    {
        UEGSS2CDeliverMoney cmd = gsCmd as UEGSS2CDeliverMoney;
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure != null)
        {
            // MoneyDeal receives the signed change first, and then Money is set to curMoney from
            // the server.
            treasure.MoneyDeal(cmd.amount);
            treasure.Money = cmd.curMoney;
        }
        // The tip needs a positive amount and one of the four listed reasons; losses and other
        // reasons show nothing. Example: 500 from mail shows the tip, but 500 from any other
        // reason does not.
        if (cmd.amount > 0)
        {
            switch((UENetDef.MoneyChangeReason)cmd.reason)
            {
                //在触发任务和邮件提示
                case UENetDef.MoneyChangeReason.MONEY_CHANGE_REASON_TASK:
                case UENetDef.MoneyChangeReason.MONEY_CHANGE_REASON_MAIL:
                case UENetDef.MoneyChangeReason.MONEY_CHANGE_REASON_INSTANCE_WIPEOUT:
                case UENetDef.MoneyChangeReason.MONEY_CHANGE_REASON_GIFT_CARD:
                    DlgTipMan dlg = UEGlobal.GetUIMan().OpenDialog<DlgTipMan>(false);
                    if (dlg != null)
                    {
                        dlg.ShowMoneyTip(cmd.amount);
                    }
                    break;
            }
        }

        return 0;
    }

    static public int On_GSCmd_TASK_DELIVER_REPUTATION(UEGSCmd gsCmd)
	{
		UEGSS2CTaskDeliverReputation cmd = gsCmd as UEGSS2CTaskDeliverReputation;
        return 0;
    }

    static public int On_GSCmd_TASK_VAR_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CTaskVARData cmd = gsCmd as UEGSS2CTaskVARData;
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask != null)
        {
            hostTask.OnCmdVARTaskData(cmd);
        }
        return 0;
    }

	static public void RegistGSCmdTask( UEGSCmdHandler handler )
	{
        if(handler == null)
			return;
		handler.RegisterCmdHandler( ( int )OPCODE.ACTIVE_TASK_LIST, On_GSCmd_ACTIVE_TASK_LIST );
		handler.RegisterCmdHandler( ( int )OPCODE.TASK_DELIVER_EXP, On_GSCmd_TASK_DELIVER_EXP );
		handler.RegisterCmdHandler( ( int )OPCODE.DELIVER_MONEY, On_GSCmd_DELIVER_MONEY );
		handler.RegisterCmdHandler( ( int )OPCODE.TASK_DELIVER_REPUTATION, On_GSCmd_TASK_DELIVER_REPUTATION );
        handler.RegisterCmdHandler((int)OPCODE.TASK_VAR_DATA, On_GSCmd_TASK_VAR_DATA);	
	}
}
