/*
 * Flag-driven point for league sacrifice, on the main-open button, the league menu button and the
 * league dialog's tab cell 3, drawn red instead of the "New" style.
 */
using UnityEngine;

public class UERedPointNewSacrifice : UERedPointNewBase
{
    public UERedPointNewSacrifice()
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
            // Tab cell 3; the league activity and application points use cells 0 and 1.
            this.AddBtn(dlgLeagueMain._gridViewTab.GetCell(3));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Red;
    }
}
