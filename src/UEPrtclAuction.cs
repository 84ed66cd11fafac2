/*
 * Client-side handlers for auction replies and notices from the server. RegisterPrtclPlatform
 * binds ten protocol ids to static methods, all with the GAME logic state. A typical handler casts
 * the protocol, reports a non-zero retcode through the net-error text and stops. Otherwise it
 * updates the shared UEAuctionMan list or counters, refreshes the sell or filter dialog if open,
 * and sends a UEGrowthyMan auction event. Every handler returns 0, whether or not the request
 * succeeded.
 */
using LANRAREL;
using System;
using System.Collections.Generic;

using System.Text;

using UnityEngine;

public class UEPrtclAuction
{
    /// <summary>
    /// Only MAILBOX_AUCTION_SELLER's value 5 is used in this class, as the literal compared with
    /// mail.header.sender in On_Protocol_OpenSelfShop_Re.
    /// </summary>
    public enum MAIL_SENDER_TYPE
    {
        MAILBOX_NORMAL                        = 1,  // 用户间邮件
        MAILBOX_SYSTEM                        = 2,  // 系统邮件
        MAILBOX_SYSTEM_AUCTION_CLOSE          = 3,  // 下架后的拍卖物品邮件
        MAILBOX_SYSTEM_AUCTION_TIMEOUT        = 4,  // 拍卖到期拍卖物品邮件
        MAILBOX_AUCTION_SELLER         = 5,  // 拍卖卖家后运费的拍卖物品邮件
        MAILBOX_AUCTION_BUYER      = 5405,  // 拍卖买家后得拍卖物品邮件
    }

    /// <summary>
    /// Rebuilds the seller's shop view. The unlocked bar count from the server is stored with 16
    /// added, so 4 unlocked gives HostBarlock 20. The list is only built when DlgAuctionSell is
    /// open. Live auctions come first as SELL entries, then mails, where sender 5 marks a SOLD
    /// entry and any other sender an OFF entry. With no auction manager every entry is skipped and
    /// the dialog receives an empty list.
    /// </summary>
    static int On_Protocol_OpenSelfShop_Re(LANRAREL.Protocol protocol)
    {
        AuctionOpenSelfShop_Re re = protocol as AuctionOpenSelfShop_Re;
        if (re == null) { return 0; }

        if (UEGlobal.GetAuctionMan() != null)
        {
            UEGlobal.GetAuctionMan().HostBarlock = re.auction_bar_unlocked + 16;
        }
     

        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            List<UEAuctionMan.AuctionInfo> infoList = new List<UEAuctionMan.AuctionInfo>();
            for (int i = 0; i < re.auction_details.Count; i++)
            {
                LANRAREL.Rpcdata.AuctionDetail auctionDetail = re.auction_details[i] as LANRAREL.Rpcdata.AuctionDetail;
                if (UEGlobal.GetAuctionMan() != null)
                { 
                    UEAuctionMan.AuctionInfo info = UEGlobal.GetAuctionMan().GetAuctionInfo(auctionDetail, UEAuctionMan.AUCTIONCELL_STATE.SELL);
                    infoList.Add(info);
                }
            }

            List<LANRAREL.Rpcdata.Mail> listMails = new List<LANRAREL.Rpcdata.Mail>();
            for (int i = 0; i < re.auction_mails.Count; i++)
            {
                LANRAREL.Rpcdata.Mail mail = re.auction_mails[i] as LANRAREL.Rpcdata.Mail;
                if (UEGlobal.GetAuctionMan() != null)
                {
                    if (mail.header.sender == 5)
                    {
                        UEAuctionMan.AuctionInfo info = UEGlobal.GetAuctionMan().GetAuctionInfo(mail, UEAuctionMan.AUCTIONCELL_STATE.SOLD);
                        infoList.Add(info);
                    }
                    else
                    {
                        UEAuctionMan.AuctionInfo info = UEGlobal.GetAuctionMan().GetAuctionInfo(mail, UEAuctionMan.AUCTIONCELL_STATE.OFF);
                        infoList.Add(info);
                    }
                }
            }

            dlg.SetAuctionInfo(infoList);
        }

