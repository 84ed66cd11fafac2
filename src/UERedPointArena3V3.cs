/*
 * Time-limited red point for the 3v3 arena. It is lit while the arena manager reports the arena
 * time open, unless arena3v3_limit is limited. The point follows the same button chain as the
 * other arena points, ending at the 3v3 choice button.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointArena3V3 : UERedPointBase
{
    public UERedPointArena3V3()
    { }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> data = UIDataUtil.GetLstRedPointLevel();
        int Level = UEGlobal.GetHostPlayerLevel();
        if (data != null && data.Count > 0 && UEGlobal.IsLimited(data[0].arena3v3_limit)) return false;

        UEArenaMan arenaMan = UEGlobal.GetArenaMan();
        // ArenaTimeOpen is asked with false; without an arena manager the point stays hidden.
        if (arenaMan != null && arenaMan.ArenaTimeOpen(false))
        {
            return true;
        }
        return false;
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

        DlgArenaMain dlg = UEGlobal.GetUIMan().GetDialog<DlgArenaMain>();
        if (dlg != null)
        {
            this.AddBtn(dlg.GetTab(DlgArenaMain.TabType.COMPETITIVE));
        }

        DlgArenaChoice dlgArena = UEGlobal.GetUIMan().GetDialog<DlgArenaChoice>();
        if (dlgArena != null)
        {
            // This is the only button that differs from the offline settlement point, which marks
            // the PVP choice instead.
            this.AddBtn(dlgArena.GetBtnByType(DlgArenaChoice.ArenaType.Arean3V3));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.TimeLimit;
    }
}
