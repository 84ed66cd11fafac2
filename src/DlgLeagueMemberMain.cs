/// <summary>
/// Hosts four league member tabs and keeps one child dialog per tab in mChildDlgs, with the tab
/// titles taken from LEAGUE_MEMBER_TAB1 to LEAGUE_MEMBER_TAB4. Selecting a tab closes the other
/// tabs' dialogs and opens its own. Tab 0 first requests page 0 of the member list, and tab 1 marks
/// league applications as seen and clears that red point. Closing this panel closes every child it
/// opened.
/// </summary>
public class DlgLeagueMemberMain : DlgPanel
{
  public const int TAB_COUNT = 4;
  public DlgTabView _gridViewTab;

  DlgPanel[] mChildDlgs;

  public override void OnPostInit()
  {
    base.OnPostInit();

    string[] tabNameList = new string[TAB_COUNT];
    for (int i = 0; i < tabNameList.Length; i++)
    {
      tabNameList[i] = UEGlobal.GetString("LEAGUE_MEMBER_TAB" + (i + 1));
    }

    mChildDlgs = new DlgPanel[TAB_COUNT];

    _gridViewTab.Init(tabNameList, OnSelectTab);
    // Shows the tab view with index 0 as the starting tab.
    _gridViewTab.UpdateView(0);
  }
  public void OnSelectTab(DlgGridCell item, int index)
  {
    // Guards against a selection arriving before OnPostInit has created the array.
    if(mChildDlgs == null)
      return;

    for(int i=0;i<TAB_COUNT;i++)
    {
      if (i != index && mChildDlgs[i] != null)
      {
        mChildDlgs[i].Close();
      }
    }
    
    if (index == 0)
    {
      // Requests page 0 before SetData runs; SetData shows whatever page the league holds at that
      // moment.
      if (UEGlobal.GetLeagueMan() != null)
        UEGlobal.GetLeagueMan().RequestLeagueMemberList(0);

      mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueMember>(false);
      if (mChildDlgs[index] != null)
      {
        DlgLeagueMember dlg = mChildDlgs[index] as DlgLeagueMember;
        dlg.SetData();
      }
    }
    else if (index == 1)
    {
      mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueApplyList>(false);
      if (mChildDlgs[index] != null)
      {
        DlgLeagueApplyList dlg = mChildDlgs[index] as DlgLeagueApplyList;
        dlg.SetData();
      }

      if (UEGlobal.GetRedPointMan() != null 
        && UEGlobal.GetHostLeague() != null)
      {
        UEGlobal.GetHostLeague().RedPointLeagueApply = true;
        UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.LeagueApply,false);
      }
    }
    else if (index == 2)
    {
      mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeaguePower>(false);
      if (mChildDlgs[index] != null)
      {
          DlgLeaguePower dlg = mChildDlgs[index] as DlgLeaguePower;
      }
    }
    else if (index == 3)
    {
      mChildDlgs[index] = UEGlobal.GetUIMan().OpenDialog<DlgLeagueRecord>(false);
      if (mChildDlgs[index] != null)
      {
          DlgLeagueRecord dlg = mChildDlgs[index] as DlgLeagueRecord;
      }
    }
  }

  public override void Close()
  {
    base.Close();

    for (int i = 0; i < TAB_COUNT; i++)
    {
      if (mChildDlgs[i] != null)
      {
        mChildDlgs[i].Close();
      }
    }
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    mChildDlgs = null;
  }
}
