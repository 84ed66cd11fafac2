/*
 * Red point for servants, lit when a servant can be activated or one can be upgraded, unless the
 * active_servant_limit on the first red-point level row is limited. It marks the main-open button,
 * the minion menu button, the servant tab and the collect tab, each only when its dialog exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class UERedPointActiveServant : UERedPointBase
{
    public UERedPointActiveServant()
    {
    }

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> data = UIDataUtil.GetLstRedPointLevel();
        // Only row 0 of the red-point level list is read; a missing or empty list, or no host
        // player, skips the limit check.
        if (data != null && data.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(data[0].active_servant_limit))
        {
            return false;
        }
        return UEServantUitl.CheckCanActiveServant() || UEServantUitl.CheckCanUpgradeServant();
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
            this.AddBtn(dlgMenu._minionButton);
        }

        DlgMinionMain dlgMinionMain = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
        if (dlgMinionMain != null)
        {
            this.AddBtn(dlgMinionMain.GetServantTab());
        }

        DlgServantPropertyMain dlgProperty = UEGlobal.GetUIMan().GetDialog<DlgServantPropertyMain>();
        if (dlgProperty != null)
        {
            this.AddBtn(dlgProperty.GetCollectTab());
        }
    }
}
