/*
 * Lets the player pay the 3V3 arena entry ticket in either of two currencies, for each one either
 * by buying it or by using a ticket item already in the bag. OnInit reads ARENA_CONFIG for the
 * prices and ticket item IDs. For each currency it shows the item button when the normal pack
 * holds at least one such item, and the purchase button otherwise. Every handler first asks the
 * arena manager whether the arena is open. Purchases then check the balance and confirm through a
 * message box before sending Arena3V3PayTicket, while the item buttons send it directly.
 */
using System;
using UnityEngine;

public class DlgArena3V3Ticket : DlgPanel 
{
    public DlgButton MoneyTicketBtn;
    public UILabel MoneyLabel;
    public DlgButton MoneyItemBtn;
    public DlgButton CashTicketBtn;
    public UILabel CashLabel;
    public DlgButton CashItemBtn;

    /// <summary>
    /// Arena config shared by OnInit and the handlers. While it is null, the purchase handlers
    /// return without showing a popup.
    /// </summary>
    private ARENA_CONFIG mConfig;

    public override void OnInit()
    {
        base.OnInit();

        if (null != MoneyTicketBtn)
        {
            MoneyTicketBtn.SetOnClickCallback(MoneyTicketHandler);
        }
        if (null != MoneyItemBtn)
        {
            MoneyItemBtn.SetOnClickCallback(MoneyItemHandler);
        }
        if (null != CashTicketBtn)
        {
            CashTicketBtn.SetOnClickCallback(CashTicketHandler);
        }
        if (null != CashItemBtn)
        {
            CashItemBtn.SetOnClickCallback(CashItemHandler);
        }

        mConfig = UEDataUtil.GetArenaConfig();
        // Without a config, the callbacks stay registered but the prices and button visibility are
        // left unchanged.
        if (null == mConfig)
            return;

        if (null != MoneyLabel)
        {
            MoneyLabel.text = mConfig.money_ticket_price.ToString();
        }

        if (null != CashLabel)
        {
            CashLabel.text = mConfig.cash_ticket_price.ToString();
        }

        int moneyNum = 0;
        int cashNum = 0;
        //获得物品
        UEInventory bag = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (null != bag)
        {
            moneyNum = bag.GetItemTotalNum((uint)mConfig.money_ticket_tid);
            cashNum = bag.GetItemTotalNum((uint)mConfig.cash_ticket_tid);
        }

        // Exactly one button per currency is shown. For example, owning 2 money ticket items shows
        // MoneyItemBtn and hides MoneyTicketBtn.
        if (moneyNum > 0)
        {
            if (null != MoneyItemBtn)
            {
                MoneyItemBtn.Show(true);
            }
            if (null != MoneyTicketBtn)
            {
                MoneyTicketBtn.Show(false);
            }
            
        }
        else
        {
            if (null != MoneyItemBtn)
            {
                MoneyItemBtn.Show(false);
            }
            if (null != MoneyTicketBtn)
            {
                MoneyTicketBtn.Show(true);
            }
        }

        if (cashNum > 0)
        {
            if (null != CashItemBtn)
            {
                CashItemBtn.Show(true);
            }
            if (null != CashTicketBtn)
            {
                CashTicketBtn.Show(false);
            }
        }
        else
        {
            if (null != CashItemBtn)
            {
                CashItemBtn.Show(false);
            }
            if (null != CashTicketBtn)
            {
                CashTicketBtn.Show(true);
            }
        }
    }

    //文钱入口票
    private void MoneyTicketHandler()
    {
        // When no arena manager exists, this check is skipped and the handler carries on.
        if (UEGlobal.GetArenaMan() != null && !UEGlobal.GetArenaMan().ArenaTimeOpen(true))
            return;

        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (null == mConfig || null == hostTreasure)
            return;

        // The confirmation popup appears only when CheckMoney passes; otherwise nothing further
        // happens in this handler.
        if (hostTreasure.CheckMoney(mConfig.money_ticket_price, true))
        {
            //弹窗
            string title = UEGlobal.GetString("ARENA_TICKET_TITLE");
            string desc = string.Empty;
            DateTime time = UEGlobal.GetGame().GetServLocalTime();
            UEClientSpecialConf clientSpecialConf = UEGlobal.GetClientSpecialConf();
            // The end-warning text is chosen when the arena counts as ended at server time plus
            // Arean3v3HintTime seconds, that is, when it ends within that window.
            if (null != clientSpecialConf && UEGlobal.GetArenaMan().isAreanEnd(time.AddSeconds(clientSpecialConf.Arean3v3HintTime)))
            {
                desc = string.Format(UEGlobal.GetString("ARENA_BUY_MONEY_TICKET_END"), mConfig.money_ticket_price);
            }
            else
            {
                desc = string.Format(UEGlobal.GetString("ARENA_BUY_MONEY_TICKET"), mConfig.money_ticket_price);
            }

            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, desc, title, BuyMoneyTicket, null, null, null, false, false, false);
        }
    }

    //购买钱票入口
    private void BuyMoneyTicket(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Only the OK button sends the pay command; cancel does nothing.
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.Arena3V3PayTicket(UEArenaMan.TICKET_TYPE.MONEY);
        }
    }

    //使用物品入口
    private void MoneyItemHandler()
    {
        if (UEGlobal.GetArenaMan() != null && !UEGlobal.GetArenaMan().ArenaTimeOpen(true))
            return;

        // Using an owned ticket item sends the command with no balance check and no confirmation.
        UEC2SCmd.Arena3V3PayTicket(UEArenaMan.TICKET_TYPE.MONEY_ITEM);
    }

    //元宝购买入口
    private void CashTicketHandler()
    {
        if (UEGlobal.GetArenaMan() != null && !UEGlobal.GetArenaMan().ArenaTimeOpen(true))
            return;

        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (null == mConfig || null == hostTreasure)
            return;

        long cost = 0;
        // CheckCash writes into cost through ref. The cost and the price minus the cost are passed
        // to the message box as its extra arguments.
        if (hostTreasure.CheckCash(mConfig.cash_ticket_price, ref cost, true, true))
        {
            //弹窗
            string title = UEGlobal.GetString("ARENA_TICKET_TITLE");
            string desc = string.Empty;
            DateTime time = UEGlobal.GetGame().GetServLocalTime();
            UEClientSpecialConf clientSpecialConf = UEGlobal.GetClientSpecialConf();
            if (null != clientSpecialConf && UEGlobal.GetArenaMan().isAreanEnd(time.AddSeconds(clientSpecialConf.Arean3v3HintTime)))
            {
                desc = string.Format(UEGlobal.GetString("ARENA_BUY_CASH_TICKET_END"), mConfig.cash_ticket_price);
            }
            else
            {
                desc = string.Format(UEGlobal.GetString("ARENA_BUY_CASH_TICKET"), mConfig.cash_ticket_price);
            }

            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, desc, title, BuyCashTicket, cost, mConfig.cash_ticket_price - cost, null, false, false, false);
        }
    }

    //确认购买元宝票
    private void BuyCashTicket(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.Arena3V3PayTicket(UEArenaMan.TICKET_TYPE.CASH);
        }
    }

    //元宝物品入口
    private void CashItemHandler()
    {
        // Works like MoneyItemHandler but uses the CASH_ITEM ticket type.
        if (UEGlobal.GetArenaMan() != null && !UEGlobal.GetArenaMan().ArenaTimeOpen(true))
            return;

        UEC2SCmd.Arena3V3PayTicket(UEArenaMan.TICKET_TYPE.CASH_ITEM);
    }
}
