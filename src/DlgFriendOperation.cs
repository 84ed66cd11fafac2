/*
 * Drives a small action panel aimed at one other player. Init stores that player's role ID and
 * name, shows the button container for the chosen OperType, and writes the name into the name
 * labels. OnInit wires each button array to one handler. Most handlers act on the stored mRoleID:
 * they send a request such as add friend, blacklist, team invite or report, or they open another
 * dialog. SetOperType and the More/BackToMain buttons all go through ShowMoreBtns, which swaps the
 * main and extra button groups and replays their tweens.
 */
using System.Text;
using UnityEngine;

public class DlgFriendOperation : DlgChild
{
    /// <summary>
    /// Values double as indexes into OperTypeRoots, so Friend, TempFriend and Normal map to
    /// containers 0, 1 and 2; None (-1) matches no index, so every container stays hidden.
    /// </summary>
    public enum OperType
    {
        None = -1,
        Friend = 0, // 普通好友
        TempFriend = 1,
        Normal = 2, // 普通人
    }

    /// <summary>
    /// SetContent writes the same name into every label in this array and skips null entries.
    /// </summary>
    public UILabel[] FriendName;
    public DlgButton[] AddBlackBtn;
    public DlgButton[] DeleteFriendBtn;
    public DlgButton[] ViewFriendBtn;
    public DlgButton[] InviteTeamBtn;
    public DlgButton[] AddFriendBtn;
    public DlgButton[] InviteLeagueBtn;
    public DlgButton[] PrivateChatBtn;
    public DlgButton[] BackBtn;
    public DlgButton[] SendMailBtn;
    public DlgButton[] MoreBtn;
    public DlgButton[] BackToMainBtn;
    public DlgButton[] ReportBtn;

    public GameObject[] MainObj;
    public GameObject[] MoreObj;

    /// <summary>
    /// Holds one container per OperType, in enum order; SetOperType leaves at most one of them
    /// visible.
    /// </summary>
    public DlgContainer[] OperTypeRoots;

    /// <summary>
    /// Tween group IDs that ShowMoreBtns replays on this panel's own game object each time the
    /// button set is switched.
    /// </summary>
    public int MainBtnTweenGroupID = 1; 
    public int MoreBtnTweenGroupID = 2;

    /// <summary>
    /// A value of zero or below means no target; most handlers check mRoleID &gt; 0 before acting.
    /// </summary>
    private long mRoleID;
    private string mPlayerName; 
    private OperType mOperType;

