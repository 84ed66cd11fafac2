/*
 * Lets the player write a mail to one named receiver, optionally with one item attachment, and pay
 * the send cost in money. The attachment controls are wired only when the district config supports
 * them. AddAttachBtnOnClick opens the inventory in SendMail selection mode, and AddIvtrItemInfo
 * records the item to attach; for stacks, the attachment appears only after DlgItemCountSet calls
 * SetItemCount. Tick keeps the send button and cost label in step with the receiver field and the
 * player's money. SendBtnOnClick passes the receiver, the filtered text and the attachment's pack,
 * slot and count to the mail manager.
 */
using System;
using UnityEngine;



public class DlgMailEdit : DlgPanel
{
    const int MAX_ATTACH_NUM = 1;
    public UIInput ReciverNameInput;//收件人
    public UIInput MailContentInput;//邮件正文

    public DlgButton SendBtn; //发送按钮
    public DlgButton AddAttachBtn;//附件按钮
    public DlgButton ItemBtn;
    public UILabel MoneyLabel;
    DlgInventoryItem mDlgItem;
    UEIvtrItem mItem;
    IVTR_TYPE mPackType;
    int mSlot;
    int mCount;

    /// <summary>
    /// Stays -1 until SetReceiver supplies the receiver's ID; it is sent with the mail and used for
    /// the friend lookup.
    /// </summary>
    long mPlayerID = -1;
    
    public override void OnInit()
    {
        base.OnInit();

        if (SendBtn != null)
        {
            SendBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.SendBtnOnClick));
        }

        // Without district support, both attachment buttons are hidden and mDlgItem stays null, so
        // SetItemCount only records the count.
        if (UEDistrictConf.IsMailSupportAddonAndMoney())
        {
            if (AddAttachBtn != null)
            {
                AddAttachBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.AddAttachBtnOnClick));
            }
            if(ItemBtn!=null)
            {
                ItemBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ItemBtnOnClick));
                mDlgItem = ItemBtn.GetComponent<DlgInventoryItem>();
                ItemBtn.Show(false);
            }
        }
        else
        {
            if(AddAttachBtn != null)
                AddAttachBtn.gameObject.SetActive(false);
            if(ItemBtn!=null)
                ItemBtn.gameObject.SetActive(false);
            mDlgItem = null;
        }
        if(MoneyLabel!=null)
        {
            SPECIAL_ID_CONFIG conf = UEDataUtil.GetSpecialIDConfig();
            if(conf!=null)
            {
                MoneyLabel.text = GetSendMailCostMoney().ToString();
            }
        }
    }

    /// <summary>
    /// Returns -1 when the special ID config is missing.
    /// </summary>
    int GetSendMailCostMoney()
    {
        SPECIAL_ID_CONFIG conf = UEDataUtil.GetSpecialIDConfig();
        if(conf!=null)
        {
            return conf.send_mail_cost_money;
        }
        return -1;
    }

    protected override void Tick()
    {
        base.Tick();
        // Runs every frame: sending needs a non-empty receiver name, and the button turns gray and
        // the cost label red while money falls short.
        if(SendBtn!=null && ReciverNameInput!=null)
        {
            SendBtn.SetEnable(!string.IsNullOrEmpty(ReciverNameInput.value), true);
        }
        if(UEGlobal.GetHostTreasure()!=null)
        {
            bool bEnough = UEGlobal.GetHostTreasure().CheckMoney(GetSendMailCostMoney(), false);
            if(SendBtn!=null)
            {
                SendBtn.SetGray(!bEnough);
            }
            if(MoneyLabel!=null)
            {
                MoneyLabel.color = bEnough ? Color.white : Color.red;
            }
        }
    }

    void SendBtnOnClick()
    {
        // If any input or manager is missing or the money check fails, the click does nothing
        // here.
        if(ReciverNameInput != null && MailContentInput!=null && UEGlobal.GetMailMan()!=null&& UEGlobal.GetHostTreasure()!=null&&UEGlobal.GetHostTreasure().CheckMoney(GetSendMailCostMoney(),true))
        {
            string szMsg = UEGlobal.FilterBadWords(MailContentInput.value);
            UEFriendMan.FRIEND friend = UEGlobal.GetFriendMan() != null ? UEGlobal.GetFriendMan().GetFriendByID(mPlayerID) : null;
            // The length cap applies to anyone who is not a two-way friend, and only when the
            // configured cap is above 0. With a cap of 200, a 250-character message is refused
            // with a notice and nothing is sent.
            if (friend == null || !friend.isTwoWay)
            {
                //如果不是好友，则限制邮件信息长度
                UEClientSpecialConf uec = UEGlobal.GetClientSpecialConf();
                if (!string.IsNullOrEmpty(szMsg) && uec != null && uec.NoneFriendMaxMailContent > 0 && szMsg.Length > uec.NoneFriendMaxMailContent)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_CONTEXT_TOO_LONG"), DlgTipMan.MessageType.ERROR, false);
                    return;
                }
            }
            // mCount is 0 whenever no item count has been set, including while a stack still waits
            // for its count.
            UEGlobal.GetMailMan().PlayerSendMail(mPlayerID,ReciverNameInput.value, szMsg,mPackType,mSlot,mCount);
        }
    }

    void AddAttachBtnOnClick()
    {
        if(!UEDistrictConf.IsMailSupportAddonAndMoney())
        {
            return;
        }
        DlgInventory dlg = UEGlobal.GetUIMan().OpenDialog<DlgInventory>(false);
        if(dlg!=null)
        {
            dlg.SelectFrom = DlgInventory.SelectItemFrom.SendMail;
        }
    }
    void ItemBtnOnClick()
    {
        if(mItem!=null)
        {
            UIUtility.ShowIvtrItemHover(mItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
        }
    }
    public void SetReceiver(long playerID, string playerName)
    {
        mPlayerID = playerID;
        if (ReciverNameInput != null)
        {
            ReciverNameInput.value = playerName;
        }
    }

    /// <summary>
    /// Returns false and keeps the previous attachment when the district disallows attachments or
    /// the item is null, bound or not mailable. A true result means the item was recorded, not that
    /// its count has been set.
    /// </summary>
    public bool AddIvtrItemInfo(UEIvtrItem item, int slot, IVTR_TYPE ivrtType)
    {
        if(!UEDistrictConf.IsMailSupportAddonAndMoney())
        {
            return false;
        }
        if(item == null)
        {
            return false;
        }
        if(item.IsBind())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_ITEM_BIND"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }
        if(!item.CanBeMailed())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_ITEM_NOTALLOW"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }
        mItem = item;
        mPackType = ivrtType;
        mSlot = slot;
        // For stacks the count is picked in DlgItemCountSet, which must call SetItemCount back;
        // until then mCount is 0 and no attachment is shown.
        if(item.Count>1)
        {
            mCount = 0;
            if(ItemBtn!=null)
            {
                ItemBtn.Show(false);
            }
            DlgItemCountSet dlg = UEGlobal.GetUIMan().OpenDialog<DlgItemCountSet>(false);
            if(dlg!=null)
            {
                dlg.InitData(item, item.Count);
            }
        }
        else
        {
            SetItemCount(item.Count);
        }
        return true;
    }


    /// <summary>
    /// Shows the attachment button with the chosen item and count, and stores the count that
    /// SendBtnOnClick will send.
    /// </summary>
    public void SetItemCount(int count)
    {
        if(ItemBtn!=null)
        {
            ItemBtn.Show(true);
        }
        if(mDlgItem!=null)
        {
            mDlgItem.SetItem(mItem, count);
        }
        mCount = count;
    }
}
