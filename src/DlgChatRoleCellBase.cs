using UnityEngine;

/// <summary>
/// Base row for a role list; ordinary game friends show full details, other roles hide them.
/// </summary>
public class DlgChatRoleCellBase : DlgScrollCell {
    public GameObject FriendObj;
    public GameObject BlackObj;
    public GameObject TempFriendObj;
    public GameObject FoeObj;
    public GameObject OfflineFriendObj;
    public GameObject KakaoFriendObj;
    public UISprite GenderStr;
    public UISprite ProfIcon;
    public UILabel ProfStr;
    public UILabel LvStr;
    public UILabel LineStr;

    public UILabel CellName;

    public UILabel SystemTitle;
    public UILabel BlackTitle;
    public UILabel TempFriendTitle;
    public UILabel FoeTitle;
    public UILabel NewMsg;
    public UILabel OfflineFriendTitle;
    public UILabel KakaoFriendTitle;

    public GameObject OnLineObj;
    public GameObject OffLineObj;
	public GameObject LvObj;

    public UEFriendMan.ROLE_BASE RoleBase;

	public virtual void Init(UEFriendMan.ROLE_BASE roleBase) {
		RoleBase = roleBase;
		if(CellName != null) {
			CellName.text = roleBase.GetName();
		}
		if(RoleBase.IsGameFriend()) {
			// GenderStr, LvStr and LineStr are used here without null checks, so friend rows need
			// them assigned.
			GenderStr.spriteName = UEPlayerUtil.GetGenderIconName(roleBase.gender);
			if(ProfStr != null) {
				ProfStr.text = UEPlayerUtil.GetProfessionName(roleBase.profession);
			}
			if(ProfIcon != null) {
				ProfIcon.spriteName = UEPlayerUtil.GetHeadIcon(roleBase.profession, roleBase.gender);
			}
			if(LvObj != null) {
				LvObj.SetActive(true);
			}
			LvStr.text = roleBase.level.ToString();
			if(RoleBase.isOnLine) {
				LineStr.text = UEPlayerUtil.GetLineDesc(roleBase.line);
			} else {
				LineStr.text = UEGlobal.GetString("ROLE_NOT_IN_LINE");
			}
			if(NewMsg != null) {
				// An unread message shows its text and a red point; none clears both.
				if(!string.IsNullOrEmpty(RoleBase.newMsg)) {
					NewMsg.gameObject.SetActive(true);
				    NewMsg.text = UEChatMan.ChangeMsgToText(RoleBase.newMsg);
				    ShowRedPoint(true, DlgButton.RedPointType.Red);
				} else {
					NewMsg.gameObject.SetActive(false);
					ShowRedPoint(false, DlgButton.RedPointType.Red);
				}
			}
		    // Offline friends are greyed out; non-friend rows never are.
		    SetGray(!RoleBase.isOnLine);
			
			if(OnLineObj != null) {
				OnLineObj.SetActive(RoleBase.isOnLine);
			}
			if(OffLineObj != null) {
				OffLineObj.SetActive(!RoleBase.isOnLine);
			}
		} else {
			if(GenderStr != null) {
				GenderStr.gameObject.SetActive(false);
			}
			if(ProfStr != null) {
				ProfStr.gameObject.SetActive(false);
			}
			if(ProfIcon != null) {
				ProfIcon.gameObject.SetActive(false);
			}
			if(LvStr != null) {
				LvStr.gameObject.SetActive(false);
			}
			if(LineStr != null) {
				LineStr.gameObject.SetActive(false);
			}
			if(NewMsg != null) {
				NewMsg.gameObject.SetActive(false);
			}

			ShowRedPoint(false, DlgButton.RedPointType.Red);
			
			SetGray(false);

			// Non-friend rows always show as online.
			if(OnLineObj != null) {
				OnLineObj.gameObject.SetActive(true);
			}
			if(OffLineObj != null) {
				OffLineObj.gameObject.SetActive(false);
			}
			if(LvObj != null) {
				LvObj.SetActive(false);
			}
		}
	}
}
