using UnityEngine;

/// <summary>
/// Frame of the chat: one tab per user channel (USER_CHANNEL_TYPE, FRIEND being the friend list)
/// and a mail tab. A channel tab opens DlgChatNormal on that channel, the friend tab DlgChatFriend
/// and the mail tab DlgChatMail; only one of the three is open at a time.
/// </summary>
public class DlgChatMain : DlgPanel
{
    /// <summary>
    /// Indexed by USER_CHANNEL_TYPE; a missing entry has no tab.
    /// </summary>
    public DlgButton[] ChannelBtns = new DlgButton[(int)USER_CHANNEL_TYPE.NUM];
    public DlgButton MailBtn;

    protected USER_CHANNEL_TYPE mCurUserChannel = USER_CHANNEL_TYPE.COMPLEX;

    /// <summary>
    /// Channel of the selected tab (FRIEND for the friend list and private chats).
    /// </summary>
    public USER_CHANNEL_TYPE CurUserChannel
    {
        get { return mCurUserChannel; }
    }

    /// <summary>
    /// Opens the private chat with a friend (or a temporary friend); does nothing for a role the
    /// friend list does not hold.
    /// </summary>
    public static void ChatWithFriend(long roleID)
    {
        UEFriendMan friendMan = UEGlobal.GetFriendMan();
        UIManager uiMan = UEGlobal.GetUIMan();
        if (friendMan == null || uiMan == null)
        {
            return;
        }

        UEFriendMan.ROLE_BASE role = friendMan.GetRoleBaseByID(roleID);
        if (role == null)
        {
            return;
        }

        DlgChatMain main = uiMan.OpenDialog<DlgChatMain>(false);
        if (main != null)
        {
            main.SelectFriendTab(false);
        }
        uiMan.CloseDialog<DlgChatFriend>();
        uiMan.CloseDialog<DlgChatMail>();

        DlgChatNormal chatNormal = uiMan.OpenDialog<DlgChatNormal>(false);
        if (chatNormal != null)
        {
            chatNormal.Init(role);
        }

        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan == null)
        {
            return;
        }

        UEFriendMan.FRIEND friend = role as UEFriendMan.FRIEND;
        if (friend != null && !string.IsNullOrEmpty(friend.newMsg))
        {
            friendMan.AddRecentlyChatFriend(friend.id);
        }

        // Two-way friends fetch their messages from the server after the output is cleared; the
        // others rebuild from local content.
        if (friend != null && friend.isTwoWay)
        {
            DlgChatOutput chatOut = uiMan.GetDialog<DlgChatOutput>();
            if (chatOut != null)
            {
                chatOut.UpdateMsgs(null);
            }
            chatMan.RequestFriendMsg(role.id);
        }
        else
        {
            chatMan.RebuildFriendChatContent(role.id);
        }
    }

    public override void OnInit()
    {
        base.OnInit();

        if (ChannelBtns != null)
        {
            for (int i = 0; i < ChannelBtns.Length; i++)
            {
                if (ChannelBtns[i] != null)
                {
                    USER_CHANNEL_TYPE channel = (USER_CHANNEL_TYPE)i;
                    ChannelBtns[i].SetOnClickCallback(delegate() { SelectUserChannel(channel); });
                }
            }
        }

        if (MailBtn != null)
        {
            MailBtn.SetOnClickCallback(ShowMailList);
        }
    }

    /// <summary>
    /// Selects a channel tab and opens its chat; FRIEND opens the friend list.
    /// </summary>
    public void SelectUserChannel(USER_CHANNEL_TYPE channel)
    {
        if (channel == USER_CHANNEL_TYPE.FRIEND)
        {
            SelectFriendTab(true);
            return;
        }

        SetSelectedTab(channel, false);

        UIManager uiMan = UEGlobal.GetUIMan();
        uiMan.CloseDialog<DlgChatFriend>();
        uiMan.CloseDialog<DlgChatMail>();
        DlgChatNormal chatNormal = uiMan.OpenDialog<DlgChatNormal>(false);
        if (chatNormal != null)
        {
            chatNormal.InitChannel(channel);
        }
    }

    /// <summary>
    /// Marks the friend tab; with open it also shows the friend list in place of the other chats.
    /// </summary>
    public void SelectFriendTab(bool open)
    {
        SetSelectedTab(USER_CHANNEL_TYPE.FRIEND, false);

        if (open)
        {
            UIManager uiMan = UEGlobal.GetUIMan();
            uiMan.CloseDialog<DlgChatNormal>();
            uiMan.CloseDialog<DlgChatMail>();
            uiMan.OpenDialog<DlgChatFriend>(false);
        }
    }

    /// <summary>
    /// Marks the mail tab; with open it also shows the mail list in place of the other chats.
    /// </summary>
    public void SelectMailTab(bool open)
    {
        SetSelectedTab(mCurUserChannel, true);

        if (open)
        {
            UIManager uiMan = UEGlobal.GetUIMan();
            uiMan.CloseDialog<DlgChatNormal>();
            uiMan.CloseDialog<DlgChatFriend>();
            uiMan.OpenDialog<DlgChatMail>(false);
        }
    }

    public void ShowMailList()
    {
        SelectMailTab(true);
    }

    protected void SetSelectedTab(USER_CHANNEL_TYPE channel, bool isMail)
    {
        mCurUserChannel = channel;

        if (ChannelBtns != null)
        {
            for (int i = 0; i < ChannelBtns.Length; i++)
            {
                if (ChannelBtns[i] != null)
                {
                    ChannelBtns[i].SetHighlight(!isMail && i == (int)channel);
                }
            }
        }
        if (MailBtn != null)
        {
            MailBtn.SetHighlight(isMail);
        }
    }

    /// <summary>
    /// The chats opened from the tabs close with the frame.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();

        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan != null)
        {
            uiMan.CloseDialog<DlgChatNormal>();
            uiMan.CloseDialog<DlgChatFriend>();
            uiMan.CloseDialog<DlgChatMail>();
        }
    }
}
