/*
 * Keeps the client's mail list and turns mail headers and bodies into display text. AddMailList
 * merges header lists into mMailList by id, and AddMailDetail merges one full mail after clearing
 * its unread bit; both recount unread mail and refresh open dialogs. MailInfo picks sender, title
 * and body by sender type. Player and GM mail carry their own strings, while system and auction
 * mail take text from SYSTEM_MAIL_CONFIG looked up by the sender id. Auction titles hold a
 * marshalled AUCTION_MAIL_TITLE. The Request methods only forward ids and arguments to UEC2SCmd.
 */
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using UnityEngine;

/// <summary>
/// Owns mMailList. Every lookup by id is a linear scan from the start.
/// </summary>
public class UEMailMan
{
    /// <summary>
    /// 邮件类型
    /// </summary>
    public enum MAIL_SENDER_TYPE
    {
        /// <summary>
        /// Compared with header.sender_type. PLAYER and GM mail use the strings in the mail; SYS
        /// and AUCTION mail use config text.
        /// </summary>
        PLAYER = 0,
        AUCTION = 1,
        GM = 2,
        SYS = 3,
        COUNT = 4,
    }

    //拍卖邮件Title		-- Octets模式 一定要注意!!
    public struct AUCTION_MAIL_TITLE
    {
        /// <summary>
        /// Field order matches the order UnMarshAuctionTitle reads from the title octets, so
        /// reordering them breaks decoding.
        /// </summary>
        public uint auctionId;
        public uint soldItemId;
        public uint count;
        public long time;
        public uint price;
        public Octets data;
    }

    /// <summary>
    /// 邮件信息数据
    /// </summary>
    public class MailInfo
    {
        /// <summary>
        /// True once a full Mail is stored in detail. Merging a new header list resets it to false.
        /// </summary>
        public
        bool isGetDetail;

        public
        MailHeader header;

        /// <summary>
        /// Null until AddMailDetail stores it. GetContext reads detail for player, GM, marriage and
        /// argument-formatted system mail, so those cases need the detail first.
        /// </summary>
        public
        Mail detail;

