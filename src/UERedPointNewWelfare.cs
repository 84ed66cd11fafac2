/*
 * Flag-driven "New" point for welfare, placed on the main-open button, the welfare menu button and
 * the welfare tab of the charge dialog, each when its dialog exists.
 */
using UnityEngine;

public class UERedPointNewWelfare : UERedPointNewBase
{
    public UERedPointNewWelfare()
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
            this.AddBtn(dlgMenu._welfareButton);
        }
        DlgChargeMain dlgCharge = UEGlobal.GetUIMan().GetDialog<DlgChargeMain>();
        if (dlgCharge != null)
        {
            this.AddBtn(dlgCharge.GetCell(DlgChargeMain.ChargeTab.WELFARE));
        }
    }
}
