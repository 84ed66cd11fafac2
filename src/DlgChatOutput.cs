using System.Collections.Generic;

/// <summary>
/// Message list of the chat dialog (DlgChatNormal): one DlgChatOutputCell per message, newest at
/// the bottom. UpdateMsgs(null) empties it while a friend's messages are fetched.
/// </summary>
public class DlgChatOutput : DlgChild
{
    public DlgFitContentScrollView ChatScrollView;

    /// <summary>
    /// Holds at most this many messages; AppendNewMsg drops the oldest once the count is reached.
    /// </summary>
    public int MaxMsgCount = UEChatMan.MAX_CHANNEL_MSG_COUNT;

    List<ChatMsg> mMsgs = new List<ChatMsg>();

    public override void OnInit()
    {
        base.OnInit();

        if (ChatScrollView != null)
        {
            ChatScrollView.Init(0, OnCreateCell);
            ChatScrollView.UpdateView(-1);
            ChatScrollView.SetOnUpdateViewCallback(OnUpdateViewCallback);
        }
    }

    /// <summary>
    /// Shows the given messages; null clears the list.
    /// </summary>
    public void UpdateMsgs(List<ChatMsg> msgs)
    {
        mMsgs = msgs != null ? msgs : new List<ChatMsg>();
        Refresh();
    }

    public void AppendNewMsg(ChatMsg msg)
    {
        if (msg == null)
        {
            return;
        }
        if (mMsgs.Count >= MaxMsgCount && mMsgs.Count > 0)
        {
            mMsgs.RemoveAt(0);
        }
        mMsgs.Add(msg);
        Refresh();
    }

    public void ClearMsgContent()
    {
        mMsgs.Clear();
        Refresh();
    }

    /// <summary>
    /// Selects and shows the latest message the player sent; false when none is listed.
    /// </summary>
    public bool SelectMsgOfPlayer(long playerID)
    {
        for (int i = mMsgs.Count - 1; i >= 0; i--)
        {
            if (mMsgs[i] != null && mMsgs[i].playerID == playerID)
            {
                if (ChatScrollView != null)
                {
                    ChatScrollView.SelectAndScrollToCell(i, true);
                }
                return true;
            }
        }
        return false;
    }

    private void Refresh()
    {
        if (ChatScrollView != null)
        {
            ChatScrollView.Init(mMsgs.Count, OnCreateCell);
            ChatScrollView.UpdateView(-1);
        }
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgChatOutputCell outputCell = cell as DlgChatOutputCell;
        if (outputCell != null && index >= 0 && index < mMsgs.Count)
        {
            outputCell.Init(mMsgs[index]);
        }
    }

    /// <summary>
    /// Keeps the newest message in sight.
    /// </summary>
    private void OnUpdateViewCallback()
    {
        if (ChatScrollView != null)
        {
            ChatScrollView.ScrollToBottom(false);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mMsgs = null;
    }
}
