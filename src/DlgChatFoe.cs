/*
 * Lists the host user's enemies from the friend manager. OnInit shows an empty view. UpdateView
 * stores the enemy list in mFoe before re-initialising the view, since OnCreateCell reads it by
 * index. Back reopens the friend dialog.
 */
using System.Collections.Generic;
using UnityEngine;
    
public class DlgChatFoe : DlgPanel
{
    public DlgScrollView ChatFoeView;

    private List<UEFriendMan.ENEMY> mFoe;

    public override void OnInit()
    {
        base.OnInit();
        if (ChatFoeView != null)
        {
            // No cells or callbacks exist until UpdateView runs.
            ChatFoeView.Init(0, null,null);
            ChatFoeView.UpdateView();
        }
    }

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
            mFoe = friendMan.GetEnemies();
            ChatFoeView.Init(mFoe.Count,
                                    new DlgGridViewBase.DelegateCellEvent(OnCreateCell),
                                     null);
            ChatFoeView.UpdateView();
        }
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        var chatReviewCell = cell as DlgChatFoeCell;
        if (chatReviewCell != null)
        {
            chatReviewCell.Init(mFoe[index]);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mFoe = null;
    }
}
