/*
 * Flag-driven "New" point for the chaos battle arena. It marks the main-open button, the PVP menu
 * button, the competitive arena tab and the ChaosBattle choice button. It is shown or hidden only
 * through ShowRedPoint.
 */
using UnityEngine;

public class UERedPointNewChaosWar : UERedPointNewBase
{
    public UERedPointNewChaosWar()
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
            // The choice button differs from the battle point, which marks the Battle arena type.
            this.AddBtn(dlgChoice.GetBtnByType(DlgArenaChoice.ArenaType.ChaosBattle));
        }
    }
}