        return 0;
    }

    /// <summary>
    /// The settings dialog is closed before the retcode test, so it closes on failure too. On
    /// success the new SELL entry is appended to AuctionList and passed to the sell dialog; the
    /// notice and the SELL event with zero item data are sent only when an auction manager exists.
    /// </summary>
    static int On_Protocol_AuctionOpen_Re(LANRAREL.Protocol protocol)
    {
        AuctionOpen_Re re = protocol as AuctionOpen_Re;
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSellSetting>();
        if (re.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)re.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            UEAuctionMan.AuctionInfo info = auctionMan.GetAuctionInfo(re.auction_detail, UEAuctionMan.AUCTIONCELL_STATE.SELL);
            auctionMan.AuctionList.Add(info);
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_SET_OK"), DlgTipMan.MessageType.ERROR);

            DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
            if (dlg != null)
            {
                dlg.AuctionOpen(info);
            }
            UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.SELL, 0, string.Empty, 0);
        }

        return 0;
    }

    /// <summary>
    /// The relisted entry is rebuilt as SELL and tagged with the reply's mail_id before the sell
    /// dialog receives it. The SELL event here carries the item id, its name and the price cast to
    /// int, and is sent even when the dialog is closed.
    /// </summary>
    static int On_Protocol_AuctionReOpen_Re(LANRAREL.Protocol protocol)
    {
        AuctionReOpen_Re re = protocol as AuctionReOpen_Re;
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSellSetting>();
        if (re.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)re.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_SET_OK"), DlgTipMan.MessageType.ERROR);

        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null && UEGlobal.GetAuctionMan() != null)
        {
            UEAuctionMan.AuctionInfo auctionInfo = UEGlobal.GetAuctionMan().GetAuctionInfo(re.auction_detail, UEAuctionMan.AUCTIONCELL_STATE.SELL);
            auctionInfo.MailId = re.mail_id;
            dlg.AuctionReOpen(auctionInfo);
        }

        UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.SELL, (int)re.auction_detail.info.item_id, UEDataUtil.GetItemName(re.auction_detail.info.item_id), (int)re.auction_detail.info.price);
        return 0;
    }

    /// <summary>
    /// Only failures have a visible effect; a zero retcode returns without any change.
    /// </summary>
    static int On_Protocol_AuctionGet_Re(LANRAREL.Protocol protocol)
    {
        AuctionGet_Re re = protocol as AuctionGet_Re;

        if (re.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)re.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// Page numbers are stored before the retcode is checked. If the server reports a start page at
    /// or past the total, the page is moved to the last one and the search is sent again, leaving
    /// the dialog untouched until that reply: begin 5 with total 3 sets CurPage 2. A begin of 0
    /// never triggers this, so an empty result on the first page still reaches the dialog.
    /// </summary>
    static int On_Protocol_AuctionListWithFilters_RE(LANRAREL.Protocol protocol)
    {
        AuctionListWithFilters_Re re = protocol as AuctionListWithFilters_Re;

        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            auctionMan.CurPage = re.begin;
            auctionMan.TotalPage = re.total;
            if (auctionMan.CurPage >= auctionMan.TotalPage && auctionMan.CurPage > 0 )
            {
                auctionMan.CurPage = auctionMan.TotalPage - 1;
                auctionMan.AuctionSearch();

                return 0;
            }
        }

        if (re.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)re.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }

        DlgAuctionFilter dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionFilter>();
        if (dlg != null)
        {
            List<LANRAREL.Rpcdata.AuctionDetail> infoList = new List<LANRAREL.Rpcdata.AuctionDetail>();
            for (int i = 0; i < re.auction_details.Count; i++)
            {
                LANRAREL.Rpcdata.AuctionDetail auctionDetail = re.auction_details[i] as LANRAREL.Rpcdata.AuctionDetail;
                infoList.Add(auctionDetail);
            }

            dlg.SetAuctionInfo(infoList);
        }

        return 0;
    }

    /// <summary>
    /// The search is repeated whenever the filter dialog is open, before the retcode test, so its
    /// list is refreshed after failed bids as well as successful ones.
    /// </summary>
    static int On_Protocol_AuctionBid_Re(LANRAREL.Protocol protocol)
    {
        AuctionBid_Re re = protocol as AuctionBid_Re;
        DlgAuctionFilter dlgfilter = UEGlobal.GetUIMan().GetDialog<DlgAuctionFilter>();
        if (dlgfilter != null)
        {
            if (UEGlobal.GetAuctionMan() != null)
            {
                UEGlobal.GetAuctionMan().AuctionSearch();
            }
        }

        if (re.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)re.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }

        UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_BID"), DlgTipMan.MessageType.ERROR);

        if (dlgfilter != null)
        {
            dlgfilter.BuyOk();
        }

        UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.BUY, (int)re.info.item_id, UEDataUtil.GetItemName(re.info.item_id), (int)re.info.price);
        return 0;
    }

    /// <summary>
    /// On success the sell dialog is given the auction and mail ids from the reply, and the CANCEL
    /// event carries no item data.
    /// </summary>
    static int On_Protocol_AuctionClose_Re(LANRAREL.Protocol protocol)
    {
        AuctionClose_Re re = protocol as AuctionClose_Re;

        if (re.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)re.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }

        UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_CLOSE_OK"), DlgTipMan.MessageType.ERROR);

        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            dlg.AuctionClose(re.auction_id, re.mail_id);
        }
        UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.CANCEL, 0, string.Empty, 0);
        return 0;
    }

    /// <summary>
    /// Retcode 301 is let through and handled like success; any other non-zero code stops here. A
    /// have_cash of 0 adds the put-in-bag notice. The loop looks only at OFF and SOLD entries and
    /// keeps the last index whose MailId matches, so at most one entry is removed.
    /// CheckHaveSoldAuciton runs afterwards even if nothing matched.
    /// </summary>
    static int On_Protocol_GetAuctionMailAttach_Re(LANRAREL.Protocol protocol)
    {
        GetAuctionMailAttach_Re re = protocol as GetAuctionMailAttach_Re;
        if (re.retcode != 0 && re.retcode != 301)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)re.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        if (re.have_cash == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PUTBAG"), DlgTipMan.MessageType.ERROR);
        }

        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();

        if (auctionMan != null)
        {
            int findItemIndex = -1;
            for (int i = 0; i < auctionMan.AuctionList.Count; i++)
            {
                if (auctionMan.AuctionList[i].state == UEAuctionMan.AUCTIONCELL_STATE.OFF || auctionMan.AuctionList[i].state == UEAuctionMan.AUCTIONCELL_STATE.SOLD)
                {
                    if (auctionMan.AuctionList[i].MailId == re.mail_id)
                    {
                        findItemIndex = i;
                    }
                }
            }

            if (findItemIndex >= 0 && findItemIndex < auctionMan.AuctionList.Count)
            {
                auctionMan.AuctionList.RemoveAt(findItemIndex);
            }

            auctionMan.CheckHaveSoldAuciton();
        }
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSellSetting>();
        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            dlg.AuctionPutBag(re.mail_id);
        }

        return 0;
    }

    /// <summary>
    /// The notice body is not read; it only flags that something has sold. When the sell dialog is
    /// open, it also sends a new open-self-shop request.
    /// </summary>
    static int On_Protocol_AuctionNotify(LANRAREL.Protocol protocol)
    {
        AuctionNotify notify = protocol as AuctionNotify;
        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            auctionMan.HaveSoldAuction = true;
        }
        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            UEC2SDlv.AuctionOpenSelfShop();
        }
        return 0;
    }

    /// <summary>
    /// No retcode is checked here: the success notice is always shown. The bar count uses the same
    /// plus-16 rule as the shop reply, and the shop is requested again only if the sell dialog is
    /// open.
    /// </summary>
    static int On_Protocol_UnlockAuctionBar_Re(LANRAREL.Protocol protocol)
    {
        UnlockAuctionBar_Re re = protocol as UnlockAuctionBar_Re;

        UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_UNLOCK_OK"), DlgTipMan.MessageType.ERROR);

        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();

        if (auctionMan != null)
        {
            auctionMan.HostBarlock = re.auction_bar_unlocked + 16;
        }
        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            UEC2SDlv.AuctionOpenSelfShop();
        }

        return 0;
    }


    /// <summary>
    /// Every stub uses PrtclState.GAME, so ProtocolHandler.Process ignores these replies while the
    /// client is in the login or reconnect state.
    /// </summary>
    public static void RegisterPrtclPlatform(LANRAREL.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }
        handler.RegisterHandler(1026, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_OpenSelfShop_Re), PrtclState.GAME));

        handler.RegisterHandler(1001, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AuctionOpen_Re), PrtclState.GAME));//拍卖上架
        handler.RegisterHandler(1005, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AuctionGet_Re), PrtclState.GAME));//竞价
        handler.RegisterHandler(1014, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AuctionListWithFilters_RE), PrtclState.GAME));//过滤拍卖品
        handler.RegisterHandler(1007, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AuctionBid_Re), PrtclState.GAME));//竞价返回
        handler.RegisterHandler(1019, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AuctionClose_Re), PrtclState.GAME));
        handler.RegisterHandler(1038, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AuctionReOpen_Re), PrtclState.GAME));
        handler.RegisterHandler(1035, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_GetAuctionMailAttach_Re), PrtclState.GAME));
        handler.RegisterHandler(1039, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_AuctionNotify), PrtclState.GAME));
        handler.RegisterHandler(1046, new LANRAREL.HandlerStub(new LANRAREL.PrtclHandler(On_Protocol_UnlockAuctionBar_Re), PrtclState.GAME));
    }
}
