/*
 * Shows the list kept in mFriends and rebuilds its scroll view on every OnShow, so the list
 * follows the friend manager's current sorting. OnCreateCell fills each cell from mFriends by
 * index. Selecting a game friend closes this list, opens the private chat in DlgChatNormal and
 * then loads that friend's messages. Back returns to DlgChatFriend.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of the friends who are offline, opened from the offline entry of DlgChatFriend; selecting
/// one opens the private chat with them.
/// </summary>
public class DlgChatOfflineFriend : DlgPanel
{
    public DlgScrollView ChatFriendView;

    private List<UEFriendMan.FRIEND> mFriends;

    public override void OnInit()
    {
        base.OnInit();

        if (ChatFriendView != null)
        {
            // Starts empty and without callbacks; UpdateView fills it once the dialog is shown.
            ChatFriendView.Init(0, null, null);
            ChatFriendView.UpdateView();
        }
    }

    public override void OnShow()
    {
        base.OnShow();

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
        if (friendMan == null || ChatFriendView == null)
        {
            return;
        }

        List<UEFriendMan.FRIEND> onlineList;
        List<UEFriendMan.FRIEND> kakaoList;
        // Only the middle list is kept; the online and kakao lists are dropped.
        friendMan.GetFriendSortList(out onlineList, out mFriends, out kakaoList);

        // The cell count comes from mFriends, which OnCreateCell indexes without a bounds check,
        // so the two must stay in step.
        ChatFriendView.Init(mFriends.Count, OnCreateCell, OnSelectCell);
        ChatFriendView.UpdateView();
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        var roleCell = cell as DlgChatRoleCellBase;
        if (roleCell != null)
        {
            roleCell.Init(mFriends[index]);
        }
    }

    void OnSelectCell(DlgGridCell cell, int index)
    {
        var roleCell = cell as DlgChatRoleCellBase;
        if (roleCell == null)
        {
            return;
        }

        var friend = roleCell.RoleBase as UEFriendMan.FRIEND;
        // Cells whose friend fails IsGameFriend do nothing on selection.
        if (friend != null && friend.IsGameFriend())
        {
            // The list closes before the chat opens, so only the chat window stays shown.
            Close();

            var dialog = UEGlobal.GetUIMan().OpenDialog<DlgChatNormal>(false);
            if (dialog != null)
            {
                dialog.Init(roleCell.RoleBase);
            }

            // A friend with a pending new message is moved into the recently chatted list.
            if (!string.IsNullOrEmpty(friend.newMsg) && UEGlobal.GetFriendMan() != null)
            {
                UEGlobal.GetFriendMan().AddRecentlyChatFriend(friend.id);
            }

            // Two-way friends fetch their messages from the server after the output is cleared;
            // one-way friends rebuild from local content only.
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
