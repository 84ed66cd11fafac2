/*
 * Flag-driven "New" point for league applications. It marks the main-open button and the league
 * menu button, plus tab cell 1 in both the league dialog and the league member dialog, each when
 * its dialog exists.
 */
using UnityEngine;

public class UERedPointNewLeagueApply : UERedPointNewBase
{
    public UERedPointNewLeagueApply()
    {
    }

    protected override void SetRedPointBtns()
    {
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            this.AddBtn(dlgMain._openMainButtons);
        }
        DlgMainMenu dlgMenu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlgMenu != null)
        {
            this.AddBtn(dlgMenu.ButtonLeague);
        }
        DlgLeagueMain dlgLeagueMain = UEGlobal.GetUIMan().GetDialog<DlgLeagueMain>();
        if (dlgLeagueMain != null)
        {
            this.AddBtn(dlgLeagueMain._gridViewTab.GetCell(1));
        }
        DlgLeagueMemberMain dlgMemberMain = UEGlobal.GetUIMan().GetDialog<DlgLeagueMemberMain>();
        if (dlgMemberMain != null)
        {
            // The member dialog's own tab view is used, so both dialogs' cell 1 get the point.
            this.AddBtn(dlgMemberMain._gridViewTab.GetCell(1));
        }
    }
}
