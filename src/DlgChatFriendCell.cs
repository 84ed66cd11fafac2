/*
 * Renders one row of the chat friend list from a typed record. Init reads the record's CellType,
 * hides every title and content group, then shows only the group and title for that type, with
 * text built from the record's counts. Each nested record class sets its CellType in its
 * constructor, so the cast in the matching Init branch yields that class. The list panel reads
 * FriendDataType afterwards to decide what a tap does.
 */
using UnityEngine;

public class DlgChatFriendCell : DlgChatKakaoFriendCell
{
    ChatCellDataBase mCellDataBase;
    public enum CellType
    {
        TempFriend,
        NormalFriend,
        OfflineFriend,
        KakaoFriend,
        KakaoFriendInvite,
		Black,
		Foe
    }
    /// <summary>
    /// Set from the record in Init and read by the list panel's select handler to route taps.
    /// </summary>
    public CellType FriendDataType;
    public void Init(ChatCellDataBase cellDataBase)
    {
        mCellDataBase = cellDataBase;
        FriendDataType = cellDataBase.type;
        // Titles are hidden first so a reused cell does not keep the title of a previous row type.
        if (SystemTitle != null)
        {
            SystemTitle.gameObject.SetActive(false);
        }
        if (BlackTitle != null)
        {
            BlackTitle.gameObject.SetActive(false);
        }
        if (TempFriendTitle != null)
        {
            TempFriendTitle.gameObject.SetActive(false);
        }
		if (FoeTitle != null)
		{
			FoeTitle.gameObject.SetActive(false);
		}
        // If any of the four required groups is unassigned, Init stops here: the row stays blank,
        // but FriendDataType is already set.
        if (FriendObj == null || BlackObj == null || TempFriendObj == null || FoeObj == null)
        {
            return;
        }
        FriendObj.SetActive(false);
        BlackObj.SetActive(false);
        TempFriendObj.SetActive(false);
        FoeObj.SetActive (false);
        if (OfflineFriendObj != null)
        {
            OfflineFriendObj.SetActive(false);
        }
        if (KakaoFriendObj != null)
        {
            KakaoFriendObj.SetActive(false);
        }
        if(FriendDataType == CellType.NormalFriend)
        {
            ChatCellFriendData friendData = cellDataBase as ChatCellFriendData;
            // Friend rows pass the friend record to the inherited Init overload, which fills the
            // per-friend content.
            Init(friendData.friend);
            FriendObj.SetActive(true);
        }
        else if (FriendDataType == CellType.OfflineFriend)
        {
            SetGray(false);
            ChatOfflineFriendCellData offlineFriendData = cellDataBase as ChatOfflineFriendCellData;
            if (OfflineFriendTitle != null)
            {
                OfflineFriendTitle.gameObject.SetActive(true);
                // The title is the group label followed by the count, formatted through the
                // FIREND_INFO_COUNT string.
                OfflineFriendTitle.text = UEGlobal.GetString("FIREND_OFFLINE_FRIEND") + string.Format(UEGlobal.GetString("FIREND_INFO_COUNT"), offlineFriendData.friendCount);
            }
            NewMsg.gameObject.SetActive(false);
            OfflineFriendObj.SetActive(true);
        }
        else if (FriendDataType == CellType.KakaoFriend)
        {
            SetGray(false);
            ChatKakaoFriendCellData kakaoFriendData = cellDataBase as ChatKakaoFriendCellData;
            if (KakaoFriendTitle != null)
            {
                KakaoFriendTitle.gameObject.SetActive(true);
                // With no linked friends and binding available, the title shows the bind prompt
                // instead of a count. This matches the zero-count case in which SortCell still
                // adds the row.
                if (kakaoFriendData.friendCount == 0 && UEDistrictConf.CanBindThirdPartyAccount())
                {
                    KakaoFriendTitle.text = UEGlobal.GetString(UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_BIND_GUEST));
                }
                else
                {
                    KakaoFriendTitle.text = UEGlobal.GetString(UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_FRIEND)) + string.Format(UEGlobal.GetString("FIREND_INFO_COUNT"), kakaoFriendData.friendCount);
                }
            }
            NewMsg.gameObject.SetActive(false);
            KakaoFriendObj.SetActive(true);
        }
        else if (FriendDataType == CellType.KakaoFriendInvite)
        {
            SetGray(false);
            ChatKakaoFriendInviteCellData kakaoFriendInviteData = cellDataBase as ChatKakaoFriendInviteCellData;
            if (KakaoFriendTitle != null)
            {
                KakaoFriendTitle.gameObject.SetActive(true);
                KakaoFriendTitle.text = UEGlobal.GetString(UEDistrictConf.GetThirdPartyTextKey(ThirdPartyTextType.THIRD_PARTY_FRIEND_INVITE)) + string.Format(UEGlobal.GetString("FIREND_INFO_COUNT"), kakaoFriendInviteData.friendCount);
            }
            NewMsg.gameObject.SetActive(false);
            // Invite rows reuse the third-party friend content group; only the title text differs.
            KakaoFriendObj.SetActive(true);
        }
        else if (FriendDataType == CellType.TempFriend)
        {
            SetGray(false);
            ChatCellTempFriendData tempFriendData = cellDataBase as ChatCellTempFriendData;
            if (TempFriendTitle != null)
            {
                TempFriendTitle.gameObject.SetActive(true);
                // The title shows the unread message count, not the number of temporary friends,
                // and leaves the count off when there are no new messages.
                TempFriendTitle.text = UEGlobal.GetString("FIREND_TEMP_FRIEND") + (tempFriendData.newMsgCount > 0 ? string.Format(UEGlobal.GetString("FIREND_INFO_COUNT"), tempFriendData.newMsgCount) : string.Empty);
            }
            NewMsg.gameObject.SetActive(false);
            TempFriendObj.SetActive(true);
        }
        else if (FriendDataType == CellType.Black)
        {
            SetGray(false);
            ChatCellBlackData blackData = cellDataBase as ChatCellBlackData;
            if (BlackTitle != null)
            {
                BlackTitle.gameObject.SetActive(true);
                // The count suffix is left off at zero; the list panel adds this row only when
                // blackCount is positive.
                BlackTitle.text = UEGlobal.GetString("FIREND_BLACK") + (blackData.blackCount > 0 ? string.Format(UEGlobal.GetString("FIREND_INFO_COUNT"), blackData.blackCount) : string.Empty);
            }
            NewMsg.gameObject.SetActive(false);
            BlackObj.SetActive(true);
        }
		else if (FriendDataType == CellType.Foe)
		{
			SetGray(false);
			ChatCellFoeData foeData = cellDataBase as ChatCellFoeData;
			if (FoeTitle != null)
			{
				FoeTitle.gameObject.SetActive(true);
				// Same pattern as the blacklist title: the foe count is appended only when above
				// zero.
				FoeTitle.text = UEGlobal.GetString("CHAT_FOE") + (foeData.FoeCount > 0 ? string.Format(UEGlobal.GetString("FIREND_INFO_COUNT"), foeData.FoeCount) : string.Empty);
			}
			NewMsg.gameObject.SetActive(false);
			FoeObj.SetActive(true);
		}
    }
    #region ChatCellData
    /// <summary>
    /// Base record for a row; its type decides which Init branch runs and which dialog a tap opens.
    /// </summary>
    public class ChatCellDataBase
    {
        public CellType type;
        public ChatCellDataBase(CellType type)
        {
            this.type = type;
        }
    }
    /// <summary>
    /// Holds two counts: the number of temporary friends, which decides whether the row is listed,
    /// and the unread message count, which decides its position and title.
    /// </summary>
    public class ChatCellTempFriendData : ChatCellDataBase
    {
        public int tempFriendCount;
        public int newMsgCount;
        public ChatCellTempFriendData() :base(CellType.TempFriend)
        {
            
        }
    }
    public class ChatCellBlackData : ChatCellDataBase
    {
        public int blackCount;
        public ChatCellBlackData() : base(CellType.Black)
        {
        }
    }
	public class ChatCellFoeData : ChatCellDataBase
	{
		public int FoeCount;
		public ChatCellFoeData()
			: base(CellType.Foe)
		{
		}
	}
    public class ChatOfflineFriendCellData : ChatCellDataBase
    {
        public int friendCount;
        public ChatOfflineFriendCellData()
            : base(CellType.OfflineFriend)
        {

        }
    }
    public class ChatKakaoFriendCellData : ChatCellDataBase
    {
        public int friendCount;
        public ChatKakaoFriendCellData()
            : base(CellType.KakaoFriend)
        {

        }
    }
    public class ChatKakaoFriendInviteCellData : ChatCellDataBase
    {
        public int friendCount;
        public ChatKakaoFriendInviteCellData()
            : base(CellType.KakaoFriendInvite)
        {
        }
    }
    /// <summary>
    /// Wraps one friend for an individual row.
    /// </summary>
    public class ChatCellFriendData : ChatCellDataBase
    {
        public UEFriendMan.FRIEND friend;
        public ChatCellFriendData() : base(CellType.NormalFriend)
        {
            
        }
    }
    #endregion
}
