/*
 * Time-limited red point that reminds of offline arena settlement. It is lit from 20:50 to 20:59
 * server time unless arena_offLine_limit is limited. It marks the main-open button, the PVP menu
 * button, the competitive arena tab and the PVP arena choice button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UERedPointAreanOffLineSettlement : UERedPointBase
{
    public UERedPointAreanOffLineSettlement()
    {
    }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> data = UIDataUtil.GetLstRedPointLevel();
        int Level = UEGlobal.GetHostPlayerLevel();
        if (data != null && data.Count > 0 && UEGlobal.IsLimited(data[0].arena_offLine_limit)) return false;

        DateTime nowTime = UETimeUtil.GetServDateTime();
        // 离线竞技场结算提醒
        if (nowTime.Hour == 20 && nowTime.Minute >= 50 && nowTime.Minute <= 59)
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
            this.AddBtn(dlgArena.GetBtnByType(DlgArenaChoice.ArenaType.Pvp));
        }
    }

    /// <summary>
    /// Draws the time-limited style instead of the base red style.
    /// </summary>
    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.TimeLimit;
    }
}