        public string GetSenderName()
        {
            // Returns null without a header or a matching config. A marriage invitation keeps the
            // sender name from the mail. Other system and auction mail look up SYSTEM_MAIL_CONFIG
            // by header.sender in the config id space and use its sender text.
            string senderName = null;
            if (header != null)
            {
                if (header.sender_type == (int) MAIL_SENDER_TYPE.PLAYER || header.sender_type == (int) MAIL_SENDER_TYPE.GM)
                {
                    senderName = UEDataUtil.UnmarshalString(header.sender_name);
                }
                else if (header.sender_type == (int) MAIL_SENDER_TYPE.SYS || header.sender_type == (int) MAIL_SENDER_TYPE.AUCTION)
                {
                    //系统邮件
                    if (IsMarryInvitation())
                    {
                        senderName = UEDataUtil.UnmarshalString(header.sender_name);
                    }
                    else
                    {
                        DATA_TYPE dataType;
                        SYSTEM_MAIL_CONFIG sConfig = UEGlobal.GetDataMan().GetData((uint) header.sender, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SYSTEM_MAIL_CONFIG;
                        if (sConfig != null)
                        {
                            senderName = UEGlobal.GetDataMan().GetTextByID(sConfig.sender_text_id);
                        }
                    }
                }
            }

            return senderName;
        }

        public ushort GetID()
        {
            // Returns 0 when no header is set.
            if (header != null)
            {
                return header.id;
            }

            return 0;
        }

        public string GetTitle()
        {
            // Uses the same branches as GetSenderName, except that a marriage invitation gets a
            // fixed localized title instead of its own.
            string title = null;
            if (header != null)
            {
                if (header.sender_type == (int) MAIL_SENDER_TYPE.PLAYER || header.sender_type == (int) MAIL_SENDER_TYPE.GM)
                {
                    title = UEDataUtil.UnmarshalString(header.title);
                }
                else if (header.sender_type == (int) MAIL_SENDER_TYPE.SYS || header.sender_type == (int) MAIL_SENDER_TYPE.AUCTION)
                {
                    //系统邮件
                    if (IsMarryInvitation())
                    {
                        title = UEGlobal.GetString("MARRY_INVITE_MAIL_TITLE");
                    }
                    else
                    {
                        DATA_TYPE dataType;
                        SYSTEM_MAIL_CONFIG sConfig = UEGlobal.GetDataMan().GetData((uint) header.sender, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SYSTEM_MAIL_CONFIG;
                        if (sConfig != null)
                        {
                            title = UEGlobal.GetDataMan().GetTextByID(sConfig.title_text_id);
                        }
                    }
                }
            }

            return title;
        }

        public string GetContext()
        {
            // Unlike GetTitle and GetSenderName, auction mail has its own branch here. System mail
            // with an empty title uses the config content as it is. A non-empty title holds
            // arguments that are formatted into that content.
            string context = null;
            if (header != null)
            {
                if (header.sender_type == (int) MAIL_SENDER_TYPE.PLAYER || header.sender_type == (int) MAIL_SENDER_TYPE.GM)
                {
                    context = UEDataUtil.UnmarshalString(detail.context);
                }
                else if (header.sender_type == (int) MAIL_SENDER_TYPE.SYS)
                {
                    if (IsMarryInvitation())
                    {
                        context = UEDataUtil.UnmarshalString(detail.context);
                    }
                    else if (header.title.size() == 0)
                    {
                        // The title size here is taken from header, while the branch below reads
                        // detail.header.
                        DATA_TYPE dataType;
                        SYSTEM_MAIL_CONFIG sConfig = UEGlobal.GetDataMan().GetData((uint) header.sender, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SYSTEM_MAIL_CONFIG;
                        if (sConfig != null)
                        {
                            context = UEGlobal.GetDataMan().GetTextByID(sConfig.content);
                        }
                    }
                    //签到邮件 - 补签							
                    else
                    {
                        try
                        {
                            // The title is split on commas. For example, "3,5" gives args
                            // {"3","5"}, which fill {0} and {1} of the config content before
                            // ParseText. A format error is logged together with the args, and
                            // context stays null.
                            string tempContext = UEDataUtil.UnmarshalString(detail.header.title);
                            string[] args = tempContext.Split(',');
                            if (args != null && args.Length > 0)
                            {
                                DATA_TYPE dataType;
                                SYSTEM_MAIL_CONFIG sConfig = UEGlobal.GetDataMan().GetData((uint) detail.header.sender, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SYSTEM_MAIL_CONFIG;
                                string tempString = string.Empty;
                                if (sConfig != null)
                                {
                                    tempString = UEGlobal.GetDataMan().GetTextByID(sConfig.content);
                                    //签到日数 -- 全集签到
                                    object[] targs = new object[args.Length];
                                    try
                                    {
                                        for (int i = 0; i < targs.Length; ++i)
                                            targs[i] = args[i];
                                        context = string.Format(tempString, targs);
                                        context = UIUtility.ParseText(context);
                                    }
                                    catch (System.Exception ex2)
                                    {
                                        BelraVex.UELogMan.LogError(ex2.ToString() + "\ntempContext == " + tempContext + ",args:" + CommonUtility.ConvertListToString(targs));
                                    }
                                }
                                else
                                {
                                    BelraVex.UELogMan.LogError("tempContext == " + tempContext);
                                }
                            }
                            else
                            {
                                BelraVex.UELogMan.LogError("tempContext == " + tempContext);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Any exception from unmarshalling, lookup or splitting is logged, and
                            // context stays null.
                            BelraVex.UELogMan.LogError(ex.ToString() + "\n");
                        }
                    }
                }
                else if (header.sender_type == (int) MAIL_SENDER_TYPE.AUCTION)
                {
                    //拍卖系统
                    DATA_TYPE dataType;
                    SYSTEM_MAIL_CONFIG sConfig = UEGlobal.GetDataMan().GetData((uint) header.sender, ID_SPACE.ID_SPACE_CONFIG, out dataType) as SYSTEM_MAIL_CONFIG;
                    if (sConfig != null)
                    {
                        // The title is decoded into AUCTION_MAIL_TITLE. Its time is cast to int
                        // and shown as local yyyy/MM/dd HH:mm:ss. The format arguments are item
                        // name, count, date and price times count, so price 50 with count 3 shows
                        // 150. The name is empty when essence data is missing.
                        AUCTION_MAIL_TITLE mailTitle = UnMarshAuctionTitle(header.title);

                        DateTime tTime = UETimeUtil.MakeTime((int) mailTitle.time, DateTimeKind.Local);
                        string tDateStr = tTime.ToString("yyyy/MM/dd HH:mm:ss");

                        string soldItemName = string.Empty;
                        DATA_TYPE d;
                        DATA_ESSENCE itemGds = UEGlobal.GetGame().DataMan.GetData(mailTitle.soldItemId, ID_SPACE.ID_SPACE_ESSENCE, out d) as DATA_ESSENCE;
                        if (itemGds != null)
                        {
                            soldItemName = itemGds.name;
                        }

                        context = string.Format(UEGlobal.GetDataMan().GetTextByID(sConfig.content), new object[] {soldItemName, mailTitle.count, tDateStr, mailTitle.price * mailTitle.count});
                    }
                }
            }

            return context;
        }

        public bool IsUnread()
        {
            // Unlike the getters above, this reads header without a null check.
            return (header.attribute & MAIL_ATTRIBUTE.UNREAD) > 0;
        }

        public bool HasAttach()
        {
            // Any of these six bits means the mail still holds unclaimed attachments.
            // ClearAttachState clears exactly the same six.
            if ((header.attribute & MAIL_ATTRIBUTE.ATTACH_MONEY) > 0
                || (header.attribute & MAIL_ATTRIBUTE.ATTACH_CASH) > 0
                || (header.attribute & MAIL_ATTRIBUTE.ATTACH_EXP) > 0
                || (header.attribute & MAIL_ATTRIBUTE.ATTACH_BIND_CASH) > 0
                || (header.attribute & MAIL_ATTRIBUTE.ATTACH_OBJ) > 0
                || (header.attribute & MAIL_ATTRIBUTE.ATTACH_REPUTATION) > 0
                )
            {
                return true;
            }

            return false;
        }

        public void ClearAttachState()
        {
            // Each mask is inverted and cast to byte before the and, so the other attribute bits,
            // including UNREAD, survive.
            header.attribute &= (byte) (~MAIL_ATTRIBUTE.ATTACH_MONEY);
            header.attribute &= (byte) (~MAIL_ATTRIBUTE.ATTACH_CASH);
            header.attribute &= (byte) (~MAIL_ATTRIBUTE.ATTACH_EXP);
            header.attribute &= (byte) (~MAIL_ATTRIBUTE.ATTACH_OBJ);
            header.attribute &= (byte) (~MAIL_ATTRIBUTE.ATTACH_BIND_CASH);
            header.attribute &= (byte) (~MAIL_ATTRIBUTE.ATTACH_REPUTATION);
        }

        public bool IsMarryInvitation()
        {
            // Recognized only by header.sender matching a fixed id, whatever the sender type.
            if (header != null)
            {
                //婚礼邀请
                if (header.sender == 8358)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public UEMailMan()
    {
        mMailList = new List<MailInfo>();
        mIsInitList = false;
    }

    public List<MailInfo> GetMailList()
    {
        return mMailList;
    }

    public void SortMail()
    {
        // Orders unread mail first, then mail with attachments, then newer send_time first. Null
        // entries go to the end.
        mMailList.Sort(MailCompare);
    }

    private int MailCompare(MailInfo a, MailInfo b)
    {
        if (a == null && b == null)
        {
            return 0;
        }
        if (a == null)
        {
            return 1;
        }
        if (b == null)
        {
            return -1;
        }

        // Null entries were handled above, so IsUnread and HasAttach only see non-null mail here.
        if (a.IsUnread() && !b.IsUnread())
        {
            return -1;
        }

        if (!a.IsUnread() && b.IsUnread())
        {
            return 1;
        }

        if (a.HasAttach() && !b.HasAttach())
        {
            return -1;
        }

        if (!a.HasAttach() && b.HasAttach())
        {
            return 1;
        }

        if (a.header.send_time > b.header.send_time)
        {
            return -1;
        }

        return 1;
    }

    public static int GetMailLeftTime(MailHeader header)
    {
        // Unread mail or mail with attachments gets 30 days (2592000 s) counted from send_time.
        // Other mail gets 3 days (259200 s) counted from header.receiver. Example: send_time 1000
        // and server time 87400 leave 2592000 - 86400 = 2505600 s. The value goes negative once
        // the period has passed.
        if ((header.attribute & MAIL_ATTRIBUTE.UNREAD) > 0 || (header.attribute & MAIL_ATTRIBUTE.ATTACH_MONEY) > 0
            || (header.attribute & MAIL_ATTRIBUTE.ATTACH_CASH) > 0
            || (header.attribute & MAIL_ATTRIBUTE.ATTACH_EXP) > 0
            || (header.attribute & MAIL_ATTRIBUTE.ATTACH_BIND_CASH) > 0
            || (header.attribute & MAIL_ATTRIBUTE.ATTACH_OBJ) > 0
            || (header.attribute & MAIL_ATTRIBUTE.ATTACH_REPUTATION) > 0)
        {
            return (60 * 60 * 24 * 30) - (UEGlobal.GetGame().GetServGMTTime() - header.send_time);
        }
        else
        {
            return (60 * 60 * 24 * 3) - (UEGlobal.GetGame().GetServGMTTime() - (int) header.receiver);
        }
    }

    public static string GetMailLeftTimeString(MailHeader header)
    {
        int allExpiredTime = (60 * 60 * 24 * 30); //报告, 附件 过期从正式收到邮件计算
        int allExpireShowTime = allExpiredTime + (60 * 60 * 24);
        int now = UEGlobal.GetGame().GetServGMTTime();
        // receiveTime is the age measured from header.receiver. Up to 31 days (2678400 s),
        // GetMailLeftTime is formatted; from then on, the expired text is shown. An age of 2600000
        // s is past 30 days but under 31, so it still shows a time.
        int receiveTime = now - (int) header.receiver;
        string leftTime;
        int time = GetMailLeftTime(header);

        if (allExpiredTime - receiveTime <= 0 && (allExpireShowTime - receiveTime) > 0)
        {
            leftTime = UIUtility.TimeToString2(time);
        }
        else if ((allExpireShowTime - receiveTime) <= 0)
        {
            leftTime = UEGlobal.GetString("MAIL_ATTACH_EXPIRE");
        }
        else
        {
            leftTime = UIUtility.TimeToString2(time);
        }

        return leftTime;
    }

    public void RequestMailList()
    {
        // These request methods send a command and change no local state.
        UEC2SCmd.GetMailList();
    }

    public void RequestMailDetail(ushort mailID)
    {
        UEC2SCmd.GetMail(mailID);
    }

    public void RequestMailAttach(ushort mailID)
    {
        UEC2SCmd.GetMailAttach(mailID);
    }

    public void RequestDeleteMail(ushort mailID)
    {
        UEC2SCmd.DeleteMail(mailID);
    }

    public void RequestAllMailAttach()
    {
        UEC2SCmd.GetAllMailAttach();
    }

    public void PlayerSendMail(long receiverID, string receiverName, string context, IVTR_TYPE packType, int slot, int itemCount)
    {
        UEC2SCmd.PlayerSendMail(receiverID, receiverName, context, packType, slot, itemCount);
    }

    public void SetRemainTime(int remainTime)
    {
        // Stores an absolute server time: remainTime seconds from now, plus 10.
        mRemainTime = remainTime + UEGlobal.GetGame().GetServGMTTime() + 10; //多加10s是为了误差
    }

    public bool IsNewMailList()
    {
        return mIsNewList;
    }

    public void SetNewMailList(bool bNew)
    {
        mIsNewList = bNew;
    }

    public int GetNewMailNum()
    {
        // Recounts from the list on every call, so any value from SetNewMailNum or the decrement
        // in AddMailDetail is replaced.
        CheckNewMailNum();
        return mNewMailNum;
    }

    public void SetNewMailNum(int num)
    {
        mNewMailNum = num;
    }

    public string GetNewMailMsg()
    {
        return mUnreadMsg;
    }

    public void SetNewMailMsg(string msg)
    {
        mUnreadMsg = msg;
    }

    public void CheckNewMailNum()
    {
        // Counts entries whose UNREAD bit is set.
        mNewMailNum = 0;
        for (int i = 0; i < mMailList.Count; i++)
        {
            if (mMailList[i].IsUnread())
            {
                mNewMailNum++;
            }
        }
    }

    public MailInfo GetMailInfo(ushort id)
    {
        // Returns the first entry whose header.id matches, or null. Entries must be non-null here.
        for (int i = 0; i < mMailList.Count; i++)
        {
            if (mMailList[i].header.id == id)
            {
                return mMailList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 邮件概要
    /// </summary>
    public void AddMailList(RpcDataVector<MailHeader> list)
    {
        // An existing id gets the new header and isGetDetail reset to false. Unknown ids are
        // appended. Entries not in the incoming list stay unchanged.
        for (int i = 0; i < list.Count; i++)
        {
            MailHeader header = list[i] as MailHeader;
            MailInfo info = GetMailInfo(header.id);
            if (info != null)
            {
                info.header = header;
                info.isGetDetail = false;
            }
            else
            {
                MailInfo mInfo = new MailInfo();
                mInfo.isGetDetail = false;
                mInfo.header = header;
                mMailList.Add(mInfo);
            }
        }

        // Marks the list as loaded and no longer new, recounts unread mail, then refreshes the
        // mail and friend chat dialogs if they are open.
        mIsInitList = true;
        mIsNewList = false;
        CheckNewMailNum();

        DlgChatMail dlg = UEGlobal.GetUIMan().GetDialog<DlgChatMail>();
        if (dlg != null)
        {
            dlg.UpdateView();
        }

        DlgChatFriend friendDlg = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
        if (friendDlg != null)
        {
            friendDlg.UpdateView();
        }
    }

    public bool ContainsAttachUngetedMail()
    {
        // Skips null entries and returns true at the first mail with any attachment bit.
        for (int i = 0; i < mMailList.Count; ++i)
        {
            if (mMailList[i] != null && mMailList[i].HasAttach())
            {
                return true;
            }
        }

        return false;
    }

    public int GetAttachUngetedMailNum()
    {
        int ret = 0;
        // Counts mail with any attachment bit, skipping null entries.
        for (int i = 0; i < mMailList.Count; ++i)
        {
            if (mMailList[i] != null && mMailList[i].HasAttach())
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// 邮件详细
    /// </summary>
    public void AddMailDetail(Mail mail)
    {
        // The decrement is overwritten by the recount below. What matters is that UNREAD is
        // cleared on the incoming header first, so the recount sees this mail as read.
        if ((mail.header.attribute & MAIL_ATTRIBUTE.UNREAD) > 0
            && mNewMailNum > 0)
            --mNewMailNum;
        mail.header.attribute &= (byte) ~MAIL_ATTRIBUTE.UNREAD;
        MailInfo mInfo = GetMailInfo(mail.header.id);
        if (mInfo != null)
        {
            mInfo.isGetDetail = true;
            mInfo.detail = mail;
            // The detail's header replaces the stored one, so the list entry also loses its UNREAD
            // bit.
            mInfo.header = mail.header;
        }
        else
        {
            mInfo = new MailInfo();
            mInfo.isGetDetail = true;
            mInfo.header = mail.header;
            mInfo.detail = mail;
            mMailList.Add(mInfo);
        }
        CheckNewMailNum();

        DlgSystemMail dlg = UEGlobal.GetUIMan().GetDialog<DlgSystemMail>();
        if (dlg != null)
        {
            dlg.UpdateView(mInfo);
        }
    }

    public void ClearMailAttach(ushort mailID)
    {
        // Unknown ids are ignored. Only the local attachment bits change.
        MailInfo mInfo = GetMailInfo(mailID);
        if (mInfo != null)
        {
            mInfo.ClearAttachState();
        }
    }

    public void DeleteMail(ushort id)
    {
        // Removes the first entry with this id and returns at once. GetNewMailNum recounts unread
        // mail on its next call.
        for (int i = 0; i < mMailList.Count; i++)
        {
            if (mMailList[i] != null && mMailList[i].GetID() == id)
            {
                mMailList.Remove(mMailList[i]);
                return;
            }
        }

        CheckNewMailNum();
    }

    public bool GetMailAttachment(int mail_id)
    {
        return false;
    }

    //含 <outer|inner> pattern 函数
    public string EncodeString(string pattern, string svalue)
    {
        return null;
    }

    public string DecodeString(string pattern, string content)
    {
        return null;
    }

    public MailInfo GetNearMail(ushort id, bool isNext)
    {
        MailInfo mInfo = null;
        // Steps from the current index toward the next or previous entry and returns the first one
        // GetMailInfo finds by id. Returns null if the id is unknown or the step leaves the list.
        // With 5 mails and the current one at index 4, isNext gives index 5 and returns null.
        int index = GetMailIndex(id);
        if (index == -1)
        {
            return null;
        }

        while (true)
        {
            if (isNext)
            {
                index++;
            }
            else
            {
                index--;
            }

            if (index < 0 || index >= mMailList.Count)
            {
                break;
            }

            mInfo = GetMailInfo(mMailList[index].header.id);

            if (mInfo != null)
            {
                break;
            }
        }

        return mInfo;
    }

    public int GetMailIndex(ushort id)
    {
        // Returns -1 when no entry has this id.
        for (int i = 0; i < mMailList.Count; i++)
        {
            if (mMailList[i].header.id == id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// 解析拍卖邮件title结构
    /// </summary>
    public static AUCTION_MAIL_TITLE UnMarshAuctionTitle(Octets data)
    {
        // Reads in declaration order: auction id, sold item id and count as uints, time as a long,
        // price as a uint, then the remaining octets.
        AUCTION_MAIL_TITLE ret = new AUCTION_MAIL_TITLE();

        OctetsStream os = new OctetsStream(data);

        ret.auctionId = os.unmarshal_uint();
        ret.soldItemId = os.unmarshal_uint();
        ret.count = os.unmarshal_uint();
        ret.time = os.unmarshal_long();
        ret.price = os.unmarshal_uint();
        ret.data = os.unmarshal_Octets();

        return ret;
    }

    /// <summary>
    /// Set true once a header list has been merged.
    /// </summary>
    protected bool mIsInitList;
    /// <summary>
    /// Set from outside through SetNewMailList, and cleared when a header list is merged.
    /// </summary>
    protected bool mIsNewList;
    protected int mRemainTime;
    protected List<MailInfo> mMailList;
    /// <summary>
    /// Cached unread count, recomputed by CheckNewMailNum.
    /// </summary>
    protected int mNewMailNum;
    /// <summary>
    /// Message text kept for the unread-mail notice, set and read through SetNewMailMsg and
    /// GetNewMailMsg.
    /// </summary>
    protected string mUnreadMsg = string.Empty;
}
