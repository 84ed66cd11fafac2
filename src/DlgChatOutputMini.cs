/*
 * Mini chat strip that shows at most MaxMsgCount of the newest messages in a fitted scroll view.
 * UpdateMsgs replaces the list and AppendNewMsg pushes one message, dropping the oldest. Both go
 * through Refresh, which recomputes the shown tail and rebuilds the view, and the view's update
 * callback scrolls to the bottom so the newest message stays in sight. The button opens the full
 * chat.
 */
using System.Collections.Generic;

public class DlgChatOutputMini : DlgChild {
	public DlgButton OpenChatBtn;
	public DlgFitContentScrollView ChatScrollView;
    
	public int MaxMsgCount = 5;
    
	List<ChatMsg> mOriMsgs = new List<ChatMsg>();  // All messages
    List<ChatMsg> mShowMsgs;   

	public override void OnInit() {
		base.OnInit();

		if(ChatScrollView != null) {
			// Starts with zero cells until messages arrive.
			ChatScrollView.Init(0, OnCreateCell);
			ChatScrollView.UpdateView(-1);
            ChatScrollView.SetOnUpdateViewCallback(OnUpdateViewCallback);
		}

		if(OpenChatBtn != null) {
			OpenChatBtn.SetOnClickCallback(OpenChatBtnOnClick);
		}
	}

    private void OnUpdateViewCallback() {
        if(ChatScrollView != null) {
            ChatScrollView.ScrollToBottom(false);
        }
    }

	private void OnCreateCell(DlgGridCell cell, int index) {
		DlgChatOutputMiniCell outputCell = cell as DlgChatOutputMiniCell;
		if(outputCell != null) {
			// The index counts into mShowMsgs, whose Count sets the cell count in Refresh.
			outputCell.Init(mShowMsgs[index]);
		}
	}

	public void UpdateMsgs(List<ChatMsg> msgs) {
		if(msgs == null) {
			return ;
		}
		// Keeps the caller's list itself, so later Clear and Append calls change that same list.
		mOriMsgs = msgs;
		Refresh(false);
	}

	public void ClearMsgContent() {
		mOriMsgs.Clear();
		Refresh(false);
	}

	public void AppendNewMsg(ChatMsg msg) {
		if(msg == null) {
			return ;
		}
		// Removes one entry before adding. With MaxMsgCount 5 and five stored, the oldest goes and
		// five remain. A longer list from UpdateMsgs shrinks by only one per append, but
		// GetShowMsgs still caps what is shown.
		if(mOriMsgs.Count >= MaxMsgCount) {
			mOriMsgs.RemoveAt(0);
		}
		mOriMsgs.Add(msg);
		Refresh(true);  //显示聊天Mini，最新聊天消息
	}

	private void OpenChatBtnOnClick() {
		if(UEGlobal.GetChatMan() != null) {
            if(UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE) {    //战场交战区域，打开“交战聊天”
               DlgChatMain chatMain = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
               if(chatMain != null) {
                    chatMain.SelectUserChannel(USER_CHANNEL_TYPE.COMPLEX);
               }
            } else {
                UEGlobal.GetChatMan().OpenLastSelectChannel();
            }
		}
	}
    
    /// <summary>
    /// refresh scrollview view
    /// </summary>
    /// <param name="isAppendOne">use effect while append with new msg</param>
	private void Refresh(bool isAppendOne) {
        mShowMsgs = GetShowMsgs();
		if(ChatScrollView != null && mShowMsgs != null) {
			ChatScrollView.Init(mShowMsgs.Count, OnCreateCell);
            // When a full window takes a new message, the first cell is moved to the end before
            // the view updates.
            if(isAppendOne && ChatScrollView != null && ChatScrollView.GetCellCount() >= MaxMsgCount) {
                ChatScrollView.MoveFirstCellToEnd();
            }
            ChatScrollView.UpdateView(-1);
		}
	}
    /// <summary>
    /// Returns the tail. Example: 8 messages with MaxMsgCount 5 gives count 5 and GetRange(3, 5),
    /// which is indices 3 to 7; 3 messages give GetRange(0, 3).
    /// </summary>
    private List<ChatMsg> GetShowMsgs() {
        if(mOriMsgs != null) {
            int count = mOriMsgs.Count > MaxMsgCount ? MaxMsgCount : mOriMsgs.Count;
            
            return mOriMsgs.GetRange(mOriMsgs.Count - count, count);
        }
        return null;
    }

	protected override void OnDestroy() {
		base.OnDestroy();
		mOriMsgs = null;
		mShowMsgs = null;
	}
}
