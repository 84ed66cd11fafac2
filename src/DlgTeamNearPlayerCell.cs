/*
 * One row of the recommendation list. It shows a Near_Info's name, level, profession icon,
 * profession name and gender, and picks the invite or apply button from the row's RecommendType.
 * OnInit wires the three buttons once. setData must run before any click does something, because
 * the handlers send requests using the stored playerInfo. Every click is refused with an error
 * notice while UEGlobal.IsServerCentral() returns true.
 */
using UnityEngine;
using BelraVex;

public class DlgTeamNearPlayerCell : DlgScrollCell
{
    public UILabel _nameLabel;

    public UILabel _UILabel;

    public UISprite _professionSp;

    public DlgButton InviteBtn;

    public DlgButton ApplyBtn;

    public DlgButton AddFriendBtn;

    public UILabel ProLabel;

    public UILabel GenderLabel;

    /// <summary>
    /// The last row given to setData. It is null until then, and the click handlers do nothing
    /// while it is null.
    /// </summary>
    private DlgTeamNearPlayer.Near_Info playerInfo;

    public override void OnInit()
    {
        base.OnInit();

        if (InviteBtn != null)
        {
            InviteBtn.SetOnClickCallback(AddBtnClick);
        }
        if (ApplyBtn != null)
        {
            ApplyBtn.SetOnClickCallback(ApplyBtnClick);
        }
        if (AddFriendBtn != null)
        {
            AddFriendBtn.SetOnClickCallback(AddFriendClick);
        }
    }

    public void setData(DlgTeamNearPlayer.Near_Info member,int type)
    {
        // A null member leaves the cell showing its previous contents.
        if (member == null) return;
        playerInfo = member;

        _nameLabel.text = member.Name;
        // The head icon depends on profession and gender together.
        _professionSp.spriteName = UEPlayerUtil.GetHeadIcon(member.Profession, member.Gender);
        _UILabel.text = member.Level.ToString();

        if (ProLabel != null)
        {
            ProLabel.text = UEPlayerUtil.GetProfessionName(member.Profession);
        }

        if (GenderLabel != null) 
        {
            GenderLabel.text = UEPlayerUtil.GetGenderName(member.Gender);
        }

        // Exactly one of invite or apply is shown. near_player rows get invite and near_team rows
        // get apply.
        switch (member.RecommendType)
        {
            case DlgTeamNearPlayer.Recommend_Type.near_player:
                if (InviteBtn != null)
                {
                    InviteBtn.Show(true);
                }
                if (ApplyBtn != null)
                {
                    ApplyBtn.Show(false);
                }

                break;
            case DlgTeamNearPlayer.Recommend_Type.near_team:
                if (InviteBtn != null)
                {
                    InviteBtn.Show(false);
                }
                if (ApplyBtn != null)
                {
                    ApplyBtn.Show(true);
                }
                break;
            // A friend gets apply only when the host has no team and the friend is loaded as a map
            // player who leads a team. Otherwise invite is shown. For example, a friend who is not
            // nearby gives a null GetElsePlayer, so invite is shown.
            case DlgTeamNearPlayer.Recommend_Type.friend:
                bool applyBtnShow = false;
                //根据申请条件判断
                UEHostPlayer host = UEGlobal.GetHostPlayer();

                UEElsePlayer ellsePlayer = UEGlobal.GetElsePlayer(member.RoleId);
                
                if (host != null && host.Team == null && 
                    ellsePlayer != null && ellsePlayer.TeamState == UEElsePlayer.ELSEPLAYER_TEAMSTATE.INTEAM_STATE_LEADER)
                {
                    applyBtnShow = true;
                }

                if (InviteBtn != null)
                {
                    InviteBtn.Show(!applyBtnShow);
                }
                if (ApplyBtn != null)
                {
                    ApplyBtn.Show(applyBtnShow);
                }

                break;
        }
    }

    /// <summary>
    /// Sends a team invite to the row's role id.
    /// </summary>
    public void AddBtnClick()
    {
        if (UEGlobal.IsServerCentral())//竞技场中
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (playerInfo != null)
        {
            UEC2SDlv.TeamInvite(playerInfo.RoleId);
        }
    }

    /// <summary>
    /// Asks to join the team of the row's role id.
    /// </summary>
    private void ApplyBtnClick()
    {
        if (UEGlobal.IsServerCentral())//竞技场中
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (playerInfo != null)
        {
            UEC2SDlv.TeamApply(playerInfo.RoleId);
        }
    }

    /// <summary>
    /// Sends a friend request to the row's role id.
    /// </summary>
    public void AddFriendClick()
    {
        if (UEGlobal.IsServerCentral())//竞技场中
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (playerInfo != null)
        {
            UEC2SDlv.AddFriend(playerInfo.RoleId);
        }
    }
}
