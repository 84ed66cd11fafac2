/*
 * Panel listing temporary friends. It opens empty; UpdateView fetches the friend manager's sorted
 * list and rebuilds the scroll view. Selecting a cell closes this panel, opens the normal chat for
 * that role and rebuilds that friend's chat content. The back button reopens the friend chat
 * dialog.
 */
using System.Collections.Generic;
 
public class DlgChatTempFriend : DlgPanel {
    public DlgScrollView ChatTempFriendView;
    List<UEFriendMan.TEMP_FRIEND> mTempFriends;

    public override void OnInit() {
        base.OnInit();

        if (ChatTempFriendView != null) {
            // With zero cells, no create or select callback is needed yet.
            ChatTempFriendView.Init(0, null, null);
            ChatTempFriendView.UpdateView(-1);
        }

    }

    protected override void BackButtonOnClick() {
        base.BackButtonOnClick();
        UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>(false);
    }

    public void UpdateView() {
        UEFriendMan fMan = UEGlobal.GetFriendMan();
        if (fMan != null) {      
            // Stored so that OnCreateCell can index the same list the cell count came from.
            mTempFriends = fMan.GetTempFriendSortList();
            ChatTempFriendView.Init(mTempFriends.Count, OnCreateCell, OnSelectCell);
            ChatTempFriendView.UpdateView(-1);
        }
    }

    void OnCreateCell(DlgGridCell cell, int index) {
        DlgChatTempFriendCell tempCell = cell as DlgChatTempFriendCell;
        if (tempCell != null) {
            tempCell.Init(mTempFriends[index]);
        }
    }
    void OnSelectCell(DlgGridCell cell, int index) {
        DlgChatTempFriendCell tempCell = cell as DlgChatTempFriendCell;
        if (tempCell != null) {
            // Closes before opening the chat; the role is still read from the cell afterwards.
            Close();

            DlgChatNormal chatNormal = UEGlobal.GetUIMan().OpenDialog<DlgChatNormal>(false);
            if (chatNormal != null) {
                chatNormal.Init(tempCell.RoleBase);
            }

            if (UEGlobal.GetChatMan() != null) {
                UEGlobal.GetChatMan().RebuildFriendChatContent(tempCell.RoleBase.id);
            }
	        
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        mTempFriends = null;
    }
}
