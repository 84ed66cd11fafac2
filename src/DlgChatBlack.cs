/*
 * Lists the host user's blacklist and acts on the selected entry. OnInit binds the buttons and
 * starts the view empty. UpdateView fetches the list from the friend manager, keeps it in mBlacks
 * and re-initializes the view so OnCreateCell can index it. Delete and add-friend send a request
 * for the selected cell's role id, or show a choose-one notice when nothing is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgChatBlack : DlgPanel
{     
    public DlgButton DeleteBtn;
    public DlgButton AddFriendBtn;
    public DlgScrollView ChatBlackView;

    private List<UEFriendMan.BLACK> mBlacks;

    public override void OnInit()
    {
        base.OnInit();
        if (DeleteBtn != null)
        {
            DeleteBtn.SetOnClickCallback(DeleteBtnOnClick);
        }

        if (AddFriendBtn != null)
        {
            AddFriendBtn.SetOnClickCallback(AddFriendBtnOnClick);
        }

        if (ChatBlackView != null)
        {
            // Starts with zero cells and no callbacks until UpdateView supplies data.
            ChatBlackView.Init(0, null, null);
            ChatBlackView.UpdateView();
        }
    }

    private void AddFriendBtnOnClick()
    {
        if (ChatBlackView != null)
        {
            var cell = ChatBlackView.GetSelectedCell() as DlgChatBlackCell;
            if (cell != null && cell.RoleBase != null)
            {

                // Adding friends is refused with an error notice while IsServerCentral is true.
                if (UEGlobal.IsServerCentral())
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
                    return;
                }
                else
                    UEC2SDlv.AddFriend(cell.RoleBase.id);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_CHOOSE_ONE_FIRST"), DlgTipMan.MessageType.ERROR, false);
            }
        }
    }

    private void DeleteBtnOnClick()
    {
        if (ChatBlackView != null)
        {
            var cell = ChatBlackView.GetSelectedCell() as DlgChatBlackCell;
            if (cell != null && cell.RoleBase != null)
            {
                UEC2SDlv.DelFromBlackList(cell.RoleBase.id);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_CHOOSE_ONE_FIRST"), DlgTipMan.MessageType.ERROR, false);
            }
        }
    }

    /// <summary>
    /// Going back reopens the friend dialog.
    /// </summary>
    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();
        UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>();
    }

    public void UpdateView()
    {
        var friendMan = UEGlobal.GetFriendMan();
        if (friendMan != null)
        {
            // mBlacks must be set before Init, because cell creation reads it by index.
            mBlacks = friendMan.GetBlackList();
            ChatBlackView.Init(mBlacks.Count,
                                    new DlgGridViewBase.DelegateCellEvent(OnCreateCell),
                                     null);
            ChatBlackView.UpdateView();
        }
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        var chatReviewCell = cell as DlgChatBlackCell;
        if (chatReviewCell != null)
        {
            chatReviewCell.Init(mBlacks[index]);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mBlacks = null;
    }

}
