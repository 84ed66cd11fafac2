/*
 * Mailbox panel. OnInit requests the mail list, and UpdateView, called on show, sorts the list and
 * binds it to the scroll view. UpdateView also enables claim-all only when mail with unclaimed
 * attachments exists and shows the no-mail marker when the list is empty. Showing the panel clears
 * the mail notification in the message center. Selecting a mail opens DlgSystemMail and requests
 * that mail's details by header id.
 */
using System.Collections.Generic;
using UnityEngine;


public class DlgChatMail : DlgPanel
{
    public DlgScrollView ChatMailView;
    public DlgButton GetAllAttackBtn;
    public DlgButton SendMailBtn;
    public GameObject NoMailObj;

    private List<UEMailMan.MailInfo> mMails;

    public override void OnInit()
    {
        base.OnInit();

        ChatMailView.Init(0, null);

        if (GetAllAttackBtn != null)
        {
            GetAllAttackBtn.SetOnClickCallback(GetAllAttackBtnOnClick);
        }

        if (NoMailObj != null)
        {
            NoMailObj.SetActive(false);
        }

        if (SendMailBtn != null)
        {
            SendMailBtn.SetOnClickCallback(SendMailBtnOnClick);
        }

        if (ChatMailView != null)
        {
            ChatMailView.Init(0, OnCreateCell, OnSelectCell);
            ChatMailView.UpdateView();
        }

        if (UEGlobal.GetMailMan() != null)
        {
            // Requests the list from the mail manager; the data is read later in UpdateView.
            UEGlobal.GetMailMan().RequestMailList();
        }
    }

    private void SendMailBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgMailEdit>(false);
    }

    private void GetAllAttackBtnOnClick()
    {
        // 判断是否有包裹位置
        if (UEGlobal.GetHostPackSet() == null || !UEGlobal.GetHostPackSet().CheckPackRoom(1,1,1))
        {
            return;
        }

        if (UEGlobal.GetMailMan() != null)
        {
            UEGlobal.GetMailMan().RequestAllMailAttach();
        }
    }

    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();

        UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>(false);
    }

    public override void OnShow()
    {
        base.OnShow();

        UpdateView();

        // 清楚邮件的提示小图标
        var msgCenter = UEGlobal.GetMessageCenter();
        if (msgCenter != null)
        {
            msgCenter.ClearPropertyByType(UEMessageCenterMan.MessageType.Mail);
        }
    }

    public void UpdateView()
    {
        var mailMan = UEGlobal.GetMailMan();
        if (mailMan != null)
        {
            // The list is sorted before it is read, so cell indexes follow the sorted order.
            mailMan.SortMail();
            mMails = mailMan.GetMailList();
            if (mMails != null)
            {
                ChatMailView.Init(mMails.Count, OnCreateCell, OnSelectCell);
                ChatMailView.UpdateView();
            }

            if (GetAllAttackBtn != null)
            {
                GetAllAttackBtn.SetEnable(mailMan.ContainsAttachUngetedMail());
            }

            if (NoMailObj != null)
            {
                // The marker appears for a null or empty list.
                NoMailObj.SetActive(mMails == null || mMails.Count <= 0);
            }
        }
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        var roleCell = cell as DlgChatMailCell;
        if (roleCell != null)
        {
            roleCell.Init(mMails[index]);
        }
    }

    private void OnSelectCell(DlgGridCell cell, int index)
    {
        var mailCell = cell as DlgChatMailCell;
        if (mailCell != null)
        {
            // The detail dialog opens first and the details are then requested by the mail's
            // header id.
            UEGlobal.GetUIMan().OpenDialog<DlgSystemMail>(false);
            if (UEGlobal.GetMailMan() != null)
            {
                UEGlobal.GetMailMan().RequestMailDetail(mailCell.MailInfo.header.id);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mMails = null;
    }
}
