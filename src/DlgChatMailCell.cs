using UnityEngine;

/// <summary>
/// Row of the mail list: title, sender and send date of one mail, with marks for unread mails and
/// mails that still hold an attachment.
/// </summary>
public class DlgChatMailCell : DlgScrollCell
{
    public UILabel TitleLabel;
    public UILabel SenderLabel;
    public UILabel TimeLabel;
    public GameObject UnreadObj;
    public GameObject ReadObj;
    public GameObject AttachObj;

    public UEMailMan.MailInfo MailInfo;

    public void Init(UEMailMan.MailInfo mailInfo)
    {
        MailInfo = mailInfo;
        if (mailInfo == null || mailInfo.header == null)
        {
            return;
        }

        if (TitleLabel != null)
        {
            TitleLabel.text = mailInfo.GetTitle();
        }
        if (SenderLabel != null)
        {
            SenderLabel.text = mailInfo.GetSenderName();
        }
        if (TimeLabel != null)
        {
            TimeLabel.text = UETimeUtil.MakeTime(mailInfo.header.send_time, System.DateTimeKind.Local).ToString("yyyy-MM-dd");
        }

        bool unread = mailInfo.IsUnread();
        if (UnreadObj != null)
        {
            UnreadObj.SetActive(unread);
        }
        if (ReadObj != null)
        {
            ReadObj.SetActive(!unread);
        }
        if (AttachObj != null)
        {
            AttachObj.SetActive(mailInfo.HasAttach());
        }
    }
}
