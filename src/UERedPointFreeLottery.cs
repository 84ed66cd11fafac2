/*
 * Yellow red point for a free lottery draw, mirroring the lottery's CanFreeLottery. It marks the
 * main-open button and the lottery menu button.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointFreeLottery : UERedPointBase
{
    public UERedPointFreeLottery()
    {
    }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> data = UIDataUtil.GetLstRedPointLevel();
        // The lottery_tip_limit check applies only when the red-point list has rows and a host
        // player exists.
        if (data != null && data.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(data[0].lottery_tip_limit)) return false;
        if (UEGlobal.GetLottery() != null)
        {
            // Without a lottery object the point is hidden.
            return UEGlobal.GetLottery().CanFreeLottery();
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
            this.AddBtn(dlgMenu.ButtonLottery);
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
