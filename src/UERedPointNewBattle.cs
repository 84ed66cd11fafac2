/*
 * Flag-driven "New" point for the battle arena. It follows the PVP chain through the main-open
 * button, the PVP menu button and the competitive tab, ending at the Battle choice button. It
 * takes its visibility from ShowRedPoint.
 */
using UnityEngine;

public class UERedPointNewBattle : UERedPointNewBase
{
    public UERedPointNewBattle()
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
            this.AddBtn(dlgMenu.ButtonPVP);
        }
        DlgArenaMain dlgArena = UEGlobal.GetUIMan().GetDialog<DlgArenaMain>();
        if (dlgArena != null)
        {
            this.AddBtn(dlgArena.GetTab(DlgArenaMain.TabType.COMPETITIVE));
        }
        DlgArenaChoice dlgChoice = UEGlobal.GetUIMan().GetDialog<DlgArenaChoice>();
        if (dlgChoice != null)
        {
            // Only this arena type distinguishes it from the other arena points.
            this.AddBtn(dlgChoice.GetBtnByType(DlgArenaChoice.ArenaType.Battle));
        }
    }
}
