/*
 * Flag-driven "New" point for titles, placed on the main-open button and the title menu button;
 * visibility comes only from ShowRedPoint.
 */
using UnityEngine;

public class UERedPointTitle : UERedPointNewBase
{
    public UERedPointTitle()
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
            this.AddBtn(dlgMenu.ButtonTitle);
        }
    }
}
