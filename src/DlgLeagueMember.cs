/*
 * Shows one page of the host player's league members in a folding scroll list and picks which
 * league-wide buttons (quit, resign, dismiss, recover) the host may use. SetData reads the page
 * numbers and member vector from the host league, rebuilds the list through OnCreateMemberCell,
 * and re-expands the last touched member when mExpand is set. UpdateBtn then picks the buttons
 * from the host's caste and the league status. The page buttons only send a request for another
 * page, so the shown list changes only when SetData runs again. Pushes arrive through
 * OnCasteChanged and OnMemberChanged, which patch existing cells in place or append a new member.
 */
using System;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgLeagueMember : DlgPanel
{
  public DlgFoldingScrollView MemberScrollView;

  public DlgButton QuitBtn;
  public DlgButton ResignBtn;
  public DlgButton DismissBtn;
  public DlgButton RecoverBtn;

  public DlgButton PageDownBtn;
  public DlgButton PageUpBtn;
  public UILabel PageLabel;

  /// <summary>
  /// Zero-based page index copied from the league in SetData; the label shows it plus one.
  /// </summary>
  public uint Page;
  /// <summary>
  /// Page count from the league; when Page equals PageTotal - 1 the down button is disabled.
  /// </summary>
  public uint PageTotal;

  #region private data
  /// <summary>
  /// Member list of the current page, set in SetData only when the league detail is loaded; cell
  /// indexes from the scroll view index straight into it.
  /// </summary>
  RpcDataVector<LeagueMemberInfo> mMembers;
  /// <summary>
  /// Role id of the member whose caste last changed by push, -1 until then; together with mExpand
  /// it makes the next SetData reopen that member's cell.
  /// </summary>
  public long mLastOpID = -1;
  /// <summary>
  /// Set by OnCasteChanged and not cleared in this class, so every later SetData tries to expand
  /// mLastOpID.
  /// </summary>
  public bool mExpand = false;
  #endregion

  /// <summary>
  /// Binds the four league action buttons; each may be null, hence the separate checks.
  /// </summary>
  public override void OnInit()
  {
    base.OnInit();

    if (QuitBtn != null)
    {
      QuitBtn.SetOnClickCallback(QuitBtnOnClick);
    }

    if (ResignBtn != null)
    {
      ResignBtn.SetOnClickCallback(ResignBtnOnClick);
    }

    if (DismissBtn != null)
    {
      DismissBtn.SetOnClickCallback(DismissBtnOnClick);
    }

    if (RecoverBtn != null)
    {
      RecoverBtn.SetOnClickCallback(RecoverBtnOnClick);
    }
  }

  /// <summary>
  /// 设置数据
  /// </summary>
  public void SetData()
  {
    UELeague league = UEGlobal.GetHostLeague();
    if (league == null)
      return;

    Page = league.MemberPageNow;
    PageTotal = league.MemberPageTotal;

    if (PageLabel != null)
    {
      // One-based display: Page 0 with PageTotal 3 reads "1/3".
      PageLabel.text = string.Format("{0}/{1}",Page+1,PageTotal);
    }

    if (PageUpBtn != null)
    {
      if (Page == 0)
        PageUpBtn.SetEnable(false);
      else
        PageUpBtn.SetEnable(true);

      // The callback reads Page when clicked, so rebinding it on each SetData always uses the
      // latest page.
      PageUpBtn.SetOnClickCallback(OnPageUpClicked);
    }

    if (PageDownBtn != null)
    {
      // This is an equality test, so with PageTotal 0 it never matches and the button stays
      // enabled, but OnPageDownClicked still sends nothing because 1 < 0 is false.
      if (Page+1 == PageTotal)
        PageDownBtn.SetEnable(false);
      else
        PageDownBtn.SetEnable(true);

      PageDownBtn.SetOnClickCallback(OnPageDownClicked);
    }
      
    // Without detail the old list is left as it was; only the page label and the buttons are
    // refreshed.
    if (league.IsDetialed())
    {
      mMembers = league.GetDetail().GetLeagueMemberList();

      // Clear comes before Init so that cells from the previous page do not stay behind.
      MemberScrollView.Clear();
      MemberScrollView.Init(mMembers.Count, OnCreateMemberCell);
      MemberScrollView.UpdateView();

      if (mExpand)
      {
        // Re-selects the member whose caste last changed, so that its folded cell is open again
        // after the rebuild.
        ExpandCell(mLastOpID);
      }
    }

    // Runs even when detail is not loaded yet; UpdateBtn returns early in that case.
    UpdateBtn();
  }

  /// <summary>
  /// Cell factory for the scroll view: it fills the cell from mMembers[index] and alternates the
  /// backgrounds, with Back1 on even rows and Back2 on odd rows, so index 3 shows Back2.
  /// </summary>
  private void OnCreateMemberCell(DlgGridCell cell, int index)
  {
    DlgLeagueMemberCell memberCell = cell as DlgLeagueMemberCell;
    if (memberCell != null)
    {
      memberCell.Init((mMembers[index] as LeagueMemberInfo));

      if(index %2 == 0)
      {
        if (memberCell.Back1 != null)
        {
          memberCell.Back1.SetActive(true);
        }
        if (memberCell.Back2 != null)
        {
          memberCell.Back2.SetActive(false);
        }
      }
      else
      {
        if (memberCell.Back1 != null)
        {
          memberCell.Back1.SetActive(false);
        }
        if (memberCell.Back2 != null)
        {
          memberCell.Back2.SetActive(true);
        }
      }
    }
  }

  //响应函数
  void QuitBtnOnClick()
  {
    // Only OK sends the withdraw request, and this panel then closes at once without waiting for a
    // reply.
    UEGlobal.PopupMsgBox(
      DlgMsgBox.MB_STYLE.OK_CANCEL,
      UEGlobal.GetString("LEAGUE_QUIT_SURE"),
      string.Empty,
      (whichBtn, info1, info2, info3) =>
      {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
          if (UEGlobal.GetLeagueMan() != null)
            UEGlobal.GetLeagueMan().RequestWithdrawLeague();
          this.Close();
        }
      },
      null, null, null, false);
  }

  void ResignBtnOnClick()
  {
    // OK asks the league manager to resign the host's post; the panel stays open.
    UEGlobal.PopupMsgBox(
      DlgMsgBox.MB_STYLE.OK_CANCEL,
      UEGlobal.GetString("LEAGUE_RESIGH_SURE"),
      string.Empty,
      (whichBtn, info1, info2, info3) =>
      {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
          UEGlobal.GetLeagueMan().RequestResignLeague();
        }
      },
      null, null, null, false);
  }
  void DismissBtnOnClick()
  {
    // OK sends the dismiss request; unlike quit, the panel stays open afterwards.
    UEGlobal.PopupMsgBox(
      DlgMsgBox.MB_STYLE.OK_CANCEL,
      UEGlobal.GetString("LEAGUE_DISSMISS_SURE"),
      string.Empty,
      (whichBtn, info1, info2, info3) =>
      {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
          if (UEGlobal.GetLeagueMan() != null)
            UEGlobal.GetLeagueMan().RequestDismissLeague();
        }
      },
      null, null, null, false);
  }
  /// <summary>
  /// Sends the recover request at once, with no confirmation box.
  /// </summary>
  public void RecoverBtnOnClick()
  {
    if (UEGlobal.GetLeagueMan() != null)
      UEGlobal.GetLeagueMan().RequestRecoverLeague();
  }

  /// <summary>
  /// Picks the buttons from the host's caste and from status &amp; 32u. A chairman with that bit
  /// set gets recover only, and a chairman without it gets dismiss only. Returns without any change
  /// when the league or its detail is missing.
  /// </summary>
  public void UpdateBtn()
  {
    UELeague league = UEGlobal.GetHostLeague();
    if (league == null)
      return;

    UELeagueDetail detail = league.GetDetail();
    if (detail == null)
      return;

    LEAGUE_CASTES caste = detail.GetCaste(UEGlobal.GetHostPlayerID());

    uint status = league.GetLeagueStatus();

    if (caste == LEAGUE_CASTES.CASTE_CHAIRMAN && (status & 32u)!=0)
    {
      DismissBtn.gameObject.SetActive(false);
      RecoverBtn.gameObject.SetActive(true);

      ResignBtn.Show(false);
      QuitBtn.Show(false);

      return;
    }

    if (caste == LEAGUE_CASTES.CASTE_CHAIRMAN && (status & 32u) == 0)
    {
      DismissBtn.gameObject.SetActive(true);
      RecoverBtn.gameObject.SetActive(false);

      ResignBtn.Show(false);
      QuitBtn.Show(false);

      return;
    }

    // Any caste from elite up may resign its post but not quit; plain members only get quit.
    if (caste >= LEAGUE_CASTES.CASTE_ELITE)
    {
      RecoverBtn.gameObject.SetActive(false);
      DismissBtn.gameObject.SetActive(false);
      ResignBtn.Show(true);
      QuitBtn.Show(false);
    }
    else
    {
      RecoverBtn.gameObject.SetActive(false);
      DismissBtn.gameObject.SetActive(false);
      ResignBtn.Show(false);
      QuitBtn.Show(true);
    }
  }

  /// <summary>
  /// Only requests the previous page; Page itself changes when SetData reads the league again. At
  /// Page 0 nothing is sent, which also keeps the uint subtraction from wrapping below zero.
  /// </summary>
  public void OnPageUpClicked()
  {
    if (Page > 0)
    {
      if (UEGlobal.GetLeagueMan() != null)
        UEGlobal.GetLeagueMan().RequestLeagueMemberList(Page - 1u);
    }

  }

  /// <summary>
  /// Requests the next page only while one exists: with PageTotal 3, Page 1 asks for page 2 and
  /// Page 2 sends nothing.
  /// </summary>
  public void OnPageDownClicked()
  {
    if (Page + 1u < PageTotal)
    {
      if (UEGlobal.GetLeagueMan() != null)
        UEGlobal.GetLeagueMan().RequestLeagueMemberList(Page + 1u);
    }
  }

  /// <summary>
  /// 当有成员职业改变时收到的推送
  /// </summary>
  public void OnCasteChanged(long roleID, byte caste)
  {
    // Finds the visible cell for roleID, writes the new caste into its member data, renames its
    // caste label and recomputes its buttons, then records the id for re-expansion. If no cell
    // matches, nothing changes and mLastOpID keeps its old value.
    UELeague league = UEGlobal.GetHostLeague();
    if (league == null) return;

    UELeagueDetail detail = league.GetDetail();
    if (detail == null) return;

    List<DlgGridCell> list = MemberScrollView.GetCellList();

    for (int i = 0; i < list.Count; i++)
    {
      DlgLeagueMemberCell m = list[i] as DlgLeagueMemberCell;
      if (m != null)
      {
        if (m.Member.roleid == roleID)
        {
          m.Member.caste = caste;
          m.CasteLabel.text = detail.GetCasteName((LEAGUE_CASTES)caste);   
          m.SetBtnEnable();

          mLastOpID = roleID;
          mExpand = true;
          break;
        }
      }
    }
  }

  /// <summary>
  /// Re-inits the matching cell with the pushed info. An unknown role id is appended to mMembers
  /// and the list is rebuilt with one more row, without the Clear that SetData does first.
  /// </summary>
  public void OnMemberChanged(LeagueMemberInfo info)
  {
    List<DlgGridCell> list = MemberScrollView.GetCellList();
    bool bFind = false;
    for (int i = 0; i < list.Count; i++)
    {
      DlgLeagueMemberCell m = list[i] as DlgLeagueMemberCell;
      if (m != null)
      {
        if (m.Member.roleid == info.roleid)
        {
          m.Init(info);
          bFind = true;
          break;
        }
      }
    }
    if (!bFind)
    {
      mMembers.Add(info);

      MemberScrollView.Init(mMembers.Count, OnCreateMemberCell);
      MemberScrollView.UpdateView();
    }
  }

  /// <summary>
  /// Selects the first cell that has this role id and is currently folded; a cell that is already
  /// open is not selected again.
  /// </summary>
  private void ExpandCell(long id)
  {
    List<DlgGridCell> list = MemberScrollView.GetCellList();
    for (int i = 0; i < list.Count; i++)
    {
      DlgLeagueMemberCell m = list[i] as DlgLeagueMemberCell;
      DlgFoldingScrollCell fc = m;
      if (m != null)
      {
        if (m.Member.roleid == id && fc.IsFolding)
        {
          MemberScrollView.SelectCell(i);
          break;
        }
      }
    }
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    // Drops the reference to the league's member vector when the panel is destroyed.
    mMembers = null;
  }
}
