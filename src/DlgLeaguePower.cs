/*
 * Shows and edits the league's rights table as rows of 0/1 flags, one row per entry of
 * UELeagueDef.LEAGUE_RIGHT_MASK and one column per caste. SetData unpacks each rights entry's
 * bitmask into the rows, or falls back to GetDefaultSetting when the league has none. On close, if
 * the host may edit, the checkboxes are read back, packed into one mask per caste and sent with
 * RequestPrivilege. The recover button sends the defaults at once.
 */
using System;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

public class DlgLeaguePower : DlgPanel
{

  public DlgScrollView ScrollView;
  public DlgButton RecoverBtn;

  /// <summary>
  /// Row i holds one flag per column for LEAGUE_RIGHT_MASK[i]; 1 means the right is granted.
  /// </summary>
  private List<List<int>> mRights = new List<List<int>>();

  /// <summary>
  /// Set in OnCreateScrollCell when the host may edit; OnClose sends the grid only when it is true.
  /// </summary>
  private bool mCanEdit;

  public override void OnInit()
  {
    base.OnInit();

    mRights.Clear();

    if (RecoverBtn != null)
      RecoverBtn.SetOnClickCallback(OnRecoverClick);

    SetData();
  }

  public void SetData()
  {
    UELeague league = UEGlobal.GetHostLeague();
    if (league == null)
      return;

    UELeagueDetail detail = league.GetDetail();
    if (detail == null)
      return;

    LeagueInfo info = detail.GetLeagueInfo();
    if (info == null)
      return;

    mRights.Clear();

    RpcDataVector<LeagueRightsInfo> lRights = info.rights;

    // With no rights entries the grid shows the default setting instead.
    if (lRights.Count == 0)
    {
      mRights = GetDefaultSetting();
    }
    else
    {
      // Builds 17 rows with one flag per rights entry, in vector order: with three entries, row i
      // is [f0, f1, f2], where fk is 1 when entry k's rights has bit LEAGUE_RIGHT_MASK[i].
      for (int i = 0; i < 17; i++)
      {
        List<int> right = new List<int>();
        for (int j = 0; j < lRights.Count; j++)
        {
          LeagueRightsInfo r = lRights[j] as LeagueRightsInfo;
          if (r != null)
          {
            if ((r.rights & UELeagueDef.LEAGUE_RIGHT_MASK[i]) > 0)
            {
              right.Add(1);
            }
            else
            {
              right.Add(0);
            }
          }
        }
        mRights.Add(right);
      }
    }

    ScrollView.Init(mRights.Count, OnCreateScrollCell);
    ScrollView.UpdateView();
  }
  public void OnCreateScrollCell(DlgGridCell item, int index)
  {
    DlgLeaguePowerCell cell = item.GetComponent<DlgLeaguePowerCell>();
    UELeague league = UEGlobal.GetHostLeague();
    if (league == null)
      return;

    UELeagueDetail detail = league.GetDetail();
    if (detail == null)
      return;

    if (cell != null)
    {
      // Row 6 decides editing: a set flag in column i together with a host caste of at least i + 1
      // allows it, so a flag only in column 2 lets castes 3 and up edit.
      for (int i = 0; i < mRights[6].Count; i++)
      {
        if (mRights[6][i] > 0 && detail.GetCaste(UEGlobal.GetHostPlayer().CID) >= (LEAGUE_CASTES)(i + 1))
        {
          mCanEdit = true;
        }
      }

      bool canEdit = mCanEdit;
      // Rows 0 and 15 are always shown read-only.
      if (index == 0 || index == 15)
      {
        canEdit = false;
      }

      cell.Init(mRights[index], canEdit);
    }
  }

  public override void OnClose()
  {
    base.OnClose();

    if (!mCanEdit)
      return;

    List<List<int>> Rights = new List<List<int>>();
    // Reads the grid back from the cell checkboxes rather than from mRights, so the host's edits
    // are what gets sent.
    for (int i = 0; i < ScrollView.GetCellCount(); i++)
    {
      DlgLeaguePowerCell cell = ScrollView.GetCell(i) as DlgLeaguePowerCell;
      if (cell != null)
      {
        List<int> right = new List<int>();
        for (int j = 0; j < cell.CheckBoxList.Count; j++)
        {
          if (cell.CheckBoxList[j].IsChecked())
          {
            right.Add(1);
          }
          else
          {
            right.Add(0);
          }
        }
        Rights.Add(right);
      }
    }

    RpcDataVector<LeagueRightsInfo> lri = new RpcDataVector<LeagueRightsInfo>();
    // One entry per caste from 1 to CASTE_MAX - 1; column k - 1 of each row adds that row's mask,
    // so column 0 belongs to caste 1.
    for (int k = 1; k < (int)LEAGUE_CASTES.CASTE_MAX; k++)
    {
      LeagueRightsInfo info = new LeagueRightsInfo();
      info.caste = (byte)k;
      for (int l = 0; l < Rights.Count; l++)
      {
        info.rights += Rights[l][k - 1] > 0 ? UELeagueDef.LEAGUE_RIGHT_MASK[l] : 0;
      }
      lri.Add(info);
    }


    if (UEGlobal.GetLeagueMan() != null)
      UEGlobal.GetLeagueMan().RequestPrivilege(lri);
  }

  private void OnRecoverClick()
  {
    mRights.Clear();

    // Resets to defaults, shows them in the grid and sends them immediately.
    mRights = GetDefaultSetting();
    ScrollView.Init(mRights.Count, OnCreateScrollCell);
    ScrollView.UpdateView();

    RpcDataVector<LeagueRightsInfo> lri = new RpcDataVector<LeagueRightsInfo>();
    for (int k = 1; k < (int)LEAGUE_CASTES.CASTE_MAX; k++)
    {
      LeagueRightsInfo info = new LeagueRightsInfo();
      info.caste = (byte)k;
      for (int l = 0; l < mRights.Count; l++)
      {
        info.rights += mRights[l][k - 1] > 0 ? UELeagueDef.LEAGUE_RIGHT_MASK[l] : 0;
      }
      lri.Add(info);
    }

    if (UEGlobal.GetLeagueMan() != null)
      UEGlobal.GetLeagueMan().RequestPrivilege(lri);
  }

  public List<List<int>> GetDefaultSetting()
  {
    List<List<int>> rights = new List<List<int>>();
    for (int i = 0; i < 17; i++)
    {
      List<int> casteFlags = new List<int>();
      // Columns run from CASTE_MEMBER to CASTE_MAX - 1, and a caste gets a 1 when it lies between
      // LEAGUE_RIGTH_DICT[i, 2] and LEAGUE_RIGTH_DICT[i, 1] inclusive; bounds 2 and 4 give 1 for
      // castes 2, 3 and 4.
      for (int j = (int)LEAGUE_CASTES.CASTE_MEMBER; j < (int)LEAGUE_CASTES.CASTE_MAX; j++)
      {
        if (j <= UELeagueDef.LEAGUE_RIGTH_DICT[i, 1] && j >= UELeagueDef.LEAGUE_RIGTH_DICT[i, 2])
        {
          casteFlags.Add(1);
        }
        else
        {
          casteFlags.Add(0);
        }
      }
      rights.Add(casteFlags);
    }
    return rights;
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    mRights = null;
  }
}