    public override void OnInit()
    {
        base.OnInit();

        UEUITools.SetBtnsOnClickCallback(AddBlackBtn, AddBlackBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(DeleteFriendBtn, DeleteFriendBtnBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(ViewFriendBtn, ViewFriendBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(InviteTeamBtn, InviteTeamBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(AddFriendBtn, AddFriendBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(BackBtn, BackBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(InviteLeagueBtn, InviteLeagueBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(SendMailBtn, SendMailBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(MoreBtn, MoreBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(BackToMainBtn, BackToMainBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(ReportBtn, ReportBtnOnClick);
        UEUITools.SetBtnsOnClickCallback(PrivateChatBtn, PrivateChatBtnOnClick);

        // Until Init is called, no type container is visible and the main button group is active.
        SetOperType(OperType.None);
    }

    private void ReportBtnOnClick()
    {
        if (mRoleID > 0)
        {
            UEC2SDlv.WorldChatReport(mRoleID);
        }
    }

    private void PrivateChatBtnOnClick()
    {
        if (mRoleID > 0)
        {   
            // A known friend gets a chat window straight away. Anyone else is sent a friend
            // request, and the ID is stored on the chat manager as WaitToPrivateChatRoleID
            // instead.
            if ( UEGlobal.GetFriendMan()!=null && UEGlobal.GetFriendMan().GetFriendByID(mRoleID)!=null )
            {
                DlgChatMain.ChatWithFriend(mRoleID);
             
            }
            else
            {
                UEC2SDlv.AddFriend(mRoleID);

                if ( UEGlobal.GetChatMan() != null )
                {
                    UEGlobal.GetChatMan().WaitToPrivateChatRoleID = mRoleID;
                }
            }      
        }
    }

    private void BackToMainBtnOnClick()
    {
        ShowMoreBtns(false);
    }

    private void MoreBtnOnClick()
    {
        ShowMoreBtns(true);
    }

    public long GetRoleID()
    {
        return mRoleID;
    }

    public OperType GetOperType()
    {
        return mOperType;
    }

    /// <summary>
    /// Hides every container first, then shows only the one at the enum's index. None or an index
    /// past the array leaves all of them hidden. The panel always ends on the main button group.
    /// </summary>
    private void SetOperType(OperType type)
    {
        mOperType = type;
        
        if (OperTypeRoots != null)
        {
            for (int i = 0; i < OperTypeRoots.Length;i++ )
            {
                if (OperTypeRoots[i] != null)
                {
                    OperTypeRoots[i].Show(false);
                }
            }

            int index = (int)type;
            if (index >= 0 && index < OperTypeRoots.Length && OperTypeRoots[index] != null)
            {
                OperTypeRoots[index].Show(true);
            }
        }

        ShowMoreBtns(false);
    }

    /// <summary>
    /// true activates the MoreObj group and deactivates MainObj; false does the reverse. Both tween
    /// groups are played forward in either case.
    /// </summary>
    private void ShowMoreBtns(bool isShow)
    {
        if (MainObj != null)
        {
            for (int i = 0; i < MainObj.Length; i++)
            {
                if (MainObj[i] != null)
                {
                    MainObj[i].SetActive(!isShow);
                }
            }
        }

        if (MoreObj != null)
        {
            for (int i = 0; i < MoreObj.Length; i++)
            {
                if (MoreObj[i] != null)
                {
                    MoreObj[i].SetActive(isShow);
                }
            }
        }

        UEUITools.PlayTween(this.gameObject, MainBtnTweenGroupID, true);
        UEUITools.PlayTween(this.gameObject, MoreBtnTweenGroupID, true);
    }

    private void SetContent(string name)
    {
        if (FriendName != null)
        {
            for (int i = 0; i < FriendName.Length; i++)
            {
                if (FriendName[i] != null)
                {
                    FriendName[i].text = name;
                }
            }
        }
    }

    private void AddBlackBtnOnClick()
    {
        if (mRoleID > 0)
        {
            UEC2SDlv.AddToBlackList(mRoleID);
           
            // After the blacklist request, the panel closes DlgChatNormal and reopens the
            // DlgChatFriend list.
            UEGlobal.GetUIMan().CloseDialog<DlgChatNormal>();
            UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>();
        }
    }

    private void DeleteFriendBtnBtnOnClick()
    {
        if (mRoleID > 0)
        {
            // TempFriend uses its own delete request; Friend and Normal both send DeleteFriend.
            if (mOperType == OperType.TempFriend)
            {
                UEC2SDlv.DeleteTempFriend(mRoleID);
            }
            else
            {
                UEC2SDlv.DeleteFriend(mRoleID);
            }

            UEGlobal.GetUIMan().CloseDialog<DlgChatNormal>();
            UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>();
        }
    }

    private void AddFriendBtnOnClick()
    {
        if (mRoleID > 0)
        {
            UEC2SDlv.AddFriend(mRoleID);
        }
    }

    private void ViewFriendBtnOnClick()
    {
        if (mRoleID > 0)
        {
            // The name and ID are stored on the observe manager before the equipment-detail
            // request is sent.
            UEObserveMan.Get().Name = mPlayerName;
            UEObserveMan.Get().ObservePlayerId = mRoleID;
            UEC2SCmd.CmdPlayerEquipDetail(mRoleID);
        }
    }

    private void InviteTeamBtnOnClick()
    {
        if (mRoleID > 0)
        {
            // While on the central server, team invites are refused with an error notice.
            if (UEGlobal.IsServerCentral() == true)  
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
                return;
            }

            UEC2SDlv.TeamInvite(mRoleID);
        }
    }
    private void BackBtnOnClick()
    {
        UEGlobal.GetUIMan().CloseDialog<DlgChatNormal>();
        UEGlobal.GetUIMan().OpenDialog<DlgChatFriend>();
    }

    private void InviteLeagueBtnOnClick()
    {
        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestLeagueInvite(mRoleID);
        }
    }

    private void SendMailBtnOnClick()
    {
        DlgMailEdit dlg = UEGlobal.GetUIMan().OpenDialog<DlgMailEdit>();
        if (dlg != null)
        {
            dlg.SetReceiver(mRoleID, mPlayerName);
        }
    }

    public void Init(OperType type, long playerID, string playerName)
    {
        // Read before SetOperType and before the fields are overwritten, so a change of target can
        // be detected.
        long lastRoleID = mRoleID;

        SetOperType(type);

        mRoleID = playerID;
        mPlayerName = playerName;

        SetContent(playerName);
        // The container's entry tween (group 1) plays only for Normal and only when the target
        // changes. Example: previous ID 100, new ID 200, type Normal plays it on OperTypeRoots[2].
        // Calling again with 200 does not replay it.
        if (lastRoleID != playerID && type == OperType.Normal)
        {
            int index = (int)type;
            if (index >= 0 && index < OperTypeRoots.Length && OperTypeRoots[index] != null)
            {
                UEUITools.PlayTween(OperTypeRoots[index].gameObject, 1, true);
            }
        }
    }
}
