/*
 * Paged grid of friends for inviting, taken from GetKakaoInvitedFriends, with MaxNumPerPage cells
 * per page. InitFriends works out the page count and the size of the last page. UpdatePage
 * rebuilds the grid with that many cells, and OnCreateCell maps each cell to a list entry through
 * the current page. The friend manager is given UpdateInvitedCell so it can mark a cell after an
 * invite.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgChatKakaoFriendInvite : DlgPanel
{
    public DlgGridView ChatFriendView;
    public DlgButton PreBtn;
    public DlgButton NextBtn;
    public UILabel PageLabel;
    public int MaxNumPerPage = 8;

    private int mCurPage;
    private int mMaxPage;
    private int mLastPageNum;
	private List<UEFriendMan.FRIEND> mFriends;

    public override void OnInit()
    {
        base.OnInit();

        if (ChatFriendView != null)
        {
            ChatFriendView.Init(0, null, null);
            ChatFriendView.UpdateView();
        }

        InitFriends();

        if (PreBtn != null)
        {
            PreBtn.SetOnClickCallback(PreBtnOnClick);
        }
        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(NextBtnOnClick);
        }

        if (UEGlobal.GetFriendMan() != null)
        {
            // Registers the callback that the friend manager uses to mark a cell as invited.
            UEGlobal.GetFriendMan().SetUpdateIncitedCallBack(UpdateInvitedCell);
        }

        // With no friends, mMaxPage is 0, so this call returns at once and the grid stays empty.
        UpdatePage(1);
    }

    void PreBtnOnClick()
    {
        UpdatePage(mCurPage - 1);
    }

    void NextBtnOnClick()
    {
        UpdatePage(mCurPage + 1);
    }

    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();

        UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>(false);
    }

    public void InitFriends()
    {
        var friendMan = UEGlobal.GetFriendMan();
        if (friendMan == null)
        {
            return;
        }

        mFriends = friendMan.GetKakaoInvitedFriends();
        // This is a ceiling division. For example, 19 friends at 8 per page gives 2 + 1 = 3 pages,
        // and 16 gives 2.
        mMaxPage = mFriends.Count / MaxNumPerPage + (mFriends.Count % MaxNumPerPage > 0 ? 1 : 0);
        if (mFriends.Count > 0)
        {
            // This is the cell count of the last page: 19 friends gives 3, 16 gives 8, and 0 gives
            // 0.
            mLastPageNum = mFriends.Count % MaxNumPerPage > 0 ? mFriends.Count % MaxNumPerPage : MaxNumPerPage;
        }
        else
        {
            mLastPageNum = 0;
        }

    }

    public void UpdateInvitedCell(int index)
    {
        if (index == -1)
        {
            BelraVex.UELogMan.LogError("UpdateInvitedCell : index is -1, It's invalid .", BelraVex.LoggerFile.LF_DEFAULT);
        }
        // Turns a list index into a cell position on the page; for example, index 10 at 8 per page
        // becomes cell 2.
        index = index % MaxNumPerPage;
        var roleCell = ChatFriendView.GetCell(index) as DlgChatKakaoFriendInviteCell;
        if (roleCell != null)
        {
            roleCell.ShowInvitedState(true);
        }
        else
        {
            BelraVex.UELogMan.LogError("UpdateInvitedCell : the invited cell is lost & not found .", BelraVex.LoggerFile.LF_DEFAULT);
        }
    }

    void UpdatePage(int page)
    {
        // Out-of-range pages are ignored, so Pre on page 1 or Next on the last page changes
        // nothing.
        if (page > mMaxPage || page <= 0)
        {
            return;
        }

        if (PreBtn != null)
        {
            PreBtn.SetEnable(page > 1);
        }
        if (NextBtn != null)
        {
            NextBtn.SetEnable(page < mMaxPage);
        }

        if (mFriends != null)
        {
            mCurPage = page;

            // Every page except the last is full. For example, page 3 of 3 with 19 friends gets 3
            // cells.
            int cellCount = page < mMaxPage ? MaxNumPerPage : mLastPageNum;
            ChatFriendView.Init(cellCount, OnCreateCell);
            ChatFriendView.UpdateView();

            PageLabel.text = mCurPage + "/" + mMaxPage;
        }
    }

    void OnCreateCell(DlgGridCell cell, int index)
    {
        var roleCell = cell as DlgChatKakaoFriendInviteCell;
        if (roleCell == null)
        {
            return;
        }

        // For example, page 3, cell 2 at 8 per page gives list index 18. The bounds check leaves
        // the cell uninitialized when the index falls outside the list.
        var friIndex = (mCurPage - 1) * MaxNumPerPage + index;
        if (friIndex >= 0 && friIndex < mFriends.Count)
        {
            UEFriendMan.FRIEND friend = mFriends[friIndex];
            roleCell.Init(friend);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mFriends = null;
    }
}
