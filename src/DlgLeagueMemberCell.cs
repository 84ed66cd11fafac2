/*
 * Fills one row of the league member list from a LeagueMemberInfo and carries the actions on that
 * member: team invite, promote, demote, expel, hand-over, observe, friend and mail. Init stores
 * the member, writes the labels, greys offline rows, binds the buttons and finally calls
 * SetBtnEnable, which the list dialog also calls alone after a caste push. Each action reads
 * Member at click time, and most of them end in a league manager request. Expel and hand-over
 * first ask for confirmation and pass the role id through the message box. The host's own row is
 * drawn in SelfColor and ignores selection.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgLeagueMemberCell : DlgFoldingScrollCell
{
  //职业图标
  public UISprite ProfIcon;
  public UILabel PlayerName;
  public UILabel LvLabel;
  public UILabel CasteLabel;
  public UILabel ContributionLabel;
  public UILabel OnlineTimeLabel;

  /// <summary>
  /// Member data this row shows; the list dialog also edits its caste in place and matches rows by
  /// its roleid.
  /// </summary>
  public LeagueMemberInfo Member;

  public DlgButton TeamBtn;
  public DlgButton ImproveBtn;
  public DlgButton DeclineBtn;
  public DlgButton FireBtn;
  public DlgButton TransBtn;
  public DlgButton FriendBtn;
  public DlgButton MailBtn;
  public DlgButton ObserveBtn;

  /// <summary>
  /// Alternating row backgrounds, switched on and off by the list dialog according to the row
  /// index.
  /// </summary>
  public GameObject Back1;
  public GameObject Back2;

  /// <summary>
  /// RGBA values for the host's own row, stored as x, y, z, w and turned into a Color in Init.
  /// </summary>
  public Vector4 SelfColor;

  /// <summary>
  /// A null member is stored and the method returns before any label is touched, so the old texts
  /// remain.
  /// </summary>
  public void Init(LeagueMemberInfo member)
  {
    Member = member;
    if (Member == null)
      return;

    if (PlayerName != null)
    {
      PlayerName.text = UEDataUtil.UnmarshalString(Member.name);
    }

    if (LvLabel != null)
    {
      LvLabel.text = Member.level.ToString();
    }

    if (CasteLabel != null)
    {
      if (UEGlobal.GetHostLeague() != null
        && UEGlobal.GetHostLeague().GetDetail() != null)
      {
        // The caste name needs the league detail; without it the label keeps its previous text.
        CasteLabel.text = UEGlobal.GetHostLeague().GetDetail().GetCasteName((LEAGUE_CASTES)member.caste);
      }
    }

    if (ContributionLabel != null)
    {
      // On the host's own row the total contribution comes from the live host player reputation
      // rather than from the member record.
      if (member.roleid == UEGlobal.GetHostPlayerID())
      {
        ContributionLabel.text = UEGlobal.GetHostPlayer().GetReputaionByIndex(UEHostDef.ReputationIndex.PLAYER_REPU_CONTRIBUTION_TOTAL).ToString();
      }
      else
      {
        ContributionLabel.text = member.contribution_total.ToString();
      }
    }


    if (OnlineTimeLabel != null)
    {
      // Status 1 shows the current line id; any other status shows the time since offline_time,
      // measured against server time.
      if (member.status == 1)
      {
        OnlineTimeLabel.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_ONLINE"), UEGlobal.GetServerListMan().CurLineID);
      }
      else
      {
        // Only the largest non-zero unit is shown: 1 day 5 hours reads as 1 day, and 40 minutes 10
        // seconds as 40 minutes. If the span is zero or negative, no branch matches and the label
        // keeps its previous text.
        TimeSpan lastTime = UETimeUtil.GetServDateTime().Subtract(UETimeUtil.MakeTime(member.offline_time));

        if (lastTime.Days > 0)
        {
          OnlineTimeLabel.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_DAY"), lastTime.Days);
        }
        else if (lastTime.Hours > 0)
        {
          OnlineTimeLabel.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_HOUR"), lastTime.Hours);
        }
        else if (lastTime.Minutes > 0)
        {
          OnlineTimeLabel.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_MINUTE"), lastTime.Minutes);
        }
        else if (lastTime.Seconds > 0)
        {
          OnlineTimeLabel.text = string.Format(UEGlobal.GetString("LEAGUE_LINE_APPLY_SECOND"), lastTime.Seconds);
        }
      }
    }

    // Only status 0 greys the row; every other value clears the grey, so a cell re-inited with an
    // online member loses the grey left by an earlier one.
    if (member.status == 0)
    {
      PlayerName.SetGray(true);
      LvLabel.SetGray(true);
      CasteLabel.SetGray(true);
      ContributionLabel.SetGray(true);
      OnlineTimeLabel.SetGray(true);
      ProfIcon.SetGray(true);
    }
    else
    {
      PlayerName.SetGray(false);
      LvLabel.SetGray(false);
      CasteLabel.SetGray(false);
      ContributionLabel.SetGray(false);
      OnlineTimeLabel.SetGray(false);
      ProfIcon.SetGray(false);
    }

    // Callbacks are rebound on every Init and read Member only when clicked.
    if (TeamBtn != null)
      TeamBtn.SetOnClickCallback(TeamBtnClicked);

    if (ImproveBtn != null)
    {
      ImproveBtn.SetOnClickCallback(CommissionPromoteOnClick);
    }

    if (DeclineBtn != null)
    {
      DeclineBtn.SetOnClickCallback(CommissionDeclineOnClick);
    }

    if (FireBtn != null)
    {
      FireBtn.SetOnClickCallback(ExpelBtnOnClick);
    }

    if (TransBtn != null)
    {
      TransBtn.SetOnClickCallback(DemiseBtnOnClick);
    }

    if (ObserveBtn != null)
    {
      ObserveBtn.SetOnClickCallback(ObserveBtnOnClick);
    }

    if (FriendBtn != null)
    {
      FriendBtn.SetOnClickCallback(FriendBtnOnClick);
    }

    if (MailBtn != null)
    {
      MailBtn.SetOnClickCallback(MailBtnOnClick);
    }

    if (ProfIcon!=null)
    {
        ProfIcon.spriteName = UEPlayerUtil.GetProfIcon(member.prof);
    }
    // Button state depends on both this member and the host's caste, so it is computed after
    // Member is set.
    SetBtnEnable();

    // Only the host's own row is recoloured with SelfColor.
    if (Member.roleid == UEGlobal.GetHostPlayerID())
    {
      PlayerName.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
      LvLabel.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
      CasteLabel.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
      ContributionLabel.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
      OnlineTimeLabel.color = new Color(SelfColor.x, SelfColor.y, SelfColor.z, SelfColor.w);
    }
  }

  public void TeamBtnClicked()
  {
    // Blocked with an error notice while on the central server; FriendBtnOnClick uses the same
    // check.
    if (UEGlobal.IsServerCentral())
    {
      UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
      return;
    }
    UEC2SDlv.TeamInvite(Member.roleid);
  }
  public void CommissionPromoteOnClick()
  {
    UELeague league = UEGlobal.GetHostLeague();
    if (league == null)
      return;

    // Promotion steps one caste up and never past CASTE_VICECHAIRMAN; the server still decides whether
    // it is allowed.
    if (Member.caste + 1 <= (int)LEAGUE_CASTES.CASTE_VICECHAIRMAN &&
      UEGlobal.GetLeagueMan() != null)
      UEGlobal.GetLeagueMan().RequestCommission(Member.roleid, (byte)(Member.caste + 1));
  }
  /// <summary>
  /// Demotion goes one step down and stops at CASTE_MEMBER; the subtraction is done in int, so a
  /// caste of 0 gives -1 and is refused rather than wrapping.
  /// </summary>
  public void CommissionDeclineOnClick()
  {
    if (Member.caste - 1 >= (int)LEAGUE_CASTES.CASTE_MEMBER &&
      UEGlobal.GetLeagueMan() != null)
      UEGlobal.GetLeagueMan().RequestCommission(Member.roleid, (byte)(Member.caste - 1));
  }
  /// <summary>
  /// Sends the resign request straight away, with no confirmation box.
  /// </summary>
  public void ResignBtnOnClick()
  {
    if (UEGlobal.GetLeagueMan() != null)
      UEGlobal.GetLeagueMan().RequestResign();
  }

  /// <summary>
  /// The role id travels as the message box's first info value and is cast back to long in the
  /// callback, so the request targets the member shown when the box opened.
  /// </summary>
  public void ExpelBtnOnClick()
  {
    DlgMsgBox.DelegateMsgBox callback = (whichBtn, info1, info2, info3) =>
    {
      if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
      {
        if (UEGlobal.GetLeagueMan() != null)
          UEGlobal.GetLeagueMan().RequestExpel((long)info1);
      }
    };

    string warning = string.Format(UEGlobal.GetString("LEAGUE_EXPEL_SURE"), UEDataUtil.UnmarshalString(Member.name));

    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                         warning,
                         string.Empty,
                         callback,
                         Member.roleid);
  }

  /// <summary>
  /// Same confirm-then-send pattern as ExpelBtnOnClick, sending RequestDemise with the role id
  /// carried by the box.
  /// </summary>
  public void DemiseBtnOnClick()
  {
    DlgMsgBox.DelegateMsgBox callback = (whichBtn, info1, info2, info3) =>
    {
      if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
      {
        if (UEGlobal.GetLeagueMan() != null)
          UEGlobal.GetLeagueMan().RequestDemise((long)info1);
      }
    };

    string warning = string.Format(UEGlobal.GetString("LEAGUE_DEMISE"), UEDataUtil.UnmarshalString(Member.name));

    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                         warning,
                         string.Empty,
                         callback,
                         Member.roleid);
  }

  /// <summary>
  /// Stores the target name and id on the observe manager before the equipment detail command is
  /// sent.
  /// </summary>
  public void ObserveBtnOnClick()
  {
    UEObserveMan.Get().Name = (Member.name.getString("UNICODE"));
    UEObserveMan.Get().ObservePlayerId = (Member.roleid);

    UEC2SCmd.CmdPlayerEquipDetail(Member.roleid);
  }

  public void FriendBtnOnClick()
  {
    if (UEGlobal.IsServerCentral())
    {
      UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
      return;
    }
    UEC2SDlv.AddFriend(Member.roleid);
  }

  public void MailBtnOnClick()
  {
    // Opens the mail editor and pre-fills the receiver with this member's id and decoded name.
    DlgMailEdit dlg = UEGlobal.GetUIMan().OpenDialog<DlgMailEdit>(false);
    if (dlg != null)
    {
      dlg.SetReceiver(Member.roleid, UEDataUtil.UnmarshalString(Member.name));
    }
  }

  /// <summary>
  /// Recomputes which actions the host may use on this row. Team and observe follow the online
  /// status for other members and are left untouched on the host's own row. Hand-over needs a
  /// chairman host, and expel needs the expel right plus a host caste above the member's. Promote
  /// and demote first follow the member's own caste, then both are turned off unless the host
  /// outranks the member.
  /// </summary>
  public void SetBtnEnable()
  {
    if (Member.roleid != UEGlobal.GetHostPlayerID())
    {
      if (Member.status == 0)
      {
        TeamBtn.SetEnable(false);
        ObserveBtn.SetEnable(false);
      }
      else
      {
        TeamBtn.SetEnable(true);
        ObserveBtn.SetEnable(true);
      }
    }
    UELeague league = UEGlobal.GetHostLeague();
    // Without league detail only team and observe are updated; the other buttons keep their last
    // state.
    if (league == null)
      return;

    UELeagueDetail detail = league.GetDetail();
    if (detail == null)
      return;

    LEAGUE_CASTES castes = detail.GetCaste(UEGlobal.GetHostPlayerID());

    if (Member.caste >= (int)LEAGUE_CASTES.CASTE_MEMBER && castes == LEAGUE_CASTES.CASTE_CHAIRMAN)
    {
      TransBtn.SetEnable(true);
    }
    else
    {
      TransBtn.SetEnable(false);
    }

    // The comparison is strict, so a host whose caste equals the member's cannot expel them.
    if (detail.DoHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_EXPEL) && castes > (LEAGUE_CASTES)Member.caste)
    {
      FireBtn.SetEnable(true);
    }
    else
    {
      FireBtn.SetEnable(false);
    }
        
    // Chairman rows can't move, and vice chairman rows can only go down, which matches the ceiling
    // in CommissionPromoteOnClick.
    if (Member.caste == (int)LEAGUE_CASTES.CASTE_CHAIRMAN)
    {
        ImproveBtn.SetEnable(false);
        DeclineBtn.SetEnable(false);
    }
    else if (Member.caste == (int)LEAGUE_CASTES.CASTE_VICECHAIRMAN)
    {
        ImproveBtn.SetEnable(false);
        DeclineBtn.SetEnable(true);
    }
    else if (Member.caste == (int)LEAGUE_CASTES.CASTE_MEMBER)
    {
        ImproveBtn.SetEnable(true);
        DeclineBtn.SetEnable(true);
    }
    else if (Member.caste == (int)LEAGUE_CASTES.CASTE_MEMBER)
    {
        ImproveBtn.SetEnable(true);
        DeclineBtn.SetEnable(false);
    }
    else
    {
        ImproveBtn.SetEnable(true);
        DeclineBtn.SetEnable(true);
    }

    //权限过低时，禁用下移、上移
    if (castes <= (LEAGUE_CASTES)Member.caste)
    {
        ImproveBtn.SetEnable(false);
        DeclineBtn.SetEnable(false);
    }
  }

  /// <summary>
  /// The host's own row never passes selection on to the folding base cell.
  /// </summary>
  public override void OnSelected(bool isSelected)
  {
    if (Member != null && Member.roleid == UEGlobal.GetHostPlayerID())
    {
      return;
    }

    base.OnSelected(isSelected);
  }
}
