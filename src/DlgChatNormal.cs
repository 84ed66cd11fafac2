using UnityEngine;

/// <summary>
/// Chat window: the messages (DlgChatOutput), the input (DlgChatInput) and the operation menu for
/// a player (DlgFriendOperation). It shows either a public channel chosen in DlgChatMain or, after
/// Init with a friend, the private chat with that friend.
/// </summary>
public class DlgChatNormal : DlgPanel
{
    /// <summary>
    /// Name of the friend in a private chat; empty in a channel chat.
    /// </summary>
    public UILabel TitleLabel;

    protected UEFriendMan.ROLE_BASE mFriend;
    protected USER_CHANNEL_TYPE mUserChannel = USER_CHANNEL_TYPE.COMPLEX;

    /// <summary>
    /// The friend of a private chat; null in a channel chat.
    /// </summary>
    public UEFriendMan.ROLE_BASE Friend
    {
        get { return mFriend; }
    }

    public bool IsFriendChat
    {
        get { return mFriend != null; }
    }

    public USER_CHANNEL_TYPE UserChannel
    {
        get { return mUserChannel; }
    }

    /// <summary>
    /// Turns the window into the private chat with the friend.
    /// </summary>
    public void Init(UEFriendMan.ROLE_BASE friend)
    {
        mFriend = friend;
        mUserChannel = USER_CHANNEL_TYPE.FRIEND;
        if (TitleLabel != null)
        {
            TitleLabel.text = friend != null ? friend.GetName() : string.Empty;
        }
        HideFriendOperation();
    }

    /// <summary>
    /// Turns the window into the chat of a public channel.
    /// </summary>
    public void InitChannel(USER_CHANNEL_TYPE channel)
    {
        mFriend = null;
        mUserChannel = channel;
        if (TitleLabel != null)
        {
            TitleLabel.text = string.Empty;
        }
        HideFriendOperation();
    }

    /// <summary>
    /// Shows the operation menu for a player (type None hides every operation).
    /// </summary>
    public void SetFriendOperation(DlgFriendOperation.OperType type, long playerID, string playerName)
    {
        DlgFriendOperation operation = GetDialog<DlgFriendOperation>();
        if (operation != null)
        {
            operation.Init(type, playerID, playerName);
            operation.Show();
        }
    }

    /// <summary>
    /// Selects the player's latest message in the output, which opens the operations for them.
    /// </summary>
    public void SelectPlayer(long playerID)
    {
        DlgChatOutput output = GetDialog<DlgChatOutput>();
        if (output != null)
        {
            output.SelectMsgOfPlayer(playerID);
        }
    }

    protected void HideFriendOperation()
    {
        DlgFriendOperation operation = GetDialog<DlgFriendOperation>();
        if (operation != null)
        {
            operation.Hide();
        }
    }

    protected override void BackButtonOnClick()
    {
        // A private chat goes back to the friend list.
        bool friendChat = IsFriendChat;
        base.BackButtonOnClick();
        if (friendChat)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>(false);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        mFriend = null;
    }
}
