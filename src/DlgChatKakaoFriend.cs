/*
 * Lists friends in a scroll view, using the third list returned by the friend manager's
 * GetFriendSortList. Each cell shows either external account info or the default profession icon.
 * Selecting a game friend closes this panel, opens DlgChatNormal for that friend, and then either
 * requests messages from the server or rebuilds the local history. The back button reopens
 * DlgChatFriend.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgChatKakaoFriend : DlgPanel
{
    public DlgScrollView ChatFriendView;

	private List<UEFriendMan.FRIEND> mFriends;

    public override void OnInit()
    {
        base.OnInit();

        if (ChatFriendView != null)
        {
            // Starts with an empty view, which UpdateView then fills.
            ChatFriendView.Init(0, null, null);
            ChatFriendView.UpdateView();
        }

        UpdateView();
    }

    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();

        UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>(false);
    }

    public void UpdateView()
    {
		var friendMan = UEGlobal.GetFriendMan();
        if (friendMan == null)
        {
            return;
        }

        List<UEFriendMan.FRIEND> serverFriendList;
        List<UEFriendMan.FRIEND> otherList;
        // Only the third list is kept. mFriends must stay in step with the view count because
        // OnCreateCell indexes into it.
        friendMan.GetFriendSortList(out serverFriendList, out otherList, out mFriends);

		ChatFriendView.Init(mFriends.Count, OnCreateCell, OnSelectCell);
        ChatFriendView.UpdateView();
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        var roleCell = cell as DlgChatKakaoFriendCell;
        if (roleCell == null)
        {
            return;
        }

        roleCell.Init(mFriends[index]);

        // External friends get a name, an icon URL and a same-server flag; the others keep the
        // profession icon.
        if (mFriends[index].IsKakaoFriend())
        {
            roleCell.ShowKakaoInfo(true);
            roleCell.SetKakaoInfo(mFriends[index].GetKakaoIconURL(), mFriends[index].GetKakaoName(), mFriends[index].IsKakaoHasRole()); 
        }
        else
        {
            roleCell.ShowKakaoInfo(false);
        }
        
    }

    void OnSelectCell(DlgGridCell cell, int index)
    {
        var roleCell = cell as DlgChatKakaoFriendCell;
        if (roleCell == null)
        {
            return;
        }

        var friend = roleCell.RoleBase as UEFriendMan.FRIEND;
        // Selecting a friend that is not a game friend does nothing.
        if (friend != null && friend.IsGameFriend())
        {
            Close();

            var dialog = UEGlobal.GetUIMan().OpenDialog<DlgChatNormal>(false);
            if (dialog != null)
            {
                dialog.Init(roleCell.RoleBase);
            }

            // The friend is marked as recent only if it has a non-empty newMsg.
            if (!string.IsNullOrEmpty(friend.newMsg) && UEGlobal.GetFriendMan() != null)
            {
                UEGlobal.GetFriendMan().AddRecentlyChatFriend(friend.id);
            }

            // For two-way friends the output dialog is cleared with null and messages are
            // requested by id. For other friends the chat manager rebuilds the content it already
            // holds.
            if (friend.isTwoWay)
            {
                var chatMan = UEGlobal.GetChatMan();
                if (chatMan != null)
                {
                    var dlg = UEGlobal.GetUIMan().GetDialog<DlgChatOutput>();
                    if (dlg != null)
                    {
                        dlg.UpdateMsgs(null);
                    }

                    chatMan.RequestFriendMsg(roleCell.RoleBase.id);
                }
            }
            else if (UEGlobal.GetChatMan() != null)
            {
                UEGlobal.GetChatMan().RebuildFriendChatContent(roleCell.RoleBase.id);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mFriends = null;
    }
}
