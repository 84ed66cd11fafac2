/*
 * Builds the chat friend list panel: it turns the friend manager's and chat manager's data into
 * one ordered list of row records, feeds that list to a scroll view, and sends taps on each row to
 * the matching sub-dialog. OnInit wires the add button, starts an empty view and asks the server
 * for mail and friend data. UpdateView later fills the records for each category, and SortCell
 * rebuilds the shared row list from them. The view's create callback reads that list by index, so
 * after each rebuild the view is re-initialised with the list's count.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgChatFriend : DlgPanel
{
	public UIInput NameInput;
	public DlgButton AddFriendBtn;
	public DlgScrollView ChatFriendView;
	public UILabel FriendNumLabel;

    /// <summary>
    /// Rows shown by the scroll view, in display order. SortCell rebuilds it and OnCreateFriendCell
    /// reads it by index, so its count must match the count passed to ChatFriendView.Init.
    /// </summary>
    List<DlgChatFriendCell.ChatCellDataBase> mFriendCellDataList = new List<DlgChatFriendCell.ChatCellDataBase>();
    /// <summary>
    /// The summary records for grouped rows are created once and reused. UpdateView only overwrites
    /// their counts, so each refresh puts the same instances back into the row list.
    /// </summary>
    DlgChatFriendCell.ChatCellTempFriendData mTempFriendNodeCellData = new DlgChatFriendCell.ChatCellTempFriendData();
    DlgChatFriendCell.ChatCellBlackData mBlackNodeCellData = new DlgChatFriendCell.ChatCellBlackData();
	DlgChatFriendCell.ChatCellFoeData mFoeNodeCellData = new DlgChatFriendCell.ChatCellFoeData();
    /// <summary>
    /// One record per individually listed friend, rebuilt from scratch on every UpdateView.
    /// </summary>
    List<DlgChatFriendCell.ChatCellFriendData> mImportantFriendCellDatas = new List<DlgChatFriendCell.ChatCellFriendData>();
    DlgChatFriendCell.ChatOfflineFriendCellData mOfflineFriendNodeCellData = new DlgChatFriendCell.ChatOfflineFriendCellData();
    DlgChatFriendCell.ChatKakaoFriendCellData mKakaoFriendNodeCellData = new DlgChatFriendCell.ChatKakaoFriendCellData();
    DlgChatFriendCell.ChatKakaoFriendInviteCellData mKakaoFriendInviteNodeCellData = new DlgChatFriendCell.ChatKakaoFriendInviteCellData();
    /// <summary>
    /// Starts the view with zero rows so nothing is read by index before data exists, then sends
    /// the request for mail and friend data. Rows appear once UpdateView runs.
    /// </summary>
    public override void OnInit()
	{
        base.OnInit();

		if(AddFriendBtn != null)
		{
			AddFriendBtn.SetOnClickCallback(AddFriendBtnOnClick);
		}

		if(ChatFriendView != null)
		{
            ChatFriendView.Init(0, OnCreateFriendCell, OnSelectFriendCell);
			ChatFriendView.UpdateView();
		}
		
		UEC2SDlv.GetMailAndFriendData();
	}

	public void UpdateView()
	{
		UEFriendMan friendMan = UEGlobal.GetFriendMan();
		UEChatMan chatMan = UEGlobal.GetChatMan();
		// If either manager is missing, nothing is rebuilt and the previous rows stay on screen.
		if (friendMan != null && chatMan != null)
		{
            mImportantFriendCellDatas.Clear();
            List<UEFriendMan.FRIEND> importantFriends, offlineFriends;
            List<UEFriendMan.FRIEND> kakaoFriends = null;
            // Only friends in importantFriends get their own rows; the offline and third-party
            // lists are reduced to counts on their summary rows.
            friendMan.GetFriendSortList(out importantFriends, out offlineFriends, out kakaoFriends);
            List<UEFriendMan.FRIEND> kakaoInvitedFriends = friendMan.GetKakaoInvitedFriends();
            for (int i = 0; i < importantFriends.Count; i++)
            {
                DlgChatFriendCell.ChatCellFriendData friendData = new DlgChatFriendCell.ChatCellFriendData();
                friendData.friend = importantFriends[i];
                mImportantFriendCellDatas.Add(friendData);
            }
            // A null list leaves the previous count in place rather than resetting it to zero.
            if (offlineFriends != null)
            {
                mOfflineFriendNodeCellData.friendCount = offlineFriends.Count;
            }
            if (kakaoFriends != null)
            {
                mKakaoFriendNodeCellData.friendCount = kakaoFriends.Count;
            }
            if (kakaoInvitedFriends != null)
            {
                mKakaoFriendInviteNodeCellData.friendCount = kakaoInvitedFriends.Count;
            }
            if (UEGlobal.GetFriendMan() != null && FriendNumLabel != null)
            {
                // Shows the current friend count against the friend cap, formatted by
                // GetProgressText.
                FriendNumLabel.text = UIUtility.GetProgressText(UEGlobal.GetFriendMan().GetFriendCount(), UEGlobal.GetFriendMan().GetFriendsMaxNum());
            }
            mTempFriendNodeCellData.tempFriendCount = friendMan.TempFriendCount;
            mTempFriendNodeCellData.newMsgCount = chatMan.GetTempNewMsgNum();
            mBlackNodeCellData.blackCount = friendMan.BlackCount;
            mFoeNodeCellData.FoeCount = friendMan.GetEnemiesCount();
            // SortCell must run before Init so the row count handed to the view matches the
            // rebuilt list.
            SortCell();
			ChatFriendView.Init(mFriendCellDataList.Count, OnCreateFriendCell, OnSelectFriendCell);
			ChatFriendView.UpdateView();
		}
	}

    /// <summary>
    /// Rebuilds the rows in a fixed order: individual friends, offline summary, third-party
    /// summary, invite summary, temporary friends, blacklist, foes. A summary row is added only
    /// when its count is above zero. The third-party row is the exception: it also appears with
    /// zero friends when account binding is allowed.
    /// </summary>
    void SortCell()
    {
        mFriendCellDataList.Clear();
        for (int i = 0; i < mImportantFriendCellDatas.Count; i++)
        {
            mFriendCellDataList.Add(mImportantFriendCellDatas[i]);
        }
        if (mOfflineFriendNodeCellData != null && mOfflineFriendNodeCellData.friendCount > 0)
        {
            mFriendCellDataList.Add(mOfflineFriendNodeCellData);
        }
        if (mKakaoFriendNodeCellData != null)
        {
            if (mKakaoFriendNodeCellData.friendCount > 0 || UEDistrictConf.CanBindThirdPartyAccount())
            {
                mFriendCellDataList.Add(mKakaoFriendNodeCellData);
            }
        }
        if (mKakaoFriendInviteNodeCellData != null && mKakaoFriendInviteNodeCellData.friendCount > 0)
        {
            mFriendCellDataList.Add(mKakaoFriendInviteNodeCellData);
        }
        // Temporary friends with unread messages move to the top. For example, with 3 friends, 2
        // temporary friends and 1 new message, the list starts with the temporary row followed by
        // the 3 friend rows.
        if (mTempFriendNodeCellData.tempFriendCount > 0)
        {
            if (mTempFriendNodeCellData.newMsgCount > 0)
            {
                // This insert at index 0 runs after the earlier rows are appended, so the row
                // comes before even the individual friend rows.
                mFriendCellDataList.Insert(0, mTempFriendNodeCellData);
            }
            else
            {
                mFriendCellDataList.Add(mTempFriendNodeCellData);
            }
        }
        if (mBlackNodeCellData.blackCount > 0)
        {
            mFriendCellDataList.Add(mBlackNodeCellData);
        }
		if (mFoeNodeCellData.FoeCount > 0)
		{
			mFriendCellDataList.Add(mFoeNodeCellData);
		}
    }

	/// <summary>
	/// Fills a row from the record at the same index. When the cell's RoleBase is a friend record,
	/// it also shows or hides the third-party avatar and name, depending on whether that friend is
	/// linked to the third-party account.
	/// </summary>
	void OnCreateFriendCell(DlgGridCell cell, int index)
	{
		var friendCell = cell as DlgChatFriendCell;
		if (friendCell != null)
		{
            friendCell.Init(mFriendCellDataList[index]);
            UEFriendMan.FRIEND roleinfo = friendCell.RoleBase as UEFriendMan.FRIEND;
            if (roleinfo != null)
            {
                if (roleinfo.IsKakaoFriend())
                {
                    friendCell.ShowKakaoInfo(true);
                    friendCell.SetKakaoInfo(roleinfo.GetKakaoIconURL(), roleinfo.GetKakaoName(), false);
                }
                else
                {
                    friendCell.ShowKakaoInfo(false);
                }
            }
		}
	}

	/// <summary>
	/// Dispatches on the row's type. Most types close this panel, open the dialog for that group
	/// and, where needed, request that group's data from the server.
	/// </summary>
	void OnSelectFriendCell(DlgGridCell cell, int index)
	{
		DlgChatFriendCell friendCell = cell as DlgChatFriendCell;
        if (friendCell.FriendDataType == DlgChatFriendCell.CellType.NormalFriend)
        {
            // For a single friend, closes the panel and opens a one-to-one chat initialised with
            // that friend.
            Close();

            UEFriendMan.FRIEND roleinfo = friendCell.RoleBase as UEFriendMan.FRIEND;
            if (roleinfo != null)
            {
                DlgChatNormal chatNormal = UEGlobal.GetUIMan().OpenDialog<DlgChatNormal>(false);
                if (chatNormal != null)
                {
					chatNormal.Init(friendCell.RoleBase);
                }
                // A friend with a pending new message is recorded as a recent chat partner.
                if (!string.IsNullOrEmpty(roleinfo.newMsg) && UEGlobal.GetFriendMan() != null)
                {
                    UEGlobal.GetFriendMan().AddRecentlyChatFriend(roleinfo.id);
                }
                // For two-way friends, the output dialog is cleared and their messages are
                // requested by id. For other friends, the chat manager rebuilds the conversation
                // for that id instead.
                if (roleinfo.isTwoWay)
                {
                    UEChatMan chatMan = UEGlobal.GetChatMan();
                    if (chatMan != null)
                    {
                        DlgChatOutput chatOut = UEGlobal.GetUIMan().GetDialog<DlgChatOutput>();
                        if (chatOut != null)
                        {
                            chatOut.UpdateMsgs(null);
                        }
                        chatMan.RequestFriendMsg(friendCell.RoleBase.id);
                    }
                }
                else
                {
                    if (UEGlobal.GetChatMan() != null)
                    {
                        UEGlobal.GetChatMan().RebuildFriendChatContent(friendCell.RoleBase.id);
                    }
                }
            }
        }
        else if (friendCell.FriendDataType == DlgChatFriendCell.CellType.TempFriend)
        {
            Close();
            UEGlobal.GetUIMan().OpenDialog<DlgChatTempFriend>(false);
            UEC2SDlv.GetTempFriendList();
        }
        else if (friendCell.FriendDataType == DlgChatFriendCell.CellType.OfflineFriend)
        {
            Close();
            UEGlobal.GetUIMan().OpenDialog<DlgChatOfflineFriend>(false);
        }
        else if (friendCell.FriendDataType == DlgChatFriendCell.CellType.KakaoFriend)
        {
            // When binding a third-party account is allowed, this row offers binding instead of
            // opening a list, and the panel stays open. Binding is refused on a crossing server or
            // while the host player is fighting, with an error notice.
            if (UEDistrictConf.CanBindThirdPartyAccount())
            {
                UEHostPlayer host = UEGlobal.GetHostPlayer();
                if (UEGlobal.GetSession().IsCrossingServer())
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_BIND_LINE_CROSS_SERVER"), DlgTipMan.MessageType.ERROR, false);
                    return;
                }
                if (host != null && host.Fighting)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_BIND_LINE_IN_FIGHTING"), DlgTipMan.MessageType.ERROR, false);
                    return;
                }
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("BIND_LINE_POPUP_MESSAGE"), string.Empty, (witchbth, info1, info2, info3) =>
                                            {
                                                if (witchbth == DlgMsgBox.MB_BUTTON.OK)
                                                {
                                                    // On OK, the game configuration is saved before the
                                                    // logout command is sent.
                                                    UEGlobal.GetConfig().SaveGameConfigs();
                                                    UEC2SCmd.CmdLogout(0);
                                                }
                                            });
            }
            else
            {
                // When binding is not available, the row opens the third-party friend list.
                Close();
                UEGlobal.GetUIMan().OpenDialog<DlgChatKakaoFriend>(false);
            }
        }
        else if (friendCell.FriendDataType == DlgChatFriendCell.CellType.KakaoFriendInvite)
        {
            Close();
            UEGlobal.GetUIMan().OpenDialog<DlgChatKakaoFriendInvite>(false);
        }
        else if (friendCell.FriendDataType == DlgChatFriendCell.CellType.Black)
        {
            Close();
            UEGlobal.GetUIMan().OpenDialog<DlgChatBlack>(false);
            UEC2SDlv.GetBlackList();
        }
		else if (friendCell.FriendDataType == DlgChatFriendCell.CellType.Foe)
		{
			Close();
			UEGlobal.GetUIMan().OpenDialog<DlgChatFoe>(false);
			// The enemy list request needs the host player's id, so it is skipped when there is no
			// host player; the dialog still opens.
			var hostPlayer = UEGlobal.GetHostPlayer();
			if (hostPlayer != null)
			{
				UEC2SDlv.GetEnemyInfo(hostPlayer.CID);
			}
		}
    }

    /// <summary>
    /// Sends an add-friend request for the typed name; an empty field does nothing. Three checks
    /// come first: central server mode, the player's own name, and a name already in the friend
    /// list. Each failed check shows an error notice and stops before the request.
    /// </summary>
    void AddFriendBtnOnClick()
    {
        if (NameInput != null && !string.IsNullOrEmpty(NameInput.value))
        {
            if (UEGlobal.IsServerCentral())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            if (NameInput.value == UEGlobal.GetHostPlayerName())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_FRIEND_SEARCH_SELF"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            if (UEGlobal.GetFriendMan() != null && UEGlobal.GetFriendMan().GetFriendByName(NameInput.value) != null)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("FIREND_ADD_ALREADY"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            UEC2SDlv.AddFriend(NameInput.value);
        }
    }

    /// <summary>
    /// Drops the references to the row records when the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mFriendCellDataList = null;
        mTempFriendNodeCellData = null;
        mBlackNodeCellData = null;
		mFoeNodeCellData = null;
        mImportantFriendCellDatas = null;
        mOfflineFriendNodeCellData = null;
        mKakaoFriendNodeCellData = null;
    }
}
